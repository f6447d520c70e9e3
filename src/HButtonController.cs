/*
 * Swaps a tk2d button between two child graphics: child 1 is shown normally and child 0 while the
 * button is pressed, driven by the tk2dUIItem down and up events.
 */
using UnityEngine;

public class HButtonController : MonoBehaviour {
    private Transform UpTransform;
    private Transform DownTransform;

	// Use this for initialization
	void Awake () {
        DownTransform = this.transform.GetChild(0);
        UpTransform = this.transform.GetChild(1);
        UpTransform.gameObject.SetActive(true);
        DownTransform.gameObject.SetActive(false);
	}

	/// <summary>
	/// Subscribing here and unsubscribing in OnDisable keeps a re-enabled button from stacking
	/// duplicate handlers.
	/// </summary>
	void OnEnable(){
		this.GetComponent<tk2dUIItem>().OnDown+=ShowDownGraphic;
		this.GetComponent<tk2dUIItem>().OnUp+=ShowNormalGraphic;
	}
	
	void OnDisable(){
		this.GetComponent<tk2dUIItem>().OnDown-=ShowDownGraphic;
		this.GetComponent<tk2dUIItem>().OnUp-=ShowNormalGraphic;
	}

	private void ShowNormalGraphic()
    {
        UpTransform.gameObject.SetActive(true);
        DownTransform.gameObject.SetActive(false);
	}
	
	private void ShowDownGraphic()
    {
        UpTransform.gameObject.SetActive(false);
        DownTransform.gameObject.SetActive(true);
	}
}
