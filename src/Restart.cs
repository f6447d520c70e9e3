/*
 * Clicking this object's collider reloads the currently loaded scene.
 */
using UnityEngine;

public class Restart : MonoBehaviour {

    private void OnMouseDown()
    {
        Application.LoadLevel(Application.loadedLevel);
    }
}
