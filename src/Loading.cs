/*
 * Loading screen that starts the asynchronous load of the Game scene. Every frame it maps the load
 * progress to a percentage label, a growing bar and a moving marker, while a separate coroutine
 * animates an ellipsis.
 */
using UnityEngine;
using System.Collections;

public class Loading : MonoBehaviour {

    public tk2dTiledSprite LoadingBar;
    public tk2dTiledSprite Omit;
    public GameObject LoadingBarBG;
    //加载场景完成后才能跳转场景
    private AsyncOperation async;
    //加载游戏的进度完成的百分比
    private int progress = 0;
    //加载完成的数据百分比

    public tk2dTextMesh progressPercent;
    public tk2dTextMesh Tips;
    public tk2dSprite ProgressPoint;

    private Vector3 ProgressPointPos;

    private Vector3 offset2;

    private Vector2 Dimensions = new Vector2(0,20);
    private Vector2 Offset = new Vector2(3,0);
    // Use this for initialization
    void Start()
    {
        // loadScene runs synchronously up to its first yield, so async is assigned before the
        // first Update reads it.
        StartCoroutine(loadScene());
        StartCoroutine(ShowOmit());

        offset2 = new Vector3(LoadingBarBG.renderer.bounds.size.x, 0, 0);
        ProgressPointPos = ProgressPoint.transform.position;
    }

    //显示省略号动画
    IEnumerator ShowOmit()
    {
        Vector2 offset = new Vector2(9.67f, 0);
        Vector2 Init = new Vector2(0, 8);

        while (true)
        {
            for (int i = 0; i < 7; i++)
            {
                // The width steps from 0 up to 6 * 9.67 = 58.02, once every 0.2 s, then restarts,
                // giving a 1.4 s cycle.
                Omit.dimensions = Init  + i * offset;
                yield return new WaitForSeconds(0.2f);
            }
        }
    }

    //异步加载场景
    IEnumerator loadScene()
    {
        async = Application.LoadLevelAsync("Game");
        yield return async;
        //加载完毕

    }

    // Update is called once per frame
    void Update()
    {

        // Progress is scaled by 112; for example, 0.5 gives 56. The bar then becomes 168 wide, and
        // the marker sits 0.06 of the background width right of its start.
        progress = (int)(async.progress * 112);
        
        progressPercent.text = progress + "%";

       
        LoadingBar.dimensions = Dimensions + progress*Offset;
        ProgressPoint.transform.position = ProgressPointPos + (progress-50)/100f*offset2;



    }
}
