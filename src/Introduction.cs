/*
 * Plays a level intro. It writes the day number (level index + 1) and three text lines from game
 * data, slides each line to x = 0 in turn with a sound, holds, then slides all three to x = -6.
 * Afterwards it instantiates LevelDemo from Resources and destroys itself. Escape skips straight
 * back to the select screen.
 */
using UnityEngine;
using System.Collections;

public class Introduction : MonoBehaviour
{
    public tk2dTextMesh days;
    public tk2dTextMesh Text1;
    public tk2dTextMesh Text2;
    public tk2dTextMesh Text3;
    public AudioClip TextEnter;
    int currentLevel;

    void Awake()
    {
        currentLevel = DataManager.Instance.GetCurrentLevel();
        days.text = "第 " + (currentLevel + 1) + " 天";
        Text1.text = GameDataInit.Instance.gameData[currentLevel].NameText1;
        Text2.text = GameDataInit.Instance.gameData[currentLevel].NameText2;
        Text3.text = GameDataInit.Instance.gameData[currentLevel].NameText3;
        StartCoroutine(TextMove());
    }


    /// <summary>
    /// The sequence times out as a 0.5 s delay, 0.3 s per line, a 0.8 s hold and 1 s for the exit,
    /// about 3.2 s in all.
    /// </summary>
    IEnumerator TextMove()
    {
        yield return new WaitForSeconds(0.5f);
        SoundManager.instance.PlayAudioClip(TextEnter);
        iTween.MoveTo(Text1.gameObject, new Vector3(0, Text1.transform.position.y, -0.01f), 0.3f);
        yield return new WaitForSeconds(0.3f);
        SoundManager.instance.PlayAudioClip(TextEnter);
        iTween.MoveTo(Text2.gameObject, new Vector3(0, Text2.transform.position.y, -0.01f), 0.3f);
        yield return new WaitForSeconds(0.3f);
        SoundManager.instance.PlayAudioClip(TextEnter);
        iTween.MoveTo(Text3.gameObject, new Vector3(0, Text3.transform.position.y, -0.01f), 0.3f);
        yield return new WaitForSeconds(0.8f);
        SoundManager.instance.PlayAudioClip(TextEnter);


        iTween.MoveTo(Text1.gameObject, new Vector3(-6, Text1.transform.position.y, -0.01f), 0.5f);
        iTween.MoveTo(Text2.gameObject, new Vector3(-6, Text2.transform.position.y, -0.01f), 0.5f);
        iTween.MoveTo(Text3.gameObject, new Vector3(-6, Text3.transform.position.y, -0.01f), 0.5f);
        yield return new WaitForSeconds(1f);

        Object.Instantiate(Resources.Load("LevelDemo") as GameObject);
        Destroy(gameObject);
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Destroying the object also stops the TextMove coroutine, so LevelDemo is not created
            // after a skip.
            SceneManager.instance.CreateSelect();
            Destroy(gameObject);
        }
    }
}
