/*
 * At Start, turns a mesh inside out by negating every normal and swapping the first two indices of
 * each triangle in every submesh.
 */
using UnityEngine;

[RequireComponent(typeof(MeshFilter))]
public class ReverseNormals : MonoBehaviour
{
    void Start()
    {
        MeshFilter filter = GetComponent(typeof(MeshFilter)) as MeshFilter;
        if (filter != null)
        {
            Mesh mesh = filter.mesh;

            // Reversing the normals
            Vector3[] normals = mesh.normals;
            for (int i = 0; i < normals.Length; i++)
            {
                normals[i] = -normals[i];
            }
            mesh.normals = normals;

            // Reversing the triangles
            for (int i = 0; i < mesh.subMeshCount; i++)
            {
                int[] triangles = mesh.GetTriangles(i);
                // Triangle (0, 1, 2) becomes (1, 0, 2), which reverses its winding. Normals and
                // winding both flip so that lighting and face culling stay consistent.
                for (int j = 0; j < triangles.Length; j += 3)
                {
                    int tempv = triangles[j];
                    triangles[j] = triangles[j + 1];
                    triangles[j + 1] = tempv;
                }
                mesh.SetTriangles(triangles, i);
            }
        }
    }
}
