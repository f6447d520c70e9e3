using UnityEngine;
using static Build;

/// <summary>
/// The music controllers and the share/feedback/billing demo, which no script
/// here opens; the Player reaches them with `spawn NAME`.
/// </summary>
public static partial class Prefabs
{
    static partial void RegisterServices()
    {
        // No AudioSource on the prefabs: the controllers add their own and then apply the saved switch.
        Prefab("BackgroundMusicController", () =>
        {
            GameObject go = Obj("BackgroundMusicController");
            go.AddComponent<BackgroundMusicController>();
            Script<SoundCueStandIn>(go, pre: c => c.clip = Clip("menuMusic"));
            return go;
        });
        Prefab("EffectMusicController", () =>
        {
            GameObject go = Obj("EffectMusicController");
            go.AddComponent<EffectMusicController>();
            Script<SoundCueStandIn>(go, pre: c => c.clip = Clip("effect"));
            return go;
        });
        Prefab<Demo>("Demo");
    }
}

/// <summary>
/// Plays the part of the game content that would ask a music controller for a sound (no script
/// here does): a tap on the spawned controller plays its clip through it, and for the effect
/// controller the button click first.
/// </summary>
public class SoundCueStandIn : MonoBehaviour
{
    public AudioClip clip;

    void OnMouseUpAsButton()
    {
        if (GetComponent<BackgroundMusicController>() != null)
        {
            BackgroundMusicController.Instance.Play(clip);
            return;
        }
        EffectMusicController.Instance.PlayButtonAudio();
        EffectMusicController.Instance.Play(clip);
    }
}
