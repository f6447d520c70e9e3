/*
 * Plays an endless scripted demo of the balloon game. Start records the chuizi's home position and
 * starts Move, which runs three fixed rounds per pass. In each round the numbers and TotalNum are
 * set and the hand presses a button. The chuizi then slides to that egg's x and plays its
 * animation, the egg switches to sprite 3 with its number hidden, and the chuizi returns. An egg
 * broken in one round is restored to sprite 2 at the start of the next round, wrapping to the top
 * of the loop for egg2.
 */
using UnityEngine;
using System.Collections;

public class Guide_PokeBalloon : MonoBehaviour {
	public tk2dSprite egg1,egg2,egg3;
	public tk2dTextMesh num1,num2,num3,TotalNum;
	public GameObject hand;
	public Transform button1,button2,button3;
	public tk2dSpriteAnimator chuizi;
	private Vector3 chuiziPos;
	void Start () {
		chuiziPos = chuizi.transform.position;
		StartCoroutine (Move ());
	}
	IEnumerator Move()
	{
		while(true)
		{
			// These two lines undo the egg2 break from the last round of the previous pass. On the
			// first pass they set the starting look.
			num2.renderer.enabled = true;
			egg2.SetSprite(2);
			TotalNum.text = "14";
			// The struck egg holds the number left over once the pair adding to TotalNum is taken:
			// 8 + 6 = 14 leaves 3 on egg1, 5 + 5 = 10 leaves 6 on egg3, and 3 + 5 = 8 leaves 7 on
			// egg2.
			num1.text = "3";
			num2.text = "8";
			num3.text = "6";

			yield return new WaitForSeconds(0.3f);
			hand.renderer.enabled = true;
			hand.transform.position = button1.position + new Vector3(0f, -0.1f, -0.01f);
			iTween.ScaleTo(hand, new Vector3(0.8f, 0.8f, 1), 0.3f);
			yield return new WaitForSeconds(0.2f);
			iTween.ScaleTo(hand, new Vector3(1, 1, 1), 0.3f);
			// Only x changes, so the chuizi keeps its height and depth. Each round lasts 1.2 s and
			// a full pass 3.6 s.
			iTween.MoveTo(chuizi.gameObject, new Vector3(egg1.transform.position.x,chuizi.transform.position.y,chuizi.transform.position.z), 0.3f);

			yield return new WaitForSeconds(0.2f);
			chuizi.Play("chuizi");
			egg1.SetSprite(3);
			num1.renderer.enabled = false;
			hand.renderer.enabled = false;

			yield return new WaitForSeconds(0.2f);
			iTween.MoveTo(chuizi.gameObject, chuiziPos, 0.3f);

			yield return new WaitForSeconds(0.3f);
			num1.renderer.enabled = true;
			egg1.SetSprite(2);
			TotalNum.text = "10";
			num1.text = "5";
			num2.text = "5";
			num3.text = "6";
			
			yield return new WaitForSeconds(0.3f);
			hand.renderer.enabled = true;
			hand.transform.position = button3.position + new Vector3(0f, -0.1f, -0.01f);
			iTween.ScaleTo(hand, new Vector3(0.8f, 0.8f, 1), 0.3f);
			yield return new WaitForSeconds(0.2f);
			iTween.ScaleTo(hand, new Vector3(1, 1, 1), 0.3f);
			iTween.MoveTo(chuizi.gameObject, new Vector3(egg3.transform.position.x,chuizi.transform.position.y,chuizi.transform.position.z), 0.3f);
			
			yield return new WaitForSeconds(0.2f);
			chuizi.Play("chuizi");
			egg3.SetSprite(3);
			num3.renderer.enabled = false;
			hand.renderer.enabled = false;
			
			yield return new WaitForSeconds(0.2f);
			iTween.MoveTo(chuizi.gameObject, chuiziPos, 0.3f);
			
			yield return new WaitForSeconds(0.3f);
			num3.renderer.enabled = true;
			egg3.SetSprite(2);
			TotalNum.text = "8";
			num1.text = "3";
			num2.text = "7";
			num3.text = "5";
			
			yield return new WaitForSeconds(0.3f);
			hand.renderer.enabled = true;
			hand.transform.position = button2.position + new Vector3(0f, -0.1f, -0.01f);
			iTween.ScaleTo(hand, new Vector3(0.8f, 0.8f, 1), 0.3f);
			yield return new WaitForSeconds(0.2f);
			iTween.ScaleTo(hand, new Vector3(1, 1, 1), 0.3f);
			iTween.MoveTo(chuizi.gameObject, new Vector3(egg2.transform.position.x,chuizi.transform.position.y,chuizi.transform.position.z), 0.3f);
			
			yield return new WaitForSeconds(0.2f);
			chuizi.Play("chuizi");
			egg2.SetSprite(3);
			num2.renderer.enabled = false;
			hand.renderer.enabled = false;
			
			yield return new WaitForSeconds(0.2f);
			iTween.MoveTo(chuizi.gameObject, chuiziPos, 0.3f);
			
			yield return new WaitForSeconds(0.3f);
		}
	}
}
