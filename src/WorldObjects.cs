using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One track section: its track and terrain segments and the objects placed on it.
/// </summary>
public class WorldObjects
{
    public GameObject Track;
    public GameObject OuterWorld;
    public List<GameObject> Objects = new List<GameObject>();

    public int ObjectCount
    {
        get { return Objects.Count; }
    }

    public void AddObject(GameObject worldObject)
    {
        Objects.Add(worldObject);
    }
}
