/*
 * Pulses a sprite's alpha back and forth between 0 and 1 by fadeSpeed each frame, so the pulse
 * speed depends on frame rate.
 */
using UnityEngine;

public class LightShine : MonoBehaviour {

	public float fadeSpeed;
	private Color colorOffset;
	private tk2dSprite lightSprite;
	private bool isSubFade=false;
	public int Num;
    

	void Start(){
        colorOffset = new Color(0, 0, 0, fadeSpeed);
        lightSprite = this.GetComponent<tk2dSprite>();
		// Num staggers the starting alpha; for example, Num 2 gives 0.66.
		lightSprite.color=new Color(1,1,1,Num*0.33f);
	}

	void Update () {
		if (lightSprite.color.a <= 0)
		{
            isSubFade=false;
		}	
		
		if (lightSprite.color.a >= 1)
		{
			isSubFade=true;
		}
		
		if(isSubFade==true)
        {
            lightSprite.color = lightSprite.color - colorOffset;
        }
		else
        {
            lightSprite.color = lightSprite.color + colorOffset;
        }
      
	}

}
