using UnityEngine;

//If we try to add this class to a object without components, Unity
//will automatically put the required components
[RequireComponent(typeof(MeshCollider))]
[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
public class Ground : MonoBehaviour
{
}
