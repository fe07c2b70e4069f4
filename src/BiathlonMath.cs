using System.Collections.Generic;
using UnityEngine;

public static class BiathlonMath
{
    public static float Round(float value)
    {
        return Mathf.Round(value);
    }

    /// <summary>
    /// The start of the step-long section that holds value: 130 with step 50 gives 100.
    /// </summary>
    public static int RoundToNearestIncrementalValue(float value, int step)
    {
        return Mathf.FloorToInt(value / step) * step;
    }

    public static bool IsWithinRange(float value, float target, float range)
    {
        return Mathf.Abs(value - target) <= range;
    }

    /// <summary>
    /// Vertices of different segment meshes that meet at a seam get the average of their normals,
    /// so no lighting edge shows between segments. With includeTerrain false only the track
    /// segments are joined.
    /// </summary>
    public static void FixEdgeNormals(bool includeTerrain)
    {
        var meshes = new List<KeyValuePair<Mesh, Vector3>>();
        foreach (WorldObjects section in World.currentWorld.worldObjects.Values)
        {
            AddMesh(meshes, section.Track);
            if (includeTerrain)
                AddMesh(meshes, section.OuterWorld);
        }

        var normals = new List<Vector3[]>();
        var seams = new Dictionary<Vector3, List<KeyValuePair<int, int>>>();
        for (int m = 0; m < meshes.Count; m++)
        {
            Vector3[] vertices = meshes[m].Key.vertices;
            normals.Add(meshes[m].Key.normals);
            for (int v = 0; v < vertices.Length; v++)
            {
                Vector3 world = vertices[v] + meshes[m].Value;
                List<KeyValuePair<int, int>> shared;
                if (!seams.TryGetValue(world, out shared))
                {
                    shared = new List<KeyValuePair<int, int>>();
                    seams.Add(world, shared);
                }
                shared.Add(new KeyValuePair<int, int>(m, v));
            }
        }

        foreach (List<KeyValuePair<int, int>> shared in seams.Values)
        {
            // Only points where two meshes meet; points inside one mesh keep their normals.
            if (shared.TrueForAll(s => s.Key == shared[0].Key))
                continue;

            Vector3 sum = Vector3.zero;
            foreach (KeyValuePair<int, int> s in shared)
                sum += normals[s.Key][s.Value];
            foreach (KeyValuePair<int, int> s in shared)
                normals[s.Key][s.Value] = sum.normalized;
        }

        for (int m = 0; m < meshes.Count; m++)
            meshes[m].Key.normals = normals[m];
    }

    private static void AddMesh(List<KeyValuePair<Mesh, Vector3>> meshes, GameObject segment)
    {
        Mesh mesh = segment.GetComponent<MeshFilter>().mesh;
        meshes.Add(new KeyValuePair<Mesh, Vector3>(mesh, segment.transform.position));
    }
}
