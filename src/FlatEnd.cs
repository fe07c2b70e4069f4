/*
 * Builds a level end section of track mesh at runtime, at this object's position. Start runs four
 * steps in a fixed order: create the components and buffers, sample a height grid into a
 * dictionary, turn that grid into quads, then upload the mesh. The grid runs trackLength along z
 * from the rounded position, and outerWorldWidth past each side of trackWidth along x, in steps of
 * meshRatio. Only the first row meets the surrounding terrain; every later row sits at the track
 * height of that first row.
 */
using System.Collections.Generic;
using UnityEngine;

class FlatEnd : MonoBehaviour
{
    private MeshFilter meshFilter;
    private MeshRenderer meshRenderer;

    private Mesh mesh;

    private List<Vector3> verts;
    private List<int> tris;
    private List<Vector2> uvs;

    /// <summary>
    /// Keys are exact grid coordinates, so GenerateMeshData has to step x and z with the same float
    /// additions for its lookups to find them.
    /// </summary>
    private Dictionary<Vector2, float> heightmap;

    //Function to initialize the script
    private void Start()
    {
        Init();
        CalculateHeightMap();
        GenerateMeshData();
        ApplyMesh();
    }

    //Function to create required components and objects
    private void Init()
    {
        //Add required components and create necessary objects
        meshFilter = gameObject.AddComponent<MeshFilter>();
        meshRenderer = gameObject.AddComponent<MeshRenderer>();

        mesh = new Mesh();

        verts = new List<Vector3>();
        tris = new List<int>();
        uvs = new List<Vector2>();

        heightmap = new Dictionary<Vector2, float>();
    }

    //Calculates the heightmap
    private void CalculateHeightMap()
    {
        // The z range includes its end but the x range does not. With trackLength 2,
        // outerWorldWidth 1, trackWidth 1 and meshRatio 1 this gives rows start, start+1 and
        // start+2, and columns -1, 0 and 1.
        for (float z = BiathlonMath.Round(transform.position.z); z <= World.currentWorld.trackLength + BiathlonMath.Round(transform.position.z); z += World.currentWorld.meshRatio)
        {
            for (float x = -World.currentWorld.outerWorldWidth; x < World.currentWorld.outerWorldWidth + World.currentWorld.trackWidth; x += World.currentWorld.meshRatio)
            {
                // In the first row, columns outside 0..trackWidth take terrain height so the edge
                // joins the world, and columns inside it take the track height at this z.
                if (z == BiathlonMath.Round(transform.position.z))
                {
                    if (x < 0)
                    {
                        heightmap.Add(new Vector2(x, z), BiathlonNoise.GetWorldHeightValue(x, z));
                    }
                    else if (x >= 0 && x <= World.currentWorld.trackWidth)
                    {
                        heightmap.Add(new Vector2(x, z), BiathlonNoise.GetTrackHeightValue(z));
                    }
                    else
                    {
                        heightmap.Add(new Vector2(x, z), BiathlonNoise.GetWorldHeightValue(x, z));
                    }
                }
                else
                {
                    // Later rows repeat the start row's track height, which keeps the surface
                    // flat.
                    heightmap.Add(new Vector2(x, z), BiathlonNoise.GetTrackHeightValue(BiathlonMath.Round(transform.position.z)));
                }
            }
        }
    }

    //Generates mesh-related data
    private void GenerateMeshData()
    {
        int index;

        for (float z = BiathlonMath.Round(transform.position.z); z <= World.currentWorld.trackLength + BiathlonMath.Round(transform.position.z); z += World.currentWorld.meshRatio)
        {
            for (float x = -World.currentWorld.outerWorldWidth; x < World.currentWorld.outerWorldWidth + World.currentWorld.trackWidth; x += World.currentWorld.meshRatio)
            {
                // A quad reaches left and ahead of each point, so the first column and the last
                // row are skipped. The 3 by 3 example above yields 2×2 = 4 quads.
                if (!heightmap.ContainsKey(new Vector2(x, z + World.currentWorld.meshRatio)) ||
                    !heightmap.ContainsKey(new Vector2(x - World.currentWorld.meshRatio, z + World.currentWorld.meshRatio)) ||
                    !heightmap.ContainsKey(new Vector2(x - World.currentWorld.meshRatio, z)))
                {
                    continue;
                }

                // Each quad gets four vertices of its own, and index marks where they start. z is
                // stored relative to the rounded position.
                index = verts.Count;

                //Add the vertices
                verts.Add(new Vector3(x, heightmap[new Vector2(x, z)], z - BiathlonMath.Round(transform.position.z)));
                verts.Add(new Vector3(x, heightmap[new Vector2(x, z + World.currentWorld.meshRatio)], (z + World.currentWorld.meshRatio) - BiathlonMath.Round(transform.position.z)));
                verts.Add(new Vector3(x - World.currentWorld.meshRatio, heightmap[new Vector2(x - World.currentWorld.meshRatio, z + World.currentWorld.meshRatio)], (z + World.currentWorld.meshRatio) - BiathlonMath.Round(transform.position.z)));
                verts.Add(new Vector3(x - World.currentWorld.meshRatio, heightmap[new Vector2(x - World.currentWorld.meshRatio, z)], z - BiathlonMath.Round(transform.position.z)));

                //Add the indices for the triangles
                tris.Add(index + 3); // 1
                tris.Add(index + 2); // 2
                tris.Add(index + 1); // 3

                tris.Add(index + 1); // 1
                tris.Add(index + 0); // 2
                tris.Add(index + 3); // 3

                //We need to add the uv coordinates for our vertices

                uvs.Add(new Vector2(0, 0));
                uvs.Add(new Vector2(0, 1));
                uvs.Add(new Vector2(1, 1));
                uvs.Add(new Vector2(1, 0));
            }
        }
    }

    //Constructs the mesh we generated
    private void ApplyMesh()
    {
        // Vertices are assigned before triangles so every index already refers to an existing
        // vertex.
        mesh.vertices = verts.ToArray();
        mesh.triangles = tris.ToArray();

        mesh.uv = uvs.ToArray();

        mesh.RecalculateBounds();
        // Quads share no vertices, so normals are averaged only within a quad and shading does not
        // blend across quad edges.
        mesh.RecalculateNormals();

        meshFilter.mesh = mesh;

        meshRenderer.material = World.currentWorld.trackMaterial;
    }
}
