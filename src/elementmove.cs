using UnityEngine;

/// <summary>
/// Sets this tk2d sprite from picnub, with ids 7 to 16 for picnub 1 to 10 (the id is picnub + 6).
/// Each physics step it moves along local y by 0.16, 0.20 or 0.24 while PullBarcontrol's spinopen
/// flag for its spinnub (1 to 3) is set.
/// </summary>
public class elementmove : MonoBehaviour {
    public int picnub;
    public int spinnub;
    Vector3 offset1 = new Vector3(0, 0.16f, 0);
    Vector3 offset2 = new Vector3(0, 0.20f, 0);
    Vector3 offset3 = new Vector3(0, 0.24f, 0);
	void Start () {
        switch (picnub)
        {
            // A picnub outside 1 to 10 leaves the sprite unchanged.
            case 1: GetComponent<tk2dSprite>().SetSprite(7);
                break;
            case 2: GetComponent<tk2dSprite>().SetSprite(8);
                break;
            case 3: GetComponent<tk2dSprite>().SetSprite(9);
                break;
            case 4: GetComponent<tk2dSprite>().SetSprite(10);
                break;
            case 5: GetComponent<tk2dSprite>().SetSprite(11);
                break;
            case 6: GetComponent<tk2dSprite>().SetSprite(12);
                break;
            case 7: GetComponent<tk2dSprite>().SetSprite(13);
                break;
            case 8: GetComponent<tk2dSprite>().SetSprite(14);
                break;
            case 9: GetComponent<tk2dSprite>().SetSprite(15);
                break;
            case 10: GetComponent<tk2dSprite>().SetSprite(16);
                break;
        }
	}
    /// <summary>
    /// Speed is tied to the physics step: at Unity's default 0.02 s step, spinnub 1 moves 8 units
    /// per second.
    /// </summary>
    void FixedUpdate()
    {
        if (spinnub == 1 && PullBarcontrol.spinopen1)
        {
            transform.Translate(offset1, Space.Self);
        }
        if (spinnub == 2 && PullBarcontrol.spinopen2)
        {
            transform.Translate(offset2, Space.Self);
        }
        if (spinnub == 3 && PullBarcontrol.spinopen3)
        {
            transform.Translate(offset3, Space.Self);
        }
    }
}
