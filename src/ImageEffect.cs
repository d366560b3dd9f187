/*
 * Blits each rendered camera frame through Material, after switching the source to repeat
 * wrapping.
 */
using UnityEngine;
[ExecuteInEditMode]
public class ImageEffect : MonoBehaviour
{
    public Material Material;

    void OnRenderImage(RenderTexture src, RenderTexture dst)
    {
        src.wrapMode = TextureWrapMode.Repeat;
        Graphics.Blit(src, dst, Material);
    }
}
