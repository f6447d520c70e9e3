/*
 * Runs a timed number-balloon game. GameStart starts idle tweens and calls startInit, which
 * together with wait rerolls the three balloon digits 31 times before init sets the real question
 * and TimeController starts the clock. Update then advances ClipTime and time while
 * isTimeController is set. A press goes through ClickBtnMethod, which compares the pressed
 * balloon's text with ques. A match breaks the balloon, reports ClipTime to Grade and queues the
 * next question or, after ten, the finish. A miss sets isRun and ends the game through GassError.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PokeBalloon : MonoBehaviour
{
		public Transform left_balloon;
		public Transform middle_balloon;
		public Transform right_balloon;
		public Transform shadow1, shadow2, shadow3, formula;
		public tk2dTextMesh para;	//	公式
		public tk2dTextMesh[] BalloonText;//气球上的数字

		/// <summary>
		/// Once a wrong press sets it, nothing here clears it, so every later ClickBtnMethod call
		/// does nothing.
		/// </summary>
		public bool isRun = false;  //用来判断答错题后直接结束游戏
        
        /// <summary>
        /// Set only by TimeController, and cleared by the first press that ClickBtnMethod accepts.
        /// </summary>
        public bool isTimeController = false;//计时器控制
        public tk2dTextMesh timeTextMesh;
        private Vector3 timePos;
        private int total = 0, ques = 0; // total为标准答案，ques为提问
        /// <summary>
        /// Summed answering time across all questions, which GameFinish scores. Unlike ClipTime, it
        /// is never cleared here.
        /// </summary>
        private float time = 0;

        /// <summary>
        /// Seconds spent on the current question, sent to Grade and reset after each correct press.
        /// </summary>
        private float ClipTime;
        private int playCount = 0, count = 0; // playCount为打破气球方法计数器;count控制start()中方法的执行
        /// <summary>
        /// A permutation of the indices 0, 1 and 2 into BalloonText. init writes the two addends
        /// through its first two slots and ques through the third.
        /// </summary>
        private int[] answerArray = { 0, 1, 2 };//保存三个气球的序号，以便计算出正确答案的位置

        public tk2dSpriteAnimator chuiZi;
        private Vector3 chuiZiPos;

        public tk2dUIItem LeftButton, MidButton, RightButton;

        public AudioClip hitSound, suiSound;

        private static PokeBalloon instance;
        
        /// <summary>
        /// Returns the cached instance, else the first PokeBalloon in the scene, else a component
        /// on a new GameObject whose public fields start unassigned.
        /// </summary>
        public static PokeBalloon Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType(typeof(PokeBalloon)) as PokeBalloon;

                    if (instance == null)
                    {
                        instance = new GameObject("PokeBalloon").AddComponent<PokeBalloon>();
                    }
                }
                return instance;
            }
        }
        /// <summary>
        /// Keeps the first instance to wake and destroys the whole GameObject of any later
        /// duplicate, so Instance points at a single object.
        /// </summary>
        private void Awake()
        {
            if (instance == null)
                instance = this;
            else if (instance != this)
            {
                Destroy(gameObject);
                return;
            }
        }
        /// <summary>
        /// Handlers are added here and removed in OnDisable in matching pairs, so re-enabling never
        /// attaches ButtonClick twice.
        /// </summary>
        private void OnEnable()
        {
            GameEventManager.GameStart += GameStart;
            GameEventManager.GameFinish += GameFinish;
            LeftButton.OnDownUIItem += ButtonClick;
            MidButton.OnDownUIItem += ButtonClick;
            RightButton.OnDownUIItem += ButtonClick;
        }
        private void OnDisable()
        {
            GameEventManager.GameStart -= GameStart;
            GameEventManager.GameFinish -= GameFinish;
            LeftButton.OnDownUIItem -= ButtonClick;
            MidButton.OnDownUIItem -= ButtonClick;
            RightButton.OnDownUIItem -= ButtonClick;
        }
        void Start()
        {
            // Records the timer's resting spot and then raises the timer 1.5 units; GameStart
            // tweens it back to timePos over 0.3 s. chuiZiPos is the home point that each strike
            // returns to.
            timePos = timeTextMesh.transform.position;
            chuiZiPos = chuiZi.transform.position;
            timeTextMesh.transform.position += new Vector3(0f, 1.5f, 0f);
            timeTextMesh.enabled = false;

        }

        void Update()
        {
            // On each frame of an open question, the timer's renderer is shown, both clocks
            // advance by the frame time and the text is rebuilt. "#0.00" turns 1.5 into 1.50 and
            // 0.25 into 0.25.
            if (isTimeController)
            {
                timeTextMesh.GetComponent<MeshRenderer>().enabled = true;
                CountTime();
                timeTextMesh.text = ClipTime.ToString("#0.00");
                timeTextMesh.Commit();
            }
        }

        // 游戏开始方法
        public void GameStart()
        {   
            // The formula bobs toward y = -0.5 and each shadow scales toward 0.8, over 1 s back
            // and forth with pingPong loops, before startInit begins the digit shuffle.
            iTween.MoveTo(timeTextMesh.gameObject, timePos, 0.3f);
			iTween.MoveTo(formula.gameObject,iTween.Hash("position",new Vector3(formula.gameObject.transform.position.x,-0.5f,formula.gameObject.transform.position.z),"time",1f,
			                                             "easetype",iTween.EaseType.linear,"looptype",iTween.LoopType.pingPong,"oncompletetarget",this.gameObject));
			iTween.ScaleTo (shadow1.gameObject, iTween.Hash ("scale", new Vector3 (0.8f, 0.8f, 0), "time", 1f,
			                                                 "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.pingPong, "oncompletetarget", this.gameObject));
			iTween.ScaleTo (shadow2.gameObject, iTween.Hash ("scale", new Vector3 (0.8f, 0.8f, 0), "time", 1f,
			                                                 "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.pingPong, "oncompletetarget", this.gameObject));
			iTween.ScaleTo (shadow3.gameObject, iTween.Hash ("scale", new Vector3 (0.8f, 0.8f, 0), "time", 1f,
			                                                 "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.pingPong, "oncompletetarget", this.gameObject));
			startInit ();
        }
        // 开始界面初始化
        public void startInit()
        {
            // Puts a random digit from 0 to 9 on each balloon (the int Range excludes 10), resets
            // every balloon to sprite 2 with its number shown, and starts wait. Because
            // FormulaSeconeMoveUp also calls this method, the reset restores a broken balloon.
            int bo1 = Random.Range(0, 10);
            BalloonText[answerArray[0]].text = bo1.ToString();
            int bo2 = Random.Range(0, 10);
            BalloonText[answerArray[1]].text = bo2.ToString();
            int bo3 = Random.Range(0, 10);
            BalloonText[answerArray[2]].text = bo3.ToString();

            right_balloon.GetComponent<tk2dSprite>().SetSprite(2);
            right_balloon.transform.Find("num").gameObject.GetComponent<MeshRenderer>().enabled = true;
            left_balloon.GetComponent<tk2dSprite>().SetSprite(2);
            left_balloon.transform.Find("num").gameObject.GetComponent<MeshRenderer>().enabled = true;
            middle_balloon.GetComponent<tk2dSprite>().SetSprite(2);
            middle_balloon.transform.Find("num").gameObject.GetComponent<MeshRenderer>().enabled = true;

            StartCoroutine(wait());
        }
        //游戏界面初始化
        public void init()
        {
            // Example: with answerArray {2, 0, 1}, bo1 = 3 goes on BalloonText[2] and bo2 = 5 on
            // BalloonText[0], so para shows 8. If ques rolls 7, it goes on BalloonText[1] and the
            // middle button is correct.
            RandomArray();
            int bo1 = Random.Range(0, 10);
            BalloonText[answerArray[0]].text = bo1.ToString();
            int bo2 = Random.Range(0, 10);
            BalloonText[answerArray[1]].text = bo2.ToString();
            total = bo1 + bo2;
            para.text = total.ToString();
            ques = Random.Range(0, 10);
            // Rerolls until ques differs from both addends, so exactly one balloon shows ques; bo1
            // and bo2 may still be equal.
            while (ques == bo1 || ques == bo2)
            {
                ques = Random.Range(0, 10);
            }
            BalloonText[answerArray[2]].text = ques.ToString();
        }
        //随机显示气球
        public void RandomArray()
        {
            // Each slot swaps with a randomly chosen slot, and a swap with itself is skipped. The
            // array therefore stays an ordering of 0, 1 and 2 while the question balloon moves
            // between rounds.
            int temp = 0;
            for (int i = 0; i < answerArray.Length; i++)
            {
                int num = Random.Range(0, answerArray.Length);
                if (i != num)
                {
                    temp = answerArray[i];
                    answerArray[i] = answerArray[num];
                    answerArray[num] = temp;
                }
            }
        }

        //点击气球Button事件
        private void ButtonClick(tk2dUIItem Button)
        {

            // The click sound plays even for presses that are then ignored. The check runs as a
            // coroutine because a correct press waits on the strike animation.
            SoundManager.instance.PlayButtonSound();
            StartCoroutine(ClickBtnMethod(Button));
        }

        // 点击气球button响应的动画协程
        public IEnumerator ClickBtnMethod(tk2dUIItem button)
        {
            // Only a click on an open question counts: the first one closes it, and clicks while
            // the digits flicker between questions are ignored.
            if (!isTimeController) yield break;
            // Stopping the clock first fixes ClipTime at the moment of the press, so the value
            // sent to Grade excludes the strike animation.
            isTimeController = false;
            timeTextMesh.enabled = false;
            if (!isRun)
            {
                // The code pairs BalloonText[0], [1] and [2] with the left, middle and right
                // buttons. A press is correct only when that balloon's text equals ques.
                if (button == LeftButton && BalloonText[0].text == ques.ToString()) // 点击气球后打开锤子
                {
                    left_balloon.transform.Find("num").gameObject.GetComponent<MeshRenderer>().enabled = false;
                    // The chuiZi moves in 0.2 s to 0.3 units right of the balloon, keeping its
                    // home y and z; the animation and the two sounds follow in 0.2 s steps.
                    iTween.MoveTo(chuiZi.gameObject, new Vector3(left_balloon.transform.position.x + 0.3f, chuiZiPos.y, chuiZiPos.z), 0.2f);
                    yield return new WaitForSeconds(0.2f);
                    chuiZi.Play("chuizi");

                    SoundManager.instance.PlayAudioClip(hitSound);  // 敲中气球后播放敲的声音
                    yield return new WaitForSeconds(0.2f);
                    SoundManager.instance.PlayAudioClip(suiSound);  // 播放碎的声音
                    left_balloon.GetComponent<tk2dSprite>().SetSprite(3);  // 气球被砸碎的效果
                    // playCount counts correct presses over the whole game. The tenth goes to
                    // WaitTime, and any earlier one refills the balloons through
                    // FormulaSeconeMoveUp after 1 s.
                    playCount += 1;
                    if (playCount >= 10) // 气球打满10个跳出游戏结算界面
                    {
                        StartCoroutine("WaitTime");
                    }
                    else StartCoroutine("FormulaSeconeMoveUp");

                    // ClipTime is in seconds, so 1.25 s is sent to Grade as 1250. Clearing it
                    // gives the next question a fresh clock, while time keeps the total.
                    Grade.Instance.ShowGrade(ClipTime * 1000);
                    ClipTime = 0;
                    yield return new WaitForSeconds(0.4f);
                    // Leaving at 0.4 s with a 0.5 s move, the chuiZi is home before
                    // FormulaSeconeMoveUp's 1 s wait ends.
                    iTween.MoveTo(chuiZi.gameObject, chuiZiPos, 0.5f);
                }
                else if (button == MidButton && BalloonText[1].text == ques.ToString())
                {
                    // This runs the same sequence as the left branch, aimed at the middle balloon
                    // and BalloonText[1].
                    middle_balloon.transform.Find("num").gameObject.GetComponent<MeshRenderer>().enabled = false;
                    iTween.MoveTo(chuiZi.gameObject, new Vector3(middle_balloon.transform.position.x + 0.3f, chuiZiPos.y, chuiZiPos.z), 0.2f);
                    yield return new WaitForSeconds(0.2f);
                    chuiZi.Play("chuizi");

                    SoundManager.instance.PlayAudioClip(hitSound);  // 敲中气球后播放敲的声音
                    yield return new WaitForSeconds(0.2f);
                    SoundManager.instance.PlayAudioClip(suiSound);
                    middle_balloon.GetComponent<tk2dSprite>().SetSprite(3);
                    playCount += 1;
                    if (playCount >= 10)
                    {
                        StartCoroutine("WaitTime");
                    }
                    else StartCoroutine("FormulaSeconeMoveUp");

                    Grade.Instance.ShowGrade(ClipTime * 1000);
                    ClipTime = 0;
                    yield return new WaitForSeconds(0.4f);
                    iTween.MoveTo(chuiZi.gameObject, chuiZiPos, 0.5f);
                }
                else if (button == RightButton && BalloonText[2].text == ques.ToString())
                {
                    right_balloon.transform.Find("num").gameObject.GetComponent<MeshRenderer>().enabled = false;
                    iTween.MoveTo(chuiZi.gameObject, new Vector3(right_balloon.transform.position.x + 0.3f, chuiZiPos.y, chuiZiPos.z), 0.2f);
                    yield return new WaitForSeconds(0.2f);
                    chuiZi.Play("chuizi");

                    SoundManager.instance.PlayAudioClip(hitSound);  // 敲中气球后播放敲的声音
                    yield return new WaitForSeconds(0.2f);
                    SoundManager.instance.PlayAudioClip(suiSound);
                    right_balloon.GetComponent<tk2dSprite>().SetSprite(3);
                    playCount += 1;
                    if (playCount >= 10)
                    {
                        StartCoroutine("WaitTime");
                    }
                    else StartCoroutine("FormulaSeconeMoveUp");
                    
                    Grade.Instance.ShowGrade(ClipTime * 1000);
                    ClipTime = 0;
                    yield return new WaitForSeconds(0.4f);
                    iTween.MoveTo(chuiZi.gameObject, chuiZiPos, 0.5f);
                }
                else   //答错在气泡闪烁处理
                {
                    // Any press on a balloon not showing ques lands here. isRun blocks later
                    // presses, and GassError takes over the ending.
                    isRun = true;
                    StartCoroutine("GassError");
                }
            }
        }
        IEnumerator FormulaSeconeMoveUp()
        {

            // The wait keeps the broken balloon visible before the flicker chain and the next
            // question start.
            yield return new WaitForSeconds(1f);
            startInit();
        }
        private void CountTime()
        {
            // Called only from Update while a question is open, so both clocks count answering
            // time and not the flicker or the animations.
            time += Time.deltaTime;
            ClipTime += Time.deltaTime;
        }

        IEnumerator GassError()
        {
            // Disables the three button components, then finds the balloon showing ques, falling
            // back to index 0 if no balloon matches.
            LeftButton.enabled=false;
            MidButton.enabled=false;
            RightButton.enabled=false;
            int errorBalloon = 0;
            for (int i = 0; i < 3; i++)
            {
                if (BalloonText[i].text == ques.ToString())
                {
                    errorBalloon = i;
                    break;
                }
            }
            // Three blinks of 0.4 s each, 1.2 s in all, mark the correct balloon before game over
            // is raised and the fail text is set.
            for (int i = 0; i < 3; i++)
            {
                BalloonText[errorBalloon].renderer.enabled = false;
                yield return new WaitForSeconds(0.2f);
                BalloonText[errorBalloon].renderer.enabled = true;
                yield return new WaitForSeconds(0.2f);
            }
            GameEventManager.TriggerGameOver();
            DataManager.Instance.FailIntroduce = "选错了！";
        }
        private void TimeController()
        {
            // Opens the question: from here Update counts time and ClickBtnMethod accepts the next
            // press.
            isTimeController = true;
        }
        IEnumerator WaitTime()
        {
            // The 0.9 s hold lets the tenth strike finish before the finish event fires.
            yield return new WaitForSeconds(0.9f);
            GameEventManager.TriggerGameFinish();
        }


        IEnumerator wait()
        {
            // Each pass waits at least a frame. With count starting at 0, startInit runs again for
            // counts 0 through 30, which is 31 rerolls. At 31 the count resets, init sets the real
            // question and the clock starts.
            yield return new WaitForSeconds(0.01f);
            if (count <= 30)//count此变量为避免startInit第一次调用时，计时器就走动
            {
                startInit();
                count++;
            }
            else
            {
                count = 0;
                init();
                TimeController();
            }
        }
        public void GameFinish()
        {
            // Scores the summed answering time times 100, so 12.34 s is saved as 1234.
            DataManager.Instance.SaveScore(time * 100);
        }
}
