/*
 * Cuts the current screen image into four quarter-screen textures, shows them on four GUITextures
 * and slides them apart. Calling cutShot starts a coroutine that waits for the end of the frame,
 * reads each screen quadrant into a new texture and assigns it. A second coroutine then waits 0.1
 * s and uses iTween to move each quarter diagonally outward over 3 seconds.
 */
using UnityEngine;
using System.Collections;

public class CutShot : MonoBehaviour {
	public GUITexture Texture1;
	public GUITexture Texture2;
	public GUITexture Texture3;
	public GUITexture Texture4;

	void Start () {
		// Each inset is half the screen in both directions, the same size as one captured
		// quadrant.
		Texture1.pixelInset = new Rect (0, 0, (int)(Screen.width * 0.5f), Screen.height * 0.5f);
		Texture2.pixelInset = new Rect (0, 0, (int)(Screen.width * 0.5f), Screen.height * 0.5f);
		Texture3.pixelInset = new Rect (0, 0, (int)(Screen.width * 0.5f), Screen.height * 0.5f);
		Texture4.pixelInset = new Rect (0, 0, (int)(Screen.width * 0.5f), Screen.height * 0.5f);
	}

	public void cutShot()
	{
		StartCoroutine (Cut());
	}

	IEnumerator Cut()
	{
		// ReadPixels must run after rendering has finished, so the capture waits for the end of
		// the frame.
		yield return new WaitForEndOfFrame ();
		// ReadPixels takes screen pixel coordinates with the origin at the bottom-left, so
		// Texture1 gets the lower-left quarter and Texture3 the upper-left quarter.
		Texture1.texture = CaptureScreenshot (new Rect (Screen.width * 0, Screen.height * 0, Screen.width * 0.5f, Screen.height * 0.5f));
		Texture2.texture = CaptureScreenshot (new Rect (Screen.width * 0.5f, Screen.height * 0, Screen.width * 0.5f, Screen.height * 0.5f));
		Texture3.texture = CaptureScreenshot (new Rect (Screen.width * 0, Screen.height * 0.5f, Screen.width * 0.5f, Screen.height * 0.5f));
		Texture4.texture = CaptureScreenshot (new Rect (Screen.width * 0.5f, Screen.height * 0.5f, Screen.width * 0.5f, Screen.height * 0.5f));
		StartCoroutine (Move());
	}

	IEnumerator Move()
	{
		yield return new WaitForSeconds (0.1f);
		iTween.MoveAdd (Texture1.gameObject, new Vector3 (-0.6f, -0.6f, 0), 3f);
		iTween.MoveAdd (Texture2.gameObject, new Vector3 (0.6f, -0.6f, 0), 3f);
		iTween.MoveAdd (Texture3.gameObject, new Vector3 (-0.6f, 0.6f, 0), 3f);
		iTween.MoveAdd (Texture4.gameObject, new Vector3 (0.6f, 0.6f, 0), 3f);
	}

	Texture2D CaptureScreenshot(Rect rect) {
		// The size is truncated to whole pixels, so a 1081-pixel-wide screen gives 540-pixel
		// quarters.
		Texture2D tex = new Texture2D((int)rect.width, (int)rect.height, TextureFormat.ARGB32, false);
		tex.ReadPixels(rect, 0, 0);
		// Apply uploads the pixels that ReadPixels wrote, so the texture shows them when it is
		// drawn.
		tex.Apply();
		return tex;
	}

}
