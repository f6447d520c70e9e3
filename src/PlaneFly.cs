/*
 * Flies a plane back and forth while it leaves fading smoke puffs behind. Each leg stops running
 * tweens, resets the scale to full size with x mirrored for direction, and lifts the plane 3
 * units. It then moves the plane 2 * FlyWidth sideways while dropping those 3 units and shrinks it
 * toward a tenth of its size; when the move completes, the opposite leg starts. A repeating invoke
 * drops a puff every 2 seconds, and a coroutine fades it out.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 飞机飞行控制
/// 1、飞机飞行的宽度
/// 2、飞机飞行（往左往右）的时间
/// </summary>
public class PlaneFly : MonoBehaviour
{
    public GameObject Smoke;
    GameObject smoke;            //飞机喷烟

    public float FlyTime;              //飞机飞行时间
   
    Vector3 Directer;        //飞机的方向
    Vector3 SmokePos;     //喷烟的位置
    tk2dSprite SmokeSprite;	//喷烟的精灵动画

    /// <summary>
    /// Static, so every plane shares one value; with the default of 6, each leg covers 12 units in
    /// x.
    /// </summary>
    public static int FlyWidth = 6;    //飞机飞行宽度
    void Awake()
    {
        SmokePos = new Vector3(0.2f, 0, 0.001f);
        // The first puff comes after 1 second, then one every 2 seconds; the 1.2 second fade ends
        // before the next puff replaces the smoke and SmokeSprite fields that HideSmoke reads.
        InvokeRepeating("CreateSmoke", 1, 2);
        MoveRight();
    }
    //创建喷烟
    void CreateSmoke()
    {
        // The offset follows the plane's scale: at (1,1) it is (0.5, 0.1), and while mirrored at x
        // = -1 it moves to -0.5.
        SmokePos = new Vector3(transform.localScale.x * 0.5f, transform.localScale.y * 0.1f, 0.001f);
        smoke = Instantiate(Smoke, transform.position + SmokePos, Quaternion.identity) as GameObject;
        // The puff is parented to the plane's parent rather than to the plane, so it stays where
        // it was dropped.
        smoke.transform.parent = transform.parent;
        SmokeSprite = smoke.GetComponent<tk2dSprite>();
        SmokeSprite.transform.localScale = transform.localScale;
        StartCoroutine(HideSmoke());
    }
    //渐隐喷烟
    IEnumerator HideSmoke()
    {
        float time = 1.2f;
        float beginTime = Time.time;

        Color startColor0 = new Color(1, 1, 1, 1f);
        Color lastColor0 = new Color(1f, 1, 1f, 0f);

        int i = 0;
        while (true)
        {
            // This waits one frame per step and maps elapsed time onto alpha: at 0.6 seconds t is
            // 0.5, giving half alpha, and after 1.2 seconds the puff is destroyed.
            yield return 1;

            float yTime = Time.time - beginTime;
            if (yTime > time)
            {
                Destroy(smoke);
                break;
            }

            float smoothval = yTime / time;
            SmokeSprite.color = Color.Lerp(startColor0, lastColor0, smoothval);

            i++;
        }
    }
    //飞机向右飞行
    void MoveRight()
    {
        iTween.Stop(gameObject);

        transform.localScale = new Vector3(1f, 1f, 1);
        transform.position += new Vector3(0, 3, 0);

        Hashtable ht1 = new Hashtable();
        ht1.Add("easeType", iTween.EaseType.linear);
        ht1.Add("time", FlyTime);
        ht1.Add("oncomplete", "MoveLeft");
        ht1.Add("oncompletetarget", gameObject);
        // The 3 units raised above are taken back here, so the net vertical change over a leg is
        // zero, while x drops by 2 * FlyWidth.
        ht1.Add("amount", new Vector3(2 * -FlyWidth, -3, 0));
        iTween.MoveAdd(gameObject, ht1);

        Hashtable ht = new Hashtable();
        ht.Add("easeType", iTween.EaseType.linear);
        // The shrink ends one second before the move does, so the plane is at its smallest for the
        // last second of each leg.
        ht.Add("time", FlyTime - 1);
        ht.Add("scale", new Vector3(0.1f, 0.1f, 1f));
        iTween.ScaleTo(gameObject, ht);

    }
    //飞机向左飞行
    void MoveLeft()
    {
        iTween.Stop(gameObject);

        // A negative x scale mirrors the sprite for this direction, and the shrink target below
        // keeps the same sign.
        transform.localScale = new Vector3(-1f, 1f, 1);
        transform.position += new Vector3(0, 3, 0);

        Hashtable ht1 = new Hashtable();
        ht1.Add("easeType", iTween.EaseType.linear);
        ht1.Add("time", FlyTime);
        ht1.Add("oncomplete", "MoveRight");
        ht1.Add("oncompletetarget", gameObject);
        ht1.Add("amount", new Vector3(2 * FlyWidth, -3, 0));
        iTween.MoveAdd(gameObject, ht1);


        Hashtable ht = new Hashtable();
        ht.Add("easeType", iTween.EaseType.linear);
        ht.Add("time", FlyTime - 1);
        ht.Add("scale", new Vector3(-0.1f, 0.1f, 1f));
        iTween.ScaleTo(gameObject, ht);
    }
}
