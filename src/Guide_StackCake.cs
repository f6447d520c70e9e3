/*
 * Loops a two-part demo of stacking cakes. In each part UpCake drops onto DownCake, the hand
 * presses while UpCake grows and UpNum counts up from 30%, and then UpCake settles and Juge shows
 * a result sprite. The first part grows UpCake from 0.3 to 0.9 with the number running to 66. The
 * second grows it to 1.1 with the number running to 88 and tilts both cakes apart. The number is
 * driven by iTween.ValueTo calling ChangeNum by name, so that method must keep its name and float
 * parameter.
 */
using UnityEngine;
using System.Collections;

public class Guide_StackCake : MonoBehaviour {
	public tk2dSprite DownCake,UpCake,Juge;
	public tk2dTextMesh DownNum,UpNum;
	public GameObject Hand;
	void Start()
	{
		StartCoroutine (Move ());
	}
	IEnumerator Move()
	{

		while(true)
		{
			yield return new WaitForSeconds(0.3f);
			// Clears the 5 degree tilts left at the end of the previous pass. The second part
			// needs no reset because the first never rotates.
			DownCake.transform.eulerAngles = Vector3.zero;
			UpCake.transform.eulerAngles = Vector3.zero;
			DownCake.renderer.enabled = true;
			UpCake.renderer.enabled = true;
			DownNum.renderer.enabled = true;
			UpNum.renderer.enabled = true;
			DownCake.SetSprite(0);
			UpCake.SetSprite(5);
			UpCake.transform.localScale = new Vector3(0.3f,0.3f,1);
			// Positions are relative to this object and scaled by its y scale. At scale 1,
			// DownCake starts 3 above and its -4 MoveAdd ends 1 below, while UpCake starts 4 above
			// and drops 3.2 to end 0.8 above.
			DownCake.transform.position = transform.position + new Vector3(DownCake.transform.localPosition.x, 3 * transform.localScale.y, DownCake.transform.localPosition.z);
			UpCake.transform.position = transform.position + new Vector3(UpCake.transform.localPosition.x, 4 * transform.localScale.y, UpCake.transform.localPosition.z);
			UpNum.text = 30+"%";
			iTween.MoveAdd(DownCake.gameObject, new Vector3(0f, -4 * transform.localScale.y, 0f), 0.3f);
			yield return new WaitForSeconds(0.2f);
			iTween.MoveAdd(UpCake.gameObject, new Vector3(0f, -3.2f * transform.localScale.y, 0f), 0.3f);
			yield return new WaitForSeconds(0.3f);
			Hand.renderer.enabled = true;
			iTween.ScaleTo(Hand, new Vector3(0.8f,0.8f,1),0.2f);
			Hashtable args = new Hashtable();
			args.Add("time", 1);
			args.Add("from", 30f);
			args.Add ("to", 66f);
			args.Add("onupdate","ChangeNum");
			// ValueTo feeds 30 to 66 into ChangeNum over 1 s, and the linear scale below also
			// takes 1 s, so the number and the size finish together.
			iTween.ValueTo(this.gameObject,args);

			Hashtable args2 = new Hashtable();
			args2.Add("easetype", iTween.EaseType.linear);
			args2.Add("time",1);
			args2.Add("scale",new Vector3(0.9f,0.9f,1));
			iTween.ScaleTo(UpCake.gameObject,args2);
			
			yield return new WaitForSeconds(1);
			iTween.ScaleTo(Hand.gameObject, new Vector3(1,1,1),0.2f);
			yield return new WaitForSeconds(0.3f);
			Hand.renderer.enabled = false;
			Hashtable args3 = new Hashtable();
			args3.Add("easetype", iTween.EaseType.easeOutBack);
			args3.Add("time",0.3f);
			// After the hand lifts, UpCake drops one more unit with an overshoot ease, ending 0.2
			// below this object at scale 1.
			args3.Add("amount",new Vector3(0f,-1*transform.localScale.y,0f));
			iTween.MoveAdd(UpCake.gameObject,args3);
			yield return new WaitForSeconds(0.3f);
			Juge.SetSprite("duihao1");
			Juge.renderer.enabled = true;
			yield return new WaitForSeconds(0.3f);
			// Everything stays hidden for 0.2 s so the reset for the second part is not seen.
			DownCake.renderer.enabled = false;
			UpCake.renderer.enabled = false;
			DownNum.renderer.enabled = false;
			UpNum.renderer.enabled = false;
			Juge.renderer.enabled = false;

			yield return new WaitForSeconds(0.2f);
			DownCake.renderer.enabled = true;
			UpCake.renderer.enabled = true;
			DownNum.renderer.enabled = true;
			UpNum.renderer.enabled = true;
			DownCake.SetSprite(1);
			UpCake.SetSprite(0);
			UpCake.transform.localScale = new Vector3(0.3f,0.3f,1);
			DownCake.transform.position = transform.position + new Vector3(DownCake.transform.localPosition.x, 3 * transform.localScale.y, DownCake.transform.localPosition.z);
			UpCake.transform.position = transform.position + new Vector3(UpCake.transform.localPosition.x, 4 * transform.localScale.y, UpCake.transform.localPosition.z);
			UpNum.text = 30+"%";
			iTween.MoveAdd(DownCake.gameObject, new Vector3(0f, -4 * transform.localScale.y, 0f), 0.3f);
			yield return new WaitForSeconds(0.2f);
			iTween.MoveAdd(UpCake.gameObject, new Vector3(0f, -3.2f * transform.localScale.y, 0f), 0.3f);
			yield return new WaitForSeconds(0.3f);
			Hand.renderer.enabled = true;
			iTween.ScaleTo(Hand, new Vector3(0.8f,0.8f,1),0.2f);
			Hashtable args4 = new Hashtable();
			args4.Add("time", 1);
			args4.Add("from", 30f);
			args4.Add ("to", 88f);
			args4.Add("onupdate","ChangeNum");
			// Here the number reaches 88 after 1 s, but the scale takes 1.2 s, matching the 1.2 s
			// wait below.
			iTween.ValueTo(this.gameObject,args4);

			Hashtable args5 = new Hashtable();
			args5.Add("easetype", iTween.EaseType.linear);
			args5.Add("time",1.2f);
			args5.Add("scale",new Vector3(1.1f,1.1f,1));
			iTween.ScaleTo(UpCake.gameObject,args5);

			yield return new WaitForSeconds(1.2f);
			iTween.ScaleTo(Hand.gameObject, new Vector3(1,1,1),0.2f);
			yield return new WaitForSeconds(0.3f);
			Hand.renderer.enabled = false;
			Hashtable args6 = new Hashtable();
			args6.Add("easetype", iTween.EaseType.easeOutBack);
			args6.Add("time",0.3f);
			args6.Add("amount",new Vector3(0f,-1*transform.localScale.y,0f));
			iTween.MoveAdd(UpCake.gameObject,args6);
			yield return new WaitForSeconds(0.3f);
			// The opposite 5 degree turns lean the cakes apart as Juge appears. They stay until
			// the reset at the top of the next pass.
			iTween.RotateAdd(UpCake.gameObject, new Vector3(0f,0f,5f),0.2f);
			iTween.RotateAdd(DownCake.gameObject, new Vector3(0f,0f,-5f),0.2f);
			Juge.SetSprite("cuohao");
			Juge.renderer.enabled = true;

			yield return new WaitForSeconds(0.5f);
			DownCake.renderer.enabled = false;
			UpCake.renderer.enabled = false;
			DownNum.renderer.enabled = false;
			UpNum.renderer.enabled = false;
			Juge.renderer.enabled = false;
		}
	}
	/// <summary>
	/// The "00" format rounds and pads, so 30.4 shows 30%, 65.6 shows 66% and 5 shows 05%.
	/// </summary>
	private void ChangeNum(float num)
	{
		UpNum.text = num.ToString("00")+"%";
	}
}
