/*
 * Makes a sprite blink on its own random schedule: Start maps the sprite's id to a color code,
 * then repeats blinkeye, which plays the matching animation clip.
 */
using UnityEngine;

public class Eyee : MonoBehaviour {
    private float rate;
    private float starttime;
    private int color;
	// Use this for initialization
	void Start () {
        // The float Range includes both ends, so blinks come every 2 to 4.1 s and the first one
        // comes 0.1 to 1 s in.
        rate = Random.Range(2f, 4.1f);
        starttime = Random.Range(0.1f, 1f);
        // Any sprite id other than 5, 7 or 9 leaves color at 0, and blinkeye then plays nothing.
        if (this.GetComponent<tk2dSprite>().spriteId == 5)
        {
            color = 1;
        }
        if (this.GetComponent<tk2dSprite>().spriteId == 7)
        {
            color = 2;
        }
        if (this.GetComponent<tk2dSprite>().spriteId == 9)
        {
            color = 3;
        }
        InvokeRepeating("blinkeye", starttime, rate);
	}
	
	// Update is called once per frame
	void Update () {
        
	}

    void blinkeye()
    {
    
        if (color ==1)
        {
            this.GetComponent<tk2dSpriteAnimator>().Play("Blue");

        }
        if (color ==2)
        {
            this.GetComponent<tk2dSpriteAnimator>().Play("Red");

        }
        if (color ==3)
        {
            this.GetComponent<tk2dSpriteAnimator>().Play("Green");

        }
    }
}
