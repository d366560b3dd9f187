/*
 * Builds a procedural asteroid mesh on Awake, in edit mode as well as play mode. The mesh is a
 * fixed six-point outline, a randomly shrunk inner ring and a front centre point, with a matching
 * 2D collider outline. Normals are cached so the gizmo pass can draw each vertex and its normal. A
 * second builder makes a flat grid of xSize by ySize quads.
 */
using UnityEngine;

[RequireComponent (typeof (MeshFilter), typeof (MeshRenderer), typeof (PolygonCollider2D))]
[ExecuteInEditMode]
public class Grid : MonoBehaviour {
    public int xSize, ySize;
    private Vector3[] vertices;
    private Vector3[] normals;
    private Mesh mesh;

    private void Awake () {
        GenerateStroid ();
    }

    /// <summary>
    /// Vertex 0 is the front tip at z -1.5, vertices 1–6 are the outline at z 0 and 7–12 are the
    /// inner ring at z -1. The index buffer below assumes this layout.
    /// </summary>
    private void GenerateStroid () {
        mesh = new Mesh ();
        GetComponent<MeshFilter> ().mesh = mesh;
        mesh.name = "Procedural Asteroid";

        vertices = new Vector3[13];

        Vector2[] uvs = new Vector2[vertices.Length];
        Vector4[] tangents = new Vector4[vertices.Length];
        Vector4 tangent = new Vector4 (1f, 0f, 0f, -1f);

        vertices[0] = new Vector3 (0, 0, -1.5f);
        vertices[1] = new Vector3 (0, 4, 0);
        vertices[2] = new Vector3 (4, 0.6f, 0);
        vertices[3] = new Vector3 (2.1f, -2.9f, 0);
        vertices[4] = new Vector3 (0.4f, -1, 0);
        vertices[5] = new Vector3 (-0.2f, -2.9f, 0);
        vertices[6] = new Vector3 (-3.8f, 0.5f, 0);

        for (int i = 7; i < vertices.Length; i++) {
            // Each inner vertex is its outline partner i-6 scaled by its own random factor, so the
            // shape differs on every Awake.
            vertices[i] = vertices[i - 6] * Random.Range (0.6f, 0.85f);
            vertices[i].z = -1;
        }

        float maxX = 4, minX = -3.8f;
        float maxY = 4f, minY = -2.9f;
        // UVs give each vertex's position within the outline's bounding box, so vertex 2 at (4,
        // 0.6) maps to (1, 3.5/6.9 ≈ 0.51).
        for (int i = 0; i < vertices.Length; i++) {
            uvs[i] = new Vector2 ((vertices[i].x - minX) / (maxX - minX), (vertices[i].y - minY) / (maxY - minY));
            tangents[i] = tangent;
        }

        mesh.vertices = vertices;

        // Only the six outline points form the collider, so the collider ignores depth and the
        // inner ring.
        Vector2[] path = new Vector2[6];
        for (int i = 1; i < 7; i++) {
            path[i - 1] = new Vector2 (vertices[i].x, vertices[i].y);
        }

        GetComponent<PolygonCollider2D> ().SetPath (0, path);

        mesh.uv = uvs;
        mesh.tangents = tangents;

        // Six ring quads of two triangles each, plus six front fan triangles, give 6·6 + 6·3 = 54
        // indices.
        int[] triangles = new int[54];

        int index = 0;
        // Each pass joins inner i, outer i-6 and their next neighbours. For i = 7 that gives
        // (7,1,8) and (8,1,2), and the last pass wraps to 7 and 1 to close the ring.
        for (int i = 7; i < vertices.Length; i++) {
            if (i == vertices.Length - 1) {
                triangles[index] = i;
                triangles[index + 4] = triangles[index + 1] = i - 6;
                triangles[index + 3] = triangles[index + 2] = 7;
                triangles[index + 5] = 1;
            } else {
                triangles[index] = i;
                triangles[index + 4] = triangles[index + 1] = i - 6;
                triangles[index + 3] = triangles[index + 2] = i + 1;
                triangles[index + 5] = i - 5;
            }

            index += 6;
        }

        // Fans the front tip over the inner ring, and the last triangle (0,12,7) closes it.
        for (int i = 7; i < vertices.Length; i++) {
            if (i == vertices.Length - 1) {
                triangles[index] = 0;
                triangles[index + 1] = i;
                triangles[index + 2] = 7;
            } else {
                triangles[index] = 0;
                triangles[index + 1] = i;
                triangles[index + 2] = i + 1;
            }

            index += 3;
        }

        mesh.triangles = triangles;
        mesh.RecalculateNormals();

        normals = mesh.normals;

        // This replaces the fixed tangents assigned above with ones derived from the UVs and
        // normals.
        mesh.RecalculateTangents();
    }

    private void Generate () {
        mesh = new Mesh ();
        GetComponent<MeshFilter> ().mesh = mesh;
        mesh.name = "Procedural Grid";

        vertices = new Vector3[(xSize + 1) * (ySize + 1)];

        Vector2[] uvs = new Vector2[vertices.Length];
        //creates uv map 1:1 aka standard

        Vector4[] tangents = new Vector4[vertices.Length];
        Vector4 tangent = new Vector4 (1f, 0f, 0f, -1f);

        for (int i = 0, y = 0; y <= ySize; y++) {
            for (int x = 0; x <= xSize; x++, i++) {
                vertices[i] = new Vector3 (x, y);
                uvs[i] = new Vector2 ((float) x / xSize, (float) y / ySize);
                tangents[i] = tangent;
            }
        }

        mesh.vertices = vertices;
        mesh.uv = uvs;
        mesh.tangents = tangents;

        int[] triangles = new int[(xSize) * (ySize) * 6];

        int index = 0;
        int vert = 0;
        //create a square between the four vertices
        for (int y = 0; y < ySize; y++) {
            for (int x = 0; x < xSize; x++) {
                triangles[index] = vert;
                triangles[index + 3] = triangles[index + 2] = vert + 1;
                triangles[index + 4] = triangles[index + 1] = vert + xSize + 1;
                triangles[index + 5] = vert + xSize + 2;

                index += 6;
                vert++;
            }
            //jump on forward one because the column above doesn't exist
            vert++;
        }

        mesh.triangles = triangles;

        mesh.RecalculateNormals();
    }

    private void OnDrawGizmos () {
        if (vertices == null) {
            return;
        }

        for (int i = 0; i < vertices.Length; i++) {
            Gizmos.color = Color.black;
            Gizmos.DrawSphere (transform.TransformPoint (vertices[i]), 0.1f);

            Gizmos.color = Color.yellow;
            Gizmos.DrawRay (transform.TransformPoint (vertices[i]), normals[i]);
        }
    }

}
