/*
 * Per-cake input that grows the current cake while the mouse button is held and commits it on
 * release. It reads its starting scale from StackCake.randomNum at the current num and writes its
 * percentage into StackCake.scale. It then compares that percentage with the cake below; a larger
 * cake stops the run and commits after 0.5 s, which StackCake treats as a failure.
 */
using UnityEngine;
using System.Collections;

public class stackClick : MonoBehaviour
{

    bool isclick;
    int scale;
    float i;



    public AudioClip energySound;

    void OnDisable()
    {
        SoundManager.instance.StopGameSound();
    }
    void Start()
    {
        isclick = false;
        i = StackCake.Instance.randomNum[StackCake.num];
    }

    void Update()
    {
        if(StackCake.Instance.isRun)
        {

            Operate();
        }
    }


    void Operate()
    {
        // Each held frame starts a Wait that adds 0.01 to i after 0.2 s. The shown size therefore
        // lags the press by 0.2 s and then grows about 0.01 per frame.
        scale = Mathf.FloorToInt(i * 100);
        if (Input.GetMouseButton(0) && !isclick)
        {
            gameObject.GetComponent<tk2dSprite>().scale = new Vector3(i, i, 1);
            transform.FindChild("scale").gameObject.GetComponent<tk2dTextMesh>().text = scale.ToString() + "%";
            transform.FindChild("scale").gameObject.GetComponent<tk2dTextMesh>().scale = new Vector3(i, i, 1);
            StackCake.Instance.scale[StackCake.num] = scale;
            StartCoroutine("Wait");
        }

        if (Input.GetMouseButtonDown(0) && !isclick)
        {
            SoundManager.instance.PlayGameSound(energySound);
        }


        if (Input.GetMouseButtonUp(0))
        {
            isclick = true;
            SoundManager.instance.StopGameSound();
        }

        if (isclick)
        {
            Commit();
        }

        // A cake wider than the one below fails here, for example 50% over 45%. Equal sizes pass.
        if(StackCake.Instance.scale[StackCake.num-1]<StackCake.Instance.scale[StackCake.num])
        {
            StartCoroutine(stackError());
            StackCake.Instance.isRun = false;
        }





    }

    IEnumerator stackError()
    {
        yield return new WaitForSeconds(0.5f);
        Commit();
    }
    IEnumerator Wait()
    {
        yield return new WaitForSeconds(0.2f);
        i += 0.01f;
    }

    void Commit()
    {
        // Slots 1 to 4 advance num. Slot 5 is the last: num stays at 5, and GetScole runs only if
        // the run has not failed.
        if (StackCake.num <=4)
        {
            StackCake.Instance.Move(StackCake.num);
            StackCake.Instance.CancleSprict(StackCake.num);
            StackCake.num++;
        }
        else
        {
            
            if(StackCake.Instance.isRun)
            {
                StackCake.Instance.GetScole();
            }
            StackCake.Instance.Move(5);
            StackCake.Instance.CancleSprict(5);
        }
    }
}
