/*
 * Click handler for the Fingers object and the gap1 to gap5 objects of the GoldenFingers game.
 * Clicking Fingers while GoldenFingers is idle stores the click's world position in the static
 * pos, starts the run and shows the pencil. Clicks on a gap, also accepted only while not running,
 * are counted once per gap. Each is passed to Gapchange1 or Gapchange2 depending on
 * GoldenFingers.statue.
 */
using UnityEngine;

public class fingerClick : MonoBehaviour {

    /// <summary>
    /// Static, so the last Fingers click is shared by every fingerClick and can be read without a
    /// reference to one.
    /// </summary>
    public static Vector3 pos;
    public static Vector3 mousePos;

    void OnMouseDown()
    {
        // Every branch below runs only while isRun is false. Once Fingers starts a run, all clicks
        // here are ignored until isRun is cleared elsewhere.
        if(!GoldenFingers.Instance.isRun)
        {
            if (gameObject.name == "Fingers")
            {

                mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                // Offset 1.5 right and 1.6 up from the click, at a fixed z of -0.3. A click at
                // world (0, 0) gives (1.5, 1.6, -0.3).
                pos = new Vector3(1.5f + mousePos.x, 1.6f + mousePos.y, -0.3f);
                GoldenFingers.Instance.isRun = true;
                GoldenFingers.Instance.isTimeController = false;
                GoldenFingers.Instance.pencilAppear();

            }
            else
            {
                // Set for any object other than Fingers, even a gap whose flag is already cleared.
                GoldenFingers.Instance.isTimeController = true;
                // gapN maps to isCanClick[N - 1] and argument N, and clearing the flag makes a
                // second click on the same gap do nothing. With a statue other than 0 or 1, the
                // click is still counted but no Gapchange runs.
                if (gameObject.name == "gap1" && GoldenFingers.Instance.isCanClick[0])
                {
                    GoldenFingers.count++;
                    GoldenFingers.Instance.isCanClick[0] = false;
                    if (GoldenFingers.statue == 0)
                    {
                        GoldenFingers.Instance.Gapchange1(1);
                    }
                    else if (GoldenFingers.statue == 1)
                    {
                        GoldenFingers.Instance.Gapchange2(1);
                    }
                }

                if (gameObject.name == "gap2" && GoldenFingers.Instance.isCanClick[1])
                {
                    GoldenFingers.count++;
                    GoldenFingers.Instance.isCanClick[1] = false;
                    if (GoldenFingers.statue == 0)
                    {
                        GoldenFingers.Instance.Gapchange1(2);
                    }
                    else if (GoldenFingers.statue == 1)
                    {
                        GoldenFingers.Instance.Gapchange2(2);
                    }
                }

                if (gameObject.name == "gap3" && GoldenFingers.Instance.isCanClick[2])
                {
                    GoldenFingers.count++;
                    GoldenFingers.Instance.isCanClick[2] = false;
                    if (GoldenFingers.statue == 0)
                    {
                        GoldenFingers.Instance.Gapchange1(3);
                    }
                    else if (GoldenFingers.statue == 1)
                    {
                        GoldenFingers.Instance.Gapchange2(3);
                    }
                }

                if (gameObject.name == "gap4" && GoldenFingers.Instance.isCanClick[3])
                {
                    GoldenFingers.count++;
                    GoldenFingers.Instance.isCanClick[3] = false;
                    if (GoldenFingers.statue == 0)
                    {
                        GoldenFingers.Instance.Gapchange1(4);
                    }
                    else if (GoldenFingers.statue == 1)
                    {
                        GoldenFingers.Instance.Gapchange2(4);
                    }
                }

                if (gameObject.name == "gap5" && GoldenFingers.Instance.isCanClick[4])
                {
                    GoldenFingers.count++;
                    GoldenFingers.Instance.isCanClick[4] = false;
                    if (GoldenFingers.statue == 0)
                    {
                        GoldenFingers.Instance.Gapchange1(5);
                    }
                    else if (GoldenFingers.statue == 1)
                    {
                        GoldenFingers.Instance.Gapchange2(5);
                    }
                }
            }
        }

    }
}
