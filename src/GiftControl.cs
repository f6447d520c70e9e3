/*
 * A pop-up gift offer panel. On creation it marks a dialog as open, scales the panel in from half
 * size and fades the MengBan sprite up to 0.8 alpha; Escape or the close button reverses both and
 * destroys the object when the shrink ends. The confirm button starts a purchase whose code
 * depends on giftType. MMPaySuccess grants keys, manualvalue or maxhealth in PlayerPrefs for a
 * matching code, closes the panel and fires the shop and select refresh triggers. Closing a
 * Gift_shouChong panel opens a Gift_chaozhi panel next.
 */
using UnityEngine;
using System.Collections;

public class GiftControl : MonoBehaviour
{
    public MoveType giftType;

    public tk2dSprite MengBan;
    public tk2dUIItem ConfirmButton;
    public tk2dUIItem CloseButton;
    public GameObject Panel;

    void Awake()
    {
        TitleSceneControl.isDialogOn = true;
        MoveIn();
    }

    /// <summary>
    /// Handlers are attached while enabled and removed in OnDisable, so a destroyed panel no longer
    /// receives button clicks.
    /// </summary>
    void OnEnable()
    {
        CloseButton.OnClick += CloseClick;
        ConfirmButton.OnClick += ConfirmClick;
    }

    void OnDisable()
    {
        CloseButton.OnClick -= CloseClick;
        ConfirmButton.OnClick -= ConfirmClick;
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            MoveOut();
        }
    }

    void MoveIn()
    {
        Panel.transform.localScale = new Vector3(0.5f, 0.5f, 1f);

        Hashtable args = new Hashtable();
        args.Add("easeType", iTween.EaseType.easeOutExpo);
        args.Add("time", 0.3f);
        args.Add("ignoretimescale", true);
        args.Add("oncompletetarget", gameObject);
        args.Add("scale", new Vector3(1f, 1f, 1f));
        // With ignoretimescale set, the pop-in still plays when Time.timeScale is zero.
        iTween.ScaleTo(Panel, args);
        StartCoroutine(ShowMengban(true));
    }

    void MoveOut()
    {
        SelectControl.DialogIsOn = false;
        Hashtable args = new Hashtable();
        args.Add("easeType", iTween.EaseType.easeOutExpo);
        args.Add("time", 0.3f);
        args.Add("ignoretimescale", true);
        // DestroyObj runs as iTween's completion callback, so the object stays alive until the 0.3
        // s shrink to zero has finished.
        args.Add("oncomplete", "DestroyObj");
        args.Add("oncompletetarget", gameObject);
        args.Add("scale", new Vector3(0f, 0f, 1f));
        iTween.ScaleTo(Panel, args);
        StartCoroutine(ShowMengban(false));
    }

    /// <summary>
    /// Lerps MengBan's alpha between 0 and 0.8 over 0.3 s, measured from Time.time. For example,
    /// 0.15 s into showing gives alpha 0.4. The loop stops on the first frame past the duration
    /// without setting that frame, so the last color written is the final in-range sample.
    /// </summary>
    IEnumerator ShowMengban(bool show)
    {
        float time = 0.3f;
        float beginTime = Time.time;
        Color startColor0 = new Color(1, 1, 1, 0);
        Color lastColor0 = new Color(1, 1, 1, 0);
        if (show)
        {
            lastColor0 = new Color(1, 1, 1, 0.8f);
        }
        else
        {
            startColor0 = new Color(1, 1, 1, 0.8f);
            time = 0.3f;
        }
        for (int i = 0; ; i++)
        {
            yield return 1;
            float yTime = Time.time - beginTime;
            if (yTime > time)
            {
                break;
            }
            float smoothval = yTime / time;
            MengBan.color = Color.Lerp(startColor0, lastColor0, smoothval);
        }
    }

    void DestroyObj()
    {
        // The flag is cleared before a follow-up dialog may be opened.
        TitleSceneControl.isDialogOn = false;
        if (giftType == MoveType.Gift_shouChong)
        {
            DialogManager.instance.ShowDialog(MoveType.Gift_chaozhi, new Vector3(0f, 0f, -0.2f));
        }
        Destroy(gameObject);
    }

    public void CloseClick()
    {
        MoveOut();
    }

    void ConfirmClick()
    {
        if (giftType == MoveType.Gift_shouChong)
        {
            EasySDK.CallPurchases("<MM_PAYCODE_01>");
        }
        if (giftType == MoveType.Gift_chaozhi)
        {
            EasySDK.CallPurchases("<MM_PAYCODE_02>");
        }
        if (giftType == MoveType.Gift_changwan)
        {
            EasySDK.CallPurchases("<MM_PAYCODE_03>");
        }
    }

    /// <summary>
    /// Each grant reads the stored value with a default (keys 0, manualvalue 20, maxhealth 20) and
    /// adds to it. For example, a fresh save receiving the second code ends with keys 3,
    /// manualvalue 25 and maxhealth 25. An unmatched code grants nothing but still closes the panel
    /// and fires both refreshes.
    /// </summary>
    public void MMPaySuccess(string paycode)
    {
        if (paycode == "<MM_PAYCODE_01>")
        {
			PlayerPrefsX.SetBool("HasBuyGift_shouChong",true);
            PlayerPrefs.SetInt("keys", PlayerPrefs.GetInt("keys", 0) + 2);
            PlayerPrefs.SetInt("manualvalue", PlayerPrefs.GetInt("manualvalue", 20) + 5);
        }
        else if (paycode == "<MM_PAYCODE_02>")
        {
            PlayerPrefs.SetInt("keys", PlayerPrefs.GetInt("keys", 0) + 3);
            PlayerPrefs.SetInt("manualvalue", PlayerPrefs.GetInt("manualvalue", 20) + 5);
            PlayerPrefs.SetInt("maxhealth", PlayerPrefs.GetInt("maxhealth", 20) + 5);
        }
        else if (paycode == "<MM_PAYCODE_03>")
        {
            PlayerPrefs.SetInt("keys", PlayerPrefs.GetInt("keys", 0) + 8);
        }
        MoveOut();
        ShopManager.TriggerChangetext();
        SelectControl.TriggerFreshNumber();
    }
}
