using UnityEngine;

/// <summary>
/// The procedural body that AsteroidManager.GenerateAsteroid fills in: its mesh, the vertices and
/// normals read back from it, its centre of mass and its sea level.
/// </summary>
[RequireComponent(typeof(MeshFilter), typeof(PolygonCollider2D))]
public class Asteroid : MonoBehaviour
{
	public Mesh mesh;
	public Vector3[] vertices;
	public Vector3[] normals;
	public Vector2 CoM;
	public float seaLevel;
}
