using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Starts the game as Unity would: a fresh engine, the scripts' statics as at launch, the
/// scenes, prefabs and level table registered, and scene 0 (Loading) loaded.
/// </summary>
public static class GameSetup
{
    static List<KeyValuePair<FieldInfo, object>> s_Statics;

    /// <summary>Boots the game; prefs are kept in the file named, or in memory when none is.</summary>
    public static void Boot(string prefsFile = null, int randomSeed = 0)
    {
        EngineHost.Reset(prefsFile, randomSeed);
        ResetStatics();
        Android.UnityPlayer.Reset();
        Messenger.eventTable.Clear();
        Messenger.permanentMessages.Clear();
        EngineHost.RegisterData("GameDataInfo", typeof(GameDataInfo));
        Scenes.Register();
        Prefabs.Register();
        EngineHost.LoadScene("Loading");
    }

    /// <summary>
    /// Each launch of the game starts with its scripts' static fields as the program first had
    /// them; the first boot records them, later boots (tests) put them back.
    /// </summary>
    static void ResetStatics()
    {
        if (s_Statics == null)
        {
            s_Statics = new List<KeyValuePair<FieldInfo, object>>();
            foreach (System.Type type in typeof(DataManager).Assembly.GetTypes())
            {
                if (type.IsGenericTypeDefinition) continue;
                foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsLiteral && !f.IsInitOnly) s_Statics.Add(new KeyValuePair<FieldInfo, object>(f, f.GetValue(null)));
            }
            return;
        }
        foreach (var pair in s_Statics) pair.Key.SetValue(null, pair.Value);
    }
}
