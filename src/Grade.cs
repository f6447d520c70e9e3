/*
 * A singleton that plays a rating animation for a level result. Start caches the current level,
 * its Goal thresholds and its unit string. ShowGrade picks one of four ratings by comparing a
 * number to those thresholds and passes the rating to ScaleChange, which plays a sound, shows that
 * rating's renderer and tweens this object. Every animation completes into ZoomOut, which shrinks
 * the object to zero. Init then hides all renderers and restores unit scale, so the object is
 * ready to show the next rating.
 */
using UnityEngine;
using System.Collections;

public class Grade : MonoBehaviour
{
    static Grade instance;

    public Transform prefect;
    public Transform good;
    public Transform common;
    public Transform bad;
    public tk2dTextMesh gread;

    public AudioClip PerfectSound;
    public AudioClip GoodSound;
    public AudioClip CommonSound;
    public AudioClip badSound;

    int currentLevel;
    Goal currentGoal;

    string CurrentUnit;

    /// <summary>
    /// Finds an existing Grade in the scene on first use, or creates a GameObject carrying one, so
    /// the getter never returns null.
    /// </summary>
    public static Grade Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(Grade)) as Grade;
                if (instance == null)
                {
                    instance = new GameObject("Grade").AddComponent<Grade>();
                }
            }
            return instance;
        }
    }

    /// <summary>
    /// The first instance is kept; a later duplicate destroys its whole GameObject before doing
    /// anything else.
    /// </summary>
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
            return;
        }

    }

    /// <summary>
    /// The level, its goal and its unit are read once here, so ShowGrade formats every result
    /// against this level's data.
    /// </summary>
    void Start()
    {
        currentLevel = DataManager.Instance.GetCurrentLevel();
        currentGoal = DataManager.Instance.GetLevelGoal(currentLevel);
        CurrentUnit = GameDataInit.Instance.gameData[currentLevel].Unit;

    }

    public void SetGrade(string score)
    {
        // Commit makes the tk2d text mesh rebuild with the new string.
        gread.text = score;
        gread.Commit();
    }

    /// <summary>
    /// Level_S &lt; Level_A means lower numbers are better, so each tier is matched with &lt;=;
    /// otherwise higher is better and &gt;= is used. Level_A only decides the direction. Example: S
    /// 10, A 12, B 15, E 20 and Number 14.23 give "good" with the label "14.2" plus the unit.
    /// </summary>
    public void ShowGrade(float Number)
    {
        if (currentGoal.Level_S < currentGoal.Level_A)
        {
            if (Number <= currentGoal.Level_S)
            {
                ScaleChange("prefect", false, Number.ToString("0.0") + CurrentUnit);
            }
            else if (Number <= currentGoal.Level_B)
            {
                ScaleChange("good", false, Number.ToString("0.0") + CurrentUnit);
            }
            else if (Number <= currentGoal.Level_E)
            {
                ScaleChange("common", false, Number.ToString("0.0") + CurrentUnit);
            }
            else
            {
                ScaleChange("bad", false, Number.ToString("0.0") + CurrentUnit);
            }
        }
        else
        {
            if (Number >= currentGoal.Level_S)
            {
                ScaleChange("prefect", false, Number.ToString("0.0") + CurrentUnit);
            }
            else if (Number >= currentGoal.Level_B)
            {
                ScaleChange("good", false, Number.ToString("0.0") + CurrentUnit);
            }
            else if (Number >= currentGoal.Level_E)
            {
                ScaleChange("common", false, Number.ToString("0.0") + CurrentUnit);
            }
            else
            {
                ScaleChange("bad", false, Number.ToString("0.0") + CurrentUnit);
            }
        }


    }

    /// <summary>
    /// Only isGrade writes the score into gread; ShowGrade always passes false, so the score string
    /// is unused on that path. A textureName outside the four exact names, spelling "prefect"
    /// included, plays nothing.
    /// </summary>
    public void ScaleChange(string textureName, bool isGrade, string score)
    {
        if (isGrade)
        {
            gread.gameObject.renderer.enabled = false;
            SetGrade(score);

        }
        if (textureName == "prefect")
        {
            prefectAnimation();
        }
        else if (textureName == "good")
        {
            goodAnimation();
        }
        else if (textureName == "common")
        {
            commonAnimation();
        }
        else if (textureName == "bad")
        {
            badAnimation();
        }
    }

    void prefectAnimation()
    {
        SoundManager.instance.PlayAudioClip(PerfectSound);
        prefect.gameObject.renderer.enabled = true;
        Hashtable args = new Hashtable();
        args.Add("easeType", iTween.EaseType.easeInOutQuart);
        args.Add("time", 0.5f);
        args.Add("oncomplete", "ZoomOut");
        args.Add("oncompletetarget", this.gameObject);

        // Adding 1080 degrees to z spins the object three full turns before ZoomOut.
        args.Add("rotation", new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, transform.eulerAngles.z + 1080));

        iTween.RotateTo(this.gameObject, args);
    }

    void goodAnimation()
    {
        SoundManager.instance.PlayAudioClip(GoodSound);

        good.gameObject.renderer.enabled = true;
        Hashtable args = new Hashtable();
        args.Add("easeType", iTween.EaseType.linear);
        args.Add("time", 0.3f);
        args.Add("oncomplete", "ZoomOut");
        args.Add("oncompletetarget", this.gameObject);

        // Swells to 1.5 times the current scale, then hands off to ZoomOut.
        args.Add("scale", new Vector3(transform.localScale.x * 1.5f, transform.localScale.y * 1.5f, transform.localScale.z));

        iTween.ScaleTo(this.gameObject, args);
    }

    void commonAnimation()
    {
        SoundManager.instance.PlayAudioClip(CommonSound);
        // Jumps 6 units right first and then tweens back by the same offset, so the rating slides
        // in from the right to where it started.
        transform.position += new Vector3(6, 0, 0);
        common.gameObject.renderer.enabled = true;
        Hashtable args = new Hashtable();
        args.Add("easeType", iTween.EaseType.easeInOutBack);
        args.Add("time", 0.5f);
        args.Add("oncomplete", "ZoomOut");
        args.Add("oncompletetarget", this.gameObject);

        args.Add("position", transform.position - new Vector3(6, 0, 0));
        iTween.MoveTo(this.gameObject, args);
    }

    void badAnimation()
    {
        SoundManager.instance.PlayAudioClip(badSound);
        bad.gameObject.renderer.enabled = true;
        Hashtable args = new Hashtable();
        args.Add("easeType", iTween.EaseType.linear);
        args.Add("time", 0.3f);
        args.Add("oncomplete", "ZoomOut");
        args.Add("oncompletetarget", this.gameObject);

        // A smaller 1.2x swell than the good rating uses.
        args.Add("scale", new Vector3(transform.localScale.x * 1.2f, transform.localScale.y * 1.2f, transform.localScale.z));
        iTween.ScaleTo(this.gameObject, args);
    }

    /// <summary>
    /// All four rating animations end here: a 0.5 s shrink to zero scale, followed by Init.
    /// </summary>
    void ZoomOut()
    {
        Hashtable args = new Hashtable();
        args.Add("easeType", iTween.EaseType.easeInQuint);
        args.Add("time", 0.5f);
        args.Add("oncomplete", "Init");
        args.Add("oncompletetarget", this.gameObject);

        args.Add("scale", new Vector3(0, 0, 0));
        iTween.ScaleTo(this.gameObject, args);
    }

    void Init()
    {
        prefect.gameObject.renderer.enabled = false;
        good.gameObject.renderer.enabled = false;
        common.gameObject.renderer.enabled = false;
        bad.gameObject.renderer.enabled = false;
        gread.gameObject.renderer.enabled = false;
        // ZoomOut left the scale at zero, so it must be reset for the next animation to be
        // visible.
        this.gameObject.transform.localScale = new Vector3(1, 1, 1);
    }
}
