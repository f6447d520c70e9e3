/*
 * Persists across scene loads and clears Messenger's registrations after every scene load.
 */
using UnityEngine;


public sealed class MessengerHelper : MonoBehaviour
{
    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    public void OnLevelWasLoaded(int unused)
    {
        Messenger.Cleanup();
    }
}
