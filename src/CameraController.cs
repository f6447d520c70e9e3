/*
 * Sets the tk2d camera's first resolution override from the quotient pixelWidth/pixelHeight: at
 * 0.6666667 (2:3) or more it fits height, and below that it fits width.
 */
using UnityEngine;

public class CameraController : MonoBehaviour {
	public static CameraController instance;
	private tk2dCamera mainCamera;
	// Use this for initialization
	void Awake () {
		mainCamera=this.gameObject.GetComponent<tk2dCamera>();
		if(camera.pixelWidth/camera.pixelHeight>=0.6666667f)
			mainCamera.resolutionOverride[0].autoScaleMode=tk2dCameraResolutionOverride.AutoScaleMode.FitHeight;
		else
			mainCamera.resolutionOverride[0].autoScaleMode=tk2dCameraResolutionOverride.AutoScaleMode.FitWidth;
	}

    void Start()
    {
    }
	// Update is called once per frame
	void Update () {
	}
}
