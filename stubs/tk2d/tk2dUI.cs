// Replacement of 2D Toolkit written for this project (only the members the scripts call): the UI
// item, whose presses the host simulates, and the UI audio manager.
using System;
using System.Collections.Generic;
using UnityEngine;

public class tk2dUIItem : MonoBehaviour
{
    public event Action OnDown;
    public event Action OnUp;
    public event Action OnClick;
    public event Action<tk2dUIItem> OnDownUIItem;
    public event Action<tk2dUIItem> OnUpUIItem;
    public event Action<tk2dUIItem> OnClickUIItem;

    bool m_Pressed;

    /// <summary>True between SimulatePress and SimulateRelease.</summary>
    public bool IsPressed { get { return m_Pressed; } }

    /// <summary>Whether a touch can reach the item: enabled, active, and its collider (if any) on.</summary>
    public bool CanPress
    {
        get
        {
            Collider c = collider;
            return enabled && gameObject.activeInHierarchy && (c == null || c.enabled);
        }
    }

    /// <summary>Presses and releases the item: down, then up and click events (unless the press disabled it). False if it can't be pressed.</summary>
    public bool SimulateClick()
    {
        if (!SimulatePress()) return false;
        SimulateRelease();
        return true;
    }

    /// <summary>Puts a finger on the item: the down events. False if it can't be pressed.</summary>
    public bool SimulatePress()
    {
        if (!CanPress) return false;
        m_Pressed = true;
        OnDown?.Invoke();
        OnDownUIItem?.Invoke(this);
        return true;
    }

    /// <summary>Lifts the finger: the up and click events. False if it can't be pressed.</summary>
    public bool SimulateRelease()
    {
        if (!CanPress) return false;
        m_Pressed = false;
        OnUp?.Invoke();
        OnUpUIItem?.Invoke(this);
        OnClick?.Invoke();
        OnClickUIItem?.Invoke(this);
        return true;
    }
}

public class tk2dUIAudioManager : MonoBehaviour
{
    readonly List<AudioClip> m_Played = new List<AudioClip>();
    AudioSource m_Source;

    /// <summary>The scene's audio manager, made on first use if there is none.</summary>
    public static tk2dUIAudioManager Instance
    {
        get
        {
            var found = (tk2dUIAudioManager)FindObjectOfType(typeof(tk2dUIAudioManager));
            return found != null ? found : new GameObject("tk2dUIAudioManager").AddComponent<tk2dUIAudioManager>();
        }
    }

    /// <summary>Every clip played, in order.</summary>
    public IList<AudioClip> played { get { return m_Played.AsReadOnly(); } }
    public AudioClip lastClip { get { return m_Played.Count > 0 ? m_Played[m_Played.Count - 1] : null; } }

    public void Play(AudioClip clip)
    {
        if (clip == null) return;
        if (m_Source == null) m_Source = GetComponent<AudioSource>() ?? gameObject.AddComponent<AudioSource>();
        m_Played.Add(clip);
        m_Source.PlayOneShot(clip);
    }
}
