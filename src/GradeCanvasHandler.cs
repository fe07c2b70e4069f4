using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Start is empty, so attaching this component has no effect.
/// </summary>
public class GradeCanvasHandler : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	

}
