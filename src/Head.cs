/*
 * Builds one level card on the level select screen from SelectControl's current level data: head
 * sprite, grade badges, lock state and day counter, with the last index shown as an end card. When
 * the stored Goal flags a new record or new unlock, coroutines animate the change and clear the
 * matching PlayerPrefs flags, so the animation plays once. Buttons start the level by spending one
 * manualvalue, or send an unlock attempt to a key dialog. A SelectControl FreshNumber event makes
 * the card ask SelectControl to rebuild it and then destroy itself; moving beyond ±6.2 in x also
 * destroys it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Head : MonoBehaviour
{
    public tk2dSprite headSprite;

    string ImgStr;
    bool UnLock;
    string Grade;
    string gradeStr;

    Goal levelData;
    public int CurrentLevel;
    public tk2dUIItem StartButton;
    public tk2dUIItem UnLockButton;
    public tk2dUIItem LockButton;

    public tk2dSprite NewGradeSprite;
    public tk2dSprite OldGradeSprite;
    public tk2dSprite LockSprite;
    public tk2dSprite FrameSprite;
    public tk2dSprite Need_S;
    public tk2dSprite S_Shine;
    public tk2dTextMesh Need_S_Text;
    public GameObject Days;
    public tk2dTextMesh CurrentDays;
    public tk2dTextMesh TotalDays;

    public tk2dSprite cowHead;

    /// <summary>
    /// Each Head overwrites this in Awake, so it refers to the most recently created card.
    /// </summary>
    public static Head instance;

    void Awake()
    {
        instance = this;
        // Goals are refreshed before levelData is read, so flags saved since the last refresh are
        // reflected.
        DataManager.Instance.FreshGoal();
        levelData = SelectControl.instance.GetLevelData();
        CurrentLevel = SelectControl.instance.CurrentLevel;
        Grade = levelData.OldGrade;
        UnLock = levelData.Unlock;

        // Index LevelCount-1 is the end card. With LevelCount 8, levels 0–6 show "1".."7" over a
        // total of 7, and index 7 gets Level_End with no day counter or frame.
        if (CurrentLevel < DataManager.Instance.LevelCount - 1)
        {
            CurrentDays.text = (CurrentLevel + 1).ToString();
            TotalDays.text = (DataManager.Instance.LevelCount - 1).ToString();
            if (UnLock)
            {
                headSprite.SetSprite("Level_" + CurrentLevel + "_Unlock");
                StartButton.gameObject.SetActive(true);
                // An empty OldGrade means no grade has been recorded yet, so no old badge is
                // shown.
                if (Grade != "")
                {
                    OldGradeSprite.gameObject.SetActive(true);
                    OldGradeSprite.SetSprite("grade_" + Grade);
                    if (Grade == "S")
                    {
                        S_Shine.gameObject.SetActive(true);
                    }
                }
                if (levelData.NewRecord)
                {
                    StartCoroutine(UpdateGradeSprite());
                }
                if (levelData.NewUnlock)
                {
                    StartCoroutine(NewUnlock());
                }
            }
            else
            {
                FrameSprite.SetSprite("frame_Lock");
                headSprite.SetSprite("Level_" + CurrentLevel + "_Lock");
                if (CurrentLevel < DataManager.Instance.LevelCount - 1)
                {
                    // Shows the UnlockRequest count from game data followed by "S".
                    Need_S_Text.text = "需要 " + GameDataInit.Instance.gameData[CurrentLevel].UnlockRequest +"S";
                    Need_S.gameObject.SetActive(true);
                    UnLockButton.gameObject.SetActive(true);
                    LockSprite.gameObject.SetActive(true);
                    // Reads the unlock flag of the previous level; if it is not set, the unlock
                    // button's second child is swapped to unlockDown. For level 0 the key read is
                    // "Level-1Unlock".
                    if (!PlayerPrefsX.GetBool("Level" + (CurrentLevel - 1) + "Unlock"))
                    {
                        UnLockButton.transform.GetChild(1).GetComponent<tk2dSprite>().SetSprite("unlockDown");
                    }
                }
            }
        }
        else
        {
            headSprite.transform.position += new Vector3(-0.2f, -1.5f, 0f);
            headSprite.SetSprite("Level_End");
			Days.SetActive(false);
            FrameSprite.renderer.enabled = false;
        }
    }

    public void FreshHead()
    {
        // SelectControl builds a fresh card for the same level; destroying this one runs
        // OnDisable, which unsubscribes it from FreshNumber.
        SelectControl.instance.CreateHead(CurrentLevel);
       
        Destroy(gameObject);
    }

    void OnEnable()
    {
        StartButton.OnClick += StartButtonClick;
        LockButton.OnClick += shakeLock;
        UnLockButton.OnClick += UnLockButtonClick;
        SelectControl.FreshNumber += FreshHead;
    }

    void OnDisable()
    {
        StartButton.OnClick -= StartButtonClick;
        LockButton.OnClick -= shakeLock;
        UnLockButton.OnClick -= UnLockButtonClick;
        SelectControl.FreshNumber -= FreshHead;
    }

    /// <summary>
    /// Shows the locked look first, shakes the lock four times and waits, then clears the NewUnlock
    /// flag, switches to unlocked sprites and fades the lock's alpha from 1 to 0 over 0.3 s.
    /// </summary>
    IEnumerator NewUnlock()
    {
        FrameSprite.SetSprite("frame_Lock");
        headSprite.SetSprite("Level_" + CurrentLevel + "_Lock");
        LockSprite.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.4f);
        for (int i = 0; i < 4; i++)
        {
            iTween.RotateTo(LockSprite.gameObject, new Vector3(0, 0, 20), 0.1f);
            yield return new WaitForSeconds(0.05f);
            iTween.RotateTo(LockSprite.gameObject, new Vector3(0, 0, -20), 0.1f);
            yield return new WaitForSeconds(0.05f);
        }
        iTween.RotateTo(LockSprite.gameObject, new Vector3(0, 0, 0), 0.1f);
        yield return new WaitForSeconds(0.5f);
        PlayerPrefsX.SetBool("Level" + CurrentLevel + "NewUnlock", false);
        LockSprite.SetSprite("LockOpen");
        FrameSprite.SetSprite("frame_Unlock");
        headSprite.SetSprite("Level_" + CurrentLevel + "_Unlock");

        float beginTime = Time.time;
        float time = 0.3f;
        Color startColor0 = new Color(1, 1, 1, 1);
        Color lastColor0 = new Color(1, 1, 1, 0);
        for (int i = 0; ; i++)
        {
            yield return 1;
            float yTime = Time.time - beginTime;
            if (yTime > time)
            {
                break;
            }
            float smoothval = yTime / time;
            LockSprite.color = Color.Lerp(startColor0, lastColor0, smoothval);
        }
    }


    /// <summary>
    /// The NewRecord flag is cleared and NewGrade is stored as OldGrade before any animation, so a
    /// later card shows the new grade as old. The new badge then flies onto the old badge's
    /// position in 0.3 s, while the old one slides away and fades out. An S grade also starts
    /// AddCow.
    /// </summary>
    IEnumerator UpdateGradeSprite()
    {
        PlayerPrefsX.SetBool("Level" + CurrentLevel + "NewRecord", false);
        PlayerPrefs.SetString("Level" + CurrentLevel + "OldGrade", levelData.NewGrade);
        DataManager.Instance.FreshGoal();
        yield return new WaitForSeconds(0.5f);
        NewGradeSprite.SetSprite("grade_" + levelData.NewGrade);
        NewGradeSprite.gameObject.SetActive(true);
        Hashtable args = new Hashtable();
        args.Add("easeType", iTween.EaseType.easeInExpo);
        args.Add("time", 0.3f);
        args.Add("position", OldGradeSprite.transform.position);
        iTween.MoveTo(NewGradeSprite.gameObject, args);
        yield return new WaitForSeconds(0.28f);
        iTween.MoveAdd(OldGradeSprite.gameObject, new Vector3(0.2f, -1.2f, 0f), 0.2f);
        if (levelData.NewGrade == "S")
        {
            S_Shine.gameObject.SetActive(true);
            StartCoroutine(AddCow());
        }
        float beginTime = Time.time;
        float time = 0.3f;
        Color startColor0 = new Color(1, 1, 1, 1);
        Color lastColor0 = new Color(1, 1, 1, 0);
        for (int i = 0; ; i++)
        {
            yield return 1;
            float yTime = Time.time - beginTime;
            if (yTime > time)
            {
                break;
            }
            float smoothval = yTime / time;
            OldGradeSprite.color = Color.Lerp(startColor0, lastColor0, smoothval);

        }
    }

    /// <summary>
    /// Flies cowHead toward the S count text while halving its scale. After 1 s, FreshNum updates
    /// the count as the head arrives; the child sprite then rises 0.8 units, and the head is hidden
    /// 0.5 s later.
    /// </summary>
    IEnumerator AddCow()
    {
        yield return new WaitForSeconds(0.3f);
        cowHead.renderer.enabled = true;
        Hashtable args = new Hashtable();
        args.Add("easeType", iTween.EaseType.easeOutExpo);
        args.Add("time", 1.5f);
        args.Add("position", SelectControl.instance.S_NumText.transform.position + new Vector3(-0.45f, 0.02f, -0.01f));
        iTween.MoveTo(cowHead.gameObject, args);
        Hashtable args2 = new Hashtable();
        args2.Add("easeType", iTween.EaseType.easeOutExpo);
        args2.Add("time", 1.5f);
        args2.Add("scale", new Vector3(0.5f, 0.5f, 1f));
        iTween.ScaleTo(cowHead.gameObject,args2);
        yield return new WaitForSeconds(1f);
        SelectControl.instance.FreshNum();
        cowHead.transform.GetChild(0).renderer.enabled = true;
        Hashtable args3 = new Hashtable();
        args3.Add("easeType", iTween.EaseType.linear);
        args3.Add("time", 0.5f);
        args3.Add("amount", new Vector3(0f, 0.8f, 0f));
        iTween.MoveAdd(cowHead.transform.GetChild(0).gameObject, args3);
        yield return new WaitForSeconds(0.5f);
        cowHead.renderer.enabled = false;
    }

    void Update()
    {
        // Past ±6.2 in x the card is treated as off screen: SelectControl is told to drop its old
        // image and this card is destroyed.
        if ((transform.position.x > 6.2f) || (transform.position.x < -6.2f))
        {
            SelectControl.instance.DestroyOldImg();
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// A click on the picture routes by unlock state: start the level if unlocked, otherwise try to
    /// unlock it.
    /// </summary>
    public void ImgButtonClick()
    {
        if (UnLock)
        {
            StartButtonClick();
        }
        else
        {
            UnLockButtonClick();
        }
    }

    void shakeLock()
    {
        StartCoroutine(LockShake());
    }

    IEnumerator LockShake()
    {
        for (int i = 0; i < 5; i++)
        {
            iTween.RotateTo(LockSprite.gameObject, new Vector3(0, 0, 20), 0.1f);
            iTween.RotateTo(Need_S.gameObject, new Vector3(0, 0, 10), 0.1f);
            yield return new WaitForSeconds(0.05f);
            iTween.RotateTo(LockSprite.gameObject, new Vector3(0, 0, -20), 0.1f);
            iTween.RotateTo(Need_S.gameObject, new Vector3(0, 0, -10), 0.1f);
            yield return new WaitForSeconds(0.05f);
        }
        iTween.RotateTo(LockSprite.gameObject, new Vector3(0, 0, 0), 0.1f);
        iTween.RotateTo(Need_S.gameObject, new Vector3(0, 0, 0), 0.1f);
    }

    void StartButtonClick()
    {
        SoundManager.instance.PlayButtonSound();
        // The end card only plays the click sound.
        if (CurrentLevel >= DataManager.Instance.LevelCount - 1)
        {
            return;
        }
			
        int manualvalue; 
        // manualvalue defaults to 20 and each start costs 1. For example, 1 becomes 0 and the
        // level starts; at 0 the buyManualvalue dialog opens instead.
        manualvalue = PlayerPrefs.GetInt("manualvalue",20);
        if (manualvalue > 0)
        {
            manualvalue -= 1;
            PlayerPrefs.SetInt("manualvalue", manualvalue);
			
			StartCoroutine(SelectControl.instance.ConfirmSelect());
        }
        else
        {
			DialogManager.instance.ShowDialog(MoveType.buyManualvalue, transform.position + new Vector3(0, 0, -0.1f));
        }

    }

    /// <summary>
    /// Checks run in order. If the previous level is not unlocked, the lock shakes. Otherwise one
    /// or more keys opens useKey; with no keys, GiveKey is shown until its flag is set, and buyKey
    /// after that. Dialogs are placed 0.1 toward the camera in z.
    /// </summary>
    void UnLockButtonClick()
    {
        if (CurrentLevel >= DataManager.Instance.LevelCount - 1)
        {
            return;
        }
        if (!PlayerPrefsX.GetBool("Level" + (CurrentLevel - 1) + "Unlock"))
        {
            StartCoroutine(LockShake());
        }
        else
        {
            int keys = PlayerPrefs.GetInt("keys", 0);
            if (keys >= 1)
            {
                DialogManager.instance.ShowDialog(MoveType.useKey,transform.position + new Vector3(0, 0, -0.1f));
            }
            else
            {
                if (!PlayerPrefsX.GetBool("GiveKey",false))
                {
                    DialogManager.instance.ShowDialog(MoveType.GiveKey, transform.position + new Vector3(0, 0, -0.1f));
                }
                else
                {
                    DialogManager.instance.ShowDialog(MoveType.buyKey, transform.position + new Vector3(0, 0, -0.1f));
                }
            }
        }
    }
}
