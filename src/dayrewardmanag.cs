using UnityEngine;

/// <summary>
/// Each instance is one day slot, numbered by daynub. Start compares the stored dayreward counter
/// with daynub: earlier days show yingyin and yilingqu, and later days show yingyin only.
/// </summary>
public class dayrewardmanag : MonoBehaviour {
    public GameObject yingyin;
    public GameObject yilingqu;
    public GameObject mingtianlailing;
    public int daynub;
    int rewardday;
    void OnEnable()
    {
        dayreward.sendcommitte += commiteaction;
    }
    void OnDisable()
    {
        dayreward.sendcommitte -= commiteaction;
    }
	// Use this for initialization
	void Start () {
        rewardday = PlayerPrefs.GetInt("dayreward",0);
        if (rewardday > daynub)
        {
            yilingqu.SetActive(true);
            yingyin.SetActive(true);
        }
        if (rewardday < daynub)
        {
            yingyin.SetActive(true);
        }
	}
    void commiteaction()
    {
        // Days 1 to 3 add 1, 3 or 5 to spinamount, and days 4 and 5 add 1 or 3 keys. rewardday is
        // read only in Start, so it holds the counter from when the slot was created.
        if (rewardday == daynub)
        {
            yingyin.SetActive(true);
            yilingqu.SetActive(true);
            switch (daynub)
            {
                case 1: PlayerPrefs.SetInt("spinamount", PlayerPrefs.GetInt("spinamount", 0) + 1);
                    break;
                case 2: PlayerPrefs.SetInt("spinamount", PlayerPrefs.GetInt("spinamount", 0) + 3);
                    break;
                case 3: PlayerPrefs.SetInt("spinamount", PlayerPrefs.GetInt("spinamount", 0) + 5);
                    break;
                case 4: PlayerPrefs.SetInt("keys", PlayerPrefs.GetInt("keys") + 1);
                    break;
                case 5: PlayerPrefs.SetInt("keys", PlayerPrefs.GetInt("keys") + 3);
                    break;
            }
        }
        // The slot for the following day shows mingtianlailing.
        if (rewardday == daynub - 1)
        {
            mingtianlailing.SetActive(true);
        }
        
    }
}
