/*
 * Spawns a shard from shardPool. It activates the shard, places it, rotates it about z, and stores
 * sizeMultiplier on its Shard component. It then replaces the shard's mesh with a new eight-vertex
 * shape scaled by sizeMultiplier: a hexagon in the z=0 plane joined to two tip vertices at z=-1.
 * The collider outline is set from the hexagon alone, so the shard's 2D hit area matches its base.
 */
using UnityEngine;

public class ShardManager : MonoBehaviour
{
	public ObjectPooler shardPool;
	public Transform shardParent;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        
    }

	public void GenerateShard (Vector3 position, float rotation, float sizeMultiplier = 1)
	{
		GameObject shard = shardPool.GetPooledObject ();
		shard.SetActive (true);
		shard.transform.position = position;
		shard.transform.eulerAngles = new Vector3 (0, 0, rotation);
		shard.GetComponent<Shard> ().sizeMultiplier = sizeMultiplier;

		// Reading .mesh returns an instance owned by this filter, so destroying it releases the
		// mesh a reused pooled shard was built with before the fresh one is assigned.
		Destroy (shard.GetComponent<MeshFilter> ().mesh);
		Mesh mesh = new Mesh ();
		shard.GetComponent<MeshFilter> ().mesh = mesh;
		mesh.name = "Procedural Shard";
		
		Vector3[] vertices = new Vector3[8];
		Vector2[] uvs = new Vector2[vertices.Length];
		Vector4[] tangents = new Vector4[vertices.Length];
		Vector4 tangent = new Vector4 (1f, 0f, 0f, -1f);

		//center bit
		vertices[0] = new Vector3(0,0.5f,0) * sizeMultiplier;
		vertices[1] = new Vector3(0.3f,0.25f,0) * sizeMultiplier;
		vertices[2] = new Vector3(0.3f,-0.25f,0) * sizeMultiplier;
		vertices[3] = new Vector3(0,-0.5f,0) * sizeMultiplier;
        vertices[4] = new Vector3(-0.3f,-0.25f,0) * sizeMultiplier;
		vertices[5] = new Vector3(-0.3f,0.25f,0) * sizeMultiplier;

		//tip
		vertices[6] = new Vector3(0,0.2f,-1) * sizeMultiplier;
		vertices[7] = new Vector3(0,-0.2f,-1) * sizeMultiplier;
		
		float maxX = 0.3f*sizeMultiplier;
		float minX = -0.3f*sizeMultiplier;
		float maxY = 0.5f*sizeMultiplier;
		float minY = -0.5f*sizeMultiplier;
		
		for (int i = 0;i < vertices.Length;i++){
			// UVs map the hexagon's bounding box onto 0..1: vertex 1 at (0.3, 0.25)·s gives (1,
			// 0.75), and tip 6 at (0, 0.2)·s gives (0.5, 0.7).
			uvs[i] = new Vector2 ((vertices[i].x-minX)/(maxX-minX),(vertices[i].y-minY)/(maxY-minY));
			tangents[i] = tangent;
		}
		
		mesh.vertices = vertices;
		mesh.uv = uvs;
		mesh.tangents = tangents;

		// Only vertices 0 to 5, which run around the rim in order, form the collider path; the
		// tips project inside it in x and y.
		Vector2[] path = new Vector2[6];
		for (int i = 0; i < path.Length; i++)
		{
			path[i] = new Vector2(vertices[i].x, vertices[i].y);
		}
		shard.GetComponent<PolygonCollider2D>().SetPath(0, path);
		
		// Eight triangles join the rim to the tips: 6 caps the upper edges, 7 the lower ones, and
		// 6,2,7 and 7,5,6 bridge the two sides.
		int[] triangles = {
            0,1,6, 1,2,6, 6,2,7, 7,2,3, 7,3,4, 7,4,5, 7,5,6, 6,5,0
        };
		
		mesh.triangles = triangles;
		mesh.RecalculateNormals();
		mesh.RecalculateTangents();
	}
}
