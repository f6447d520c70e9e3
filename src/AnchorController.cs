using UnityEngine;

public class AnchorController : MonoBehaviour {
	/// <summary>
	/// Binds this anchor to the camera tagged MainCamera before any Start runs.
	/// </summary>
	void Awake(){
		tk2dCamera camera=GameObject.FindGameObjectWithTag("MainCamera").GetComponent<tk2dCamera>();
		GetComponent<tk2dCameraAnchor>().SetCamera(camera);
	}

	// Update is called once per frame
	void Update () {
	
	}
}
