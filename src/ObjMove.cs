/*
 * Runs one modal dialog from its entrance to its own destruction. Awake raises the static dialog
 * flags on SelectControl and TitleSceneControl and starts the entrance: the panel grows to full
 * scale while the shade fades in. MoveOut lowers those flags, shrinks the panel to nothing and
 * fades the shade out, and iTween's completion callback then destroys the object. Confirm acts by
 * moveType. Key actions close the dialog at once. Purchases close it only when billing calls
 * MMPaySuccess back with a paycode.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// The key, stamina and next-level dialogs (Dialog/ prefabs tagged "dialog"): a panel and shade
/// that move in and out like GiftControl, a confirm and a close button.
/// Confirm, by kind:
///   useKey           spends a key and unlocks the picker's level
///   GiveKey          gives one free key, once
///   buyNextLevel     spends a key and unlocks the next level; without a key it offers keys
///   buyMaxhealth     asks billing for EasySDK.paycode_9  (max stamina +5)
///   buyKey, buyKey_E asks billing for EasySDK.paycode_10 (keys +3)
///   buyManualvalue   asks billing for EasySDK.paycode_11 (stamina +1)
///   buyManualvalue_E asks billing for EasySDK.paycode_12 (stamina +1)
/// The amounts are those EasySDK.PaySuccess reports for a dialog.
/// </summary>
public class ObjMove : MonoBehaviour
{
    public MoveType moveType;

    public tk2dSprite MengBan;
    public tk2dUIItem ConfirmButton;
    public tk2dUIItem CloseButton;
    public GameObject Panel;

    /// <summary>
    /// The flags are raised here and lowered only in MoveOut.
    /// </summary>
    void Awake()
    {
        SelectControl.DialogIsOn = true;
        TitleSceneControl.isDialogOn = true;
        MoveIn();
    }

    /// <summary>
    /// Handlers are added here and removed in OnDisable in matching pairs, so re-enabling the
    /// object never doubles a click handler.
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
        // Starts at half size so the tween grows it to full size.
        Panel.transform.localScale = new Vector3(0.5f, 0.5f, 1f);

        Hashtable args = new Hashtable();
        args.Add("easeType", iTween.EaseType.easeOutExpo);
        args.Add("time", 0.3f);
        // ignoretimescale keeps the tween moving while the time scale is 0.
        args.Add("ignoretimescale", true);
        args.Add("oncompletetarget", gameObject);
        args.Add("scale", new Vector3(1f, 1f, 1f));
        iTween.ScaleTo(Panel, args);
        StartCoroutine(ShowMengban(true));
    }

    public void MoveOut()
    {
        SelectControl.DialogIsOn = false;
        TitleSceneControl.isDialogOn = false;
        Hashtable args = new Hashtable();
        args.Add("easeType", iTween.EaseType.easeOutExpo);
        args.Add("time", 0.3f);
        args.Add("ignoretimescale", true);
        // iTween calls DestroyObj on this object when the shrink finishes, 0.3 s later.
        args.Add("oncomplete", "DestroyObj");
        args.Add("oncompletetarget", gameObject);
        args.Add("scale", new Vector3(0f, 0f, 1f));
        iTween.ScaleTo(Panel, args);
        StartCoroutine(ShowMengban(false));
    }

    /// <summary>
    /// Fades the shade's alpha over 0.3 s of scaled Time.time, from 0 to 0.8 when showing and back
    /// to 0 when hiding. Halfway in, at 0.15 s, alpha is 0.4.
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
        }
        for (int i = 0; ; i++)
        {
            yield return 1;
            float yTime = Time.time - beginTime;
            if (yTime > time)
            {
                break;
            }
            MengBan.color = Color.Lerp(startColor0, lastColor0, yTime / time);
        }
    }

    void DestroyObj()
    {
        Destroy(gameObject);
    }

    void CloseClick()
    {
        MoveOut();
    }

    /// <summary>
    /// Key actions close the dialog here. Purchase cases only start billing and leave the dialog
    /// open until MMPaySuccess closes it.
    /// </summary>
    void ConfirmClick()
    {
        switch (moveType)
        {
            case MoveType.useKey:
                UseKeyToUnlock(SelectControl.instance.CurrentLevel);
                break;
            case MoveType.GiveKey:
                PlayerPrefsX.SetBool("GiveKey", true);
                // The key count is stored in prefs and is also passed separately to
                // SelectControl.AddKey.
                PlayerPrefs.SetInt("keys", PlayerPrefs.GetInt("keys", 0) + 1);
                SelectControl.instance.AddKey(1);
                MoveOut();
                break;
            case MoveType.buyNextLevel:
                // Without a key, this dialog closes and a buyKey dialog opens at the same
                // position.
                if (PlayerPrefs.GetInt("keys", 0) >= 1)
                {
                    UseKeyToUnlock(DataManager.Instance.GetCurrentLevel() + 1);
                }
                else
                {
                    MoveOut();
                    DialogManager.instance.ShowDialog(MoveType.buyKey, transform.position);
                }
                break;
            case MoveType.buyMaxhealth:
                EasySDK.CallPurchases(EasySDK.paycode_9);
                break;
            case MoveType.buyKey:
            case MoveType.buyKey_E:
                EasySDK.CallPurchases(EasySDK.paycode_10);
                break;
            case MoveType.buyManualvalue:
                EasySDK.CallPurchases(EasySDK.paycode_11);
                break;
            case MoveType.buyManualvalue_E:
                EasySDK.CallPurchases(EasySDK.paycode_12);
                break;
        }
    }

    /// <summary>
    /// Spends one key and sets two flags named from the level; for example, level 7 gives
    /// Level7Unlock and Level7NewUnlock. The prefs are written before the refresh calls run.
    /// </summary>
    void UseKeyToUnlock(int level)
    {
        PlayerPrefs.SetInt("keys", PlayerPrefs.GetInt("keys", 0) - 1);
        PlayerPrefsX.SetBool("Level" + level + "Unlock", true);
        PlayerPrefsX.SetBool("Level" + level + "NewUnlock", true);
        DataManager.Instance.FreshGoal();
        MoveOut();
        SelectControl.TriggerFreshNumber();
    }

    /// <summary>
    /// The stored defaults apply on the first purchase, so maxhealth goes from 20 to 25, keys from
    /// 0 to 3 and manualvalue from 20 to 21. Any paycode, matched or not, closes the dialog and
    /// refreshes the shop text and numbers.
    /// </summary>
    public void MMPaySuccess(string paycode)
    {
        if (paycode == EasySDK.paycode_9)
        {
            PlayerPrefs.SetInt("maxhealth", PlayerPrefs.GetInt("maxhealth", 20) + 5);
        }
        else if (paycode == EasySDK.paycode_10)
        {
            PlayerPrefs.SetInt("keys", PlayerPrefs.GetInt("keys", 0) + 3);
        }
        else if (paycode == EasySDK.paycode_11 || paycode == EasySDK.paycode_12)
        {
            PlayerPrefs.SetInt("manualvalue", PlayerPrefs.GetInt("manualvalue", 20) + 1);
        }
        MoveOut();
        ShopManager.TriggerChangetext();
        SelectControl.TriggerFreshNumber();
    }
}
