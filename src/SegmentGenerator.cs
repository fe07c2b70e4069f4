using System.Collections.Generic;
using System.Threading;
using UnityEngine;

/// <summary>
/// Builds one world segment: the track (x 0 to trackWidth at track height) or the terrain on both
/// sides of it (at world height). Heights and mesh data are made on a thread; the mesh is applied
/// on the main thread, and then World.ThreadsWaiting is lowered.
/// </summary>
[RequireComponent(typeof(Ground))]
public class SegmentGenerator : MonoBehaviour
{
    public bool IsTrack;

    private Thread _thread;
    private volatile bool _meshDataReady;
    private bool _applied;

    private List<Vector3> _verts;
    private List<int> _tris;
    private List<Vector2> _uvs;

    void Update()
    {
        World world = World.currentWorld;

        if (_applied)
            return;

        // Waits for the world to allow building and for a free thread.
        if (_thread == null)
        {
            if (!world.AllowThreading || world.CurrentThreads >= world.threadsMax)
                return;

            world.CurrentThreads++;
            float z = transform.position.z;
            _thread = new Thread(() => GenerateMeshData(world, z));
            _thread.Priority = world.threadPriority;
            _thread.Start();
            return;
        }

        if (!_meshDataReady)
            return;

        ApplyMesh();
        _applied = true;
        world.CurrentThreads--;
        world.ThreadsWaiting--;
    }

    private void GenerateMeshData(World world, float segmentZ)
    {
        _verts = new List<Vector3>();
        _tris = new List<int>();
        _uvs = new List<Vector2>();

        if (IsTrack)
        {
            AddStrip(0, world.trackWidth, segmentZ, world);
        }
        else
        {
            AddStrip(-world.outerWorldWidth, 0, segmentZ, world);
            AddStrip(world.trackWidth, world.trackWidth + world.outerWorldWidth, segmentZ, world);
        }

        _meshDataReady = true;
    }

    /// <summary>
    /// A grid of quads from xStart to xEnd and over the segment's length, meshRatio apart; z is
    /// local to the segment, heights come from the world's z.
    /// </summary>
    private void AddStrip(float xStart, float xEnd, float segmentZ, World world)
    {
        int columns = Mathf.Max(1, (int)((xEnd - xStart) / world.meshRatio));
        int rows = Mathf.Max(1, (int)(world.trackLength / world.meshRatio));
        int first = _verts.Count;

        for (int row = 0; row <= rows; row++)
        {
            float z = row * world.trackLength / (float)rows;
            for (int column = 0; column <= columns; column++)
            {
                float x = xStart + column * (xEnd - xStart) / columns;
                float height = IsTrack
                    ? BiathlonNoise.GetTrackHeightValue(segmentZ + z)
                    : BiathlonNoise.GetWorldHeightValue(x, segmentZ + z);
                _verts.Add(new Vector3(x, height, z));
                _uvs.Add(new Vector2(column / (float)columns, row / (float)rows));
            }
        }

        for (int row = 0; row < rows; row++)
        {
            for (int column = 0; column < columns; column++)
            {
                int index = first + row * (columns + 1) + column;
                _tris.Add(index);
                _tris.Add(index + columns + 1);
                _tris.Add(index + 1);

                _tris.Add(index + 1);
                _tris.Add(index + columns + 1);
                _tris.Add(index + columns + 2);
            }
        }
    }

    private void ApplyMesh()
    {
        Mesh mesh = new Mesh();
        mesh.vertices = _verts.ToArray();
        mesh.triangles = _tris.ToArray();
        mesh.uv = _uvs.ToArray();
        mesh.RecalculateBounds();
        mesh.RecalculateNormals();

        GetComponent<MeshFilter>().mesh = mesh;
        GetComponent<MeshCollider>().sharedMesh = mesh;
        GetComponent<MeshRenderer>().material = IsTrack ? World.currentWorld.trackMaterial : World.currentWorld.outerWorldMaterial;

        if (IsTrack)
            gameObject.tag = "Track";
    }
}
