using UnityEngine;

/// <summary>
/// Tints the asteroid material for each level, moving from startColour to endColour over the levels
/// up to lastLevel.
/// </summary>
public class AsteroidColourShift : MonoBehaviour
{
	public Material asteroidMat;
	public Color startColour = Color.white;
	public Color endColour = Color.white;
	public int lastLevel = 1988;

	public void Colourshift(int level)
	{
		asteroidMat.SetColor("_Color", Color.Lerp(startColour, endColour, (float)level / lastLevel));
	}
}
