using UnityEngine;

// class for detecting the taps from the players
public class UserInput : MonoBehaviour
{
    /// <summary>
    /// Switched by the GameStart, GamePause, GameContinue, PlayerDead and PlayerRebirth messages
    /// below.
    /// </summary>
    public	bool	AcceptUserInput = false;

    public	static	UserInput Instance;

    public bool TouchingDown = false;

    // need to create the delegate 
    public delegate void touchEvent();

    public event touchEvent touchDown;
    public event touchEvent touchUp;

    // use this for initialization
	void Awake () {
        // The last instance to wake becomes the shared one.
        Instance = this;
	}

    // Update is called once per frame
    void Update()
    {
        // The mouse path sets TouchingDown even while input is off; only the events are held back.
        // A touch also reaches it as a simulated mouse, so it runs only when no finger is down and
        // the touch loop below takes taps on a touch screen.
        if (Input.GetMouseButtonDown(0) && Input.touchCount == 0)
        {
            if (this.touchDown != null && AcceptUserInput)
            {
                this.touchDown();
            }
            TouchingDown = true;
        }
        if (Input.GetMouseButtonUp(0) && Input.touchCount == 0)
        {
            if (this.touchUp != null && AcceptUserInput )
            {
                this.touchUp();
            }
            TouchingDown = false;
        }

        // Every touch in the frame is checked, so several fingers can raise several events.
        foreach (Touch touch in Input.touches)
        {
            if (touch.phase == TouchPhase.Began && touch.phase != TouchPhase.Canceled && AcceptUserInput)
            {
                if (this.touchDown != null)
                {
                    this.touchDown();
                }
                TouchingDown = true;
            }
            else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled && AcceptUserInput)
            {
                if (this.touchUp != null)
                {
                    this.touchUp();
                }
                TouchingDown = false;
            }
        } 

        //按下对话框的处理
        if (AcceptUserInput == false && this.touchUp != null) {
            this.touchUp();
        }
    }

    void GameStart()
    {
        AcceptUserInput = true;
    }
    void GamePause()
    {
        AcceptUserInput = false;
    }
    void GameContinue()
    {
        AcceptUserInput = true;
    }
    void PlayerDead()
    {
        AcceptUserInput = false;
    }
    void PlayerRebirth()
    {
        AcceptUserInput = true;
    }
}
