/*
 * Builds hinged chains of stem segments at Start and then gives them a shared procedural shard
 * mesh and collider outline. Each segment comes from the prefab chosen by LevelManager.plantType.
 * Each of stemCount columns stacks stemHeights[i] segments stemSpacing apart. The bottom segment
 * is frozen as an anchor, and each higher segment hinges onto the one below. The top segment of
 * each column is registered in GravityManager.gravables so that gravity wells act on it.
 */
using System.Collections.Generic;

using UnityEngine;
   
public class Plant : MonoBehaviour {

    /// <summary>
    /// Needs at least stemCount entries, read by column index; a height of zero gives that column
    /// no segments.
    /// </summary>
    public List<int> stemHeights;
    public int stemCount = 1;
    public GameObject[] stemPrefabs = new GameObject[3];

    private float stemSpacing = 0.5f;
    private GravityManager GM;
    private LevelManager LM;

	// Use this for initialization
	void Start () {
        GM = FindObjectOfType<GravityManager>();
        LM = FindObjectOfType<LevelManager>();
        CreateStems();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void CreateStems()
    {
        for (int i = 0; i < stemCount; i++)
        {
            
            // Starts as the plant itself, which marks that no segment has been created yet in this
            // column.
            GameObject currStem = gameObject;
            
            for (int j = 0; j < stemHeights[i]; j++)
            {
                GameObject newStem;
                if (j == 0)
                {
                    //ROOT BALL - CONTROL
                    newStem = Instantiate(stemPrefabs[LM.plantType], transform);
                    
                    // Freezing position and rotation makes the root a fixed anchor. Its hinge is
                    // disabled because there is nothing below it to attach to.
                    newStem.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezePosition;
                    newStem.GetComponent<Rigidbody2D>().freezeRotation = true;

                    // Stems are centred on the plant: with 4 stems they sit at -0.75, -0.25, 0.25, 0.75.
                    newStem.transform.localPosition = new Vector3(stemSpacing * (i - (stemCount - 1) / 2f), 0, 0.01f - 0.001f * j);
                    newStem.transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
                    newStem.GetComponent<HingeJoint2D>().enabled = false;

                }
                else
                {
                    //ROOT OR AIR BALL
                newStem = Instantiate(stemPrefabs[LM.plantType], transform);
                // Only the last segment of a column is added to gravables; for example, j = 4 when
                // the height is 5.
                if (j == stemHeights[i] - 1)
                    {
                        GM.gravables.Add(newStem);
                    }

                newStem.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
                    // Each higher segment sits stemSpacing further up and 0.001 further toward
                    // negative z; for example, j = 3 gives y 1.5 and z 0.007.
                    newStem.transform.localPosition = new Vector3(stemSpacing * (i - (stemCount - 1) / 2f), stemSpacing * j, 0.01f - 0.001f * j);
                    newStem.transform.rotation = transform.rotation;
                    if (currStem == gameObject)
                    {
                        Debug.LogError("no previous stem link");
                    }
                    else
                    {
                        // Attaching to the previous segment's body links the column into a chain
                        // that ends at the frozen root.
                        newStem.GetComponent<HingeJoint2D>().enabled = true;
                    newStem.GetComponent<HingeJoint2D>().connectedBody = currStem.GetComponent<Rigidbody2D>();
                    }
                }

                // The next segment in this column hinges onto this one.
                currStem = newStem;

            }
        }
        // Runs after every column exists so that the child lookups in FillInMeshes find all
        // segments.
        FillInMeshes();
    }
    public void FillInMeshes()
        {
        float size = 1f;
        // One mesh instance is built and assigned to every child filter, so all segments share it.
        Mesh mesh = new Mesh();
        mesh.name = "Procedural Shard";

        Vector3[] verts = new Vector3[8];
        Vector2[] uvs = new Vector2[8];
        Vector4[] tans = new Vector4[8];
        Vector4 tangent = new Vector4(1, 0, 0, -1);

        // Six rim vertices form a hexagon in the z = 0 plane, and two more at z = -0.75 raise a
        // ridge, which gives a faceted shard.
        verts[0] = new Vector3(0, 0.5f, 0) * size;
        verts[1] = new Vector3(0.4f, 0.3f, 0) * size;
        verts[2] = new Vector3(0.4f, -0.2f, 0) * size;
        verts[3] = new Vector3(0, -0.5f, 0) * size;
        verts[4] = new Vector3(-0.4f, -0.2f, 0) * size;
        verts[5] = new Vector3(-0.4f, 0.2f, 0) * size;
        verts[6] = new Vector3(0f, 0.3f, -0.75f) * size;
        verts[7] = new Vector3(0f, -0.3f, -0.75f) * size;

        float maxX = 0.4f * size;
        float minX = -0.4f * size;
        float maxY = 0.5f * size;
        float minY = -0.5f * size;

        for (int i = 0; i < verts.Length; i++)
        {
            // UVs map the outline's bounding box onto 0..1; for example, vertex 1 at (0.4, 0.3)
            // gets (1, 0.8).
            uvs[i] = new Vector2((verts[i].x - minX) / (maxX - minX), (verts[i].y - minY) / (maxY - minY));
            tans[i] = tangent;
        }

        mesh.vertices = verts;
        mesh.uv = uvs;
        mesh.tangents = tans;

        Vector2[] colliderVerts = new Vector2[6];
        // Only the first six vertices, the flat outline, become the 2D collider path; the two
        // ridge points are left out.
        for (int i = 0; i < colliderVerts.Length; i++)
        {
            colliderVerts[i] = new Vector2(verts[i].x, verts[i].y);
        }

        // Eight triangles join the outline edges to the two ridge vertices.
        mesh.triangles = new int[]{
            0, 1, 6, 1, 2, 6, 6, 2, 7, 7, 2, 3, 7, 3, 4, 7, 4, 5, 7, 5, 6, 6, 5, 0
        };

        mesh.RecalculateNormals();
        mesh.RecalculateTangents();

        MeshFilter[] filters = transform.GetComponentsInChildren<MeshFilter>();
        PolygonCollider2D[] colliders = transform.GetComponentsInChildren<PolygonCollider2D>();
        // Filters and colliders are paired by index, so there must be at least as many
        // PolygonCollider2D children as MeshFilter children, in matching order.
        for (int i = 0; i < filters.Length; i++)
        {
            filters[i].mesh = mesh;
            colliders[i].SetPath(0, colliderVerts);
        }        
    }
}
