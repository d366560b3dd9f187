/*
 * Renders this camera into a new screen-sized render texture with a 24-bit depth buffer, passes
 * that texture to MatrixMainCam as _MatrixTex, and blits each rendered image through
 * EffectMaterial.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
public class MatrixImageEffect : MonoBehaviour
{

	public Material EffectMaterial;
	private Camera cam;
	public Material MatrixMainCam;

	void Awake()
	{
		cam = GetComponent<Camera>();
		if (cam.targetTexture != null)
			cam.targetTexture.Release();

		cam.targetTexture = new RenderTexture(Screen.width, Screen.height, 24);
		cam.targetTexture.antiAliasing = 1;
		cam.targetTexture.wrapMode = TextureWrapMode.Repeat;
		MatrixMainCam.SetTexture("_MatrixTex", cam.targetTexture);
		
	}

	// Postprocess the image
	void OnRenderImage(RenderTexture src, RenderTexture dst)
	{
		Graphics.Blit(src, dst, EffectMaterial);
	}
}
