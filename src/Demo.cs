/*
 * Test screen with three on-screen buttons that call the static EasySDK entry points for sharing,
 * feedback and a purchase code.
 */
using UnityEngine;

public class Demo : MonoBehaviour {

    void OnGUI(){
        if (GUI.Button(new Rect(200, 0, 150, 80),"Share")){
            EasySDK.CallShare("分享内容","标题");
        }
        if (GUI.Button(new Rect(200, 90, 150, 80),"Feedback")){
            EasySDK.CallFeedBack();
        }

        if (GUI.Button(new Rect(200, 180, 150, 80),"MMPay"))
        {
            EasySDK.CallPurchases("YOUR_DEMO_PAYCODE");
        }
    }

}
