using System;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Helpers that build scene objects and prefabs in code, with blank art: what the Unity editor's
/// scenes and prefabs would hold.
/// </summary>
public static class Build
{
    /// <summary>A new object at a local position under the parent.</summary>
    public static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.parent = parent.transform;
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    /// <summary>A new object with a blank sprite (and so a renderer).</summary>
    public static GameObject Sprite(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
    {
        GameObject go = Obj(name, parent, x, y, z);
        go.AddComponent<tk2dSprite>();
        return go;
    }

    /// <summary>A new object with a text mesh showing the text.</summary>
    public static tk2dTextMesh Text(string name, GameObject parent, string text = "", float x = 0, float y = 0, float z = 0)
    {
        tk2dTextMesh mesh = Obj(name, parent, x, y, z).AddComponent<tk2dTextMesh>();
        mesh.text = text;
        return mesh;
    }

    /// <summary>A new button: a UI item on a blank sprite.</summary>
    public static tk2dUIItem Button(string name, GameObject parent, float x = 0, float y = 0, float z = 0)
    {
        GameObject go = Sprite(name, parent, x, y, z);
        return go.AddComponent<tk2dUIItem>();
    }

    public static GameObject Inactive(GameObject go)
    {
        go.SetActive(false);
        return go;
    }

    /// <summary>
    /// Adds a script; `pre` sets the inspector values it builds itself, then every empty
    /// reference field gets a blank child named after it, then `post` adjusts the rest.
    /// </summary>
    public static T Script<T>(GameObject go, Action<T> post = null, Action<T> pre = null) where T : MonoBehaviour
    {
        T script = go.AddComponent<T>();
        pre?.Invoke(script);
        Fill(go, script);
        post?.Invoke(script);
        return script;
    }

    /// <summary>Gives each empty inspector reference of the script a blank child or clip named after the field.</summary>
    public static void Fill(GameObject go, MonoBehaviour script)
    {
        foreach (FieldInfo f in script.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
        {
            if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
            if ((f.Attributes & FieldAttributes.NotSerialized) != 0 || f.GetValue(script) as UnityEngine.Object != null) continue;
            Type t = f.FieldType;
            object value = null;
            if (t == typeof(AudioClip)) value = EngineHost.CreateClip(f.Name);
            else if (t == typeof(GameObject)) value = Sprite(f.Name, go);
            else if (t == typeof(Transform)) value = Sprite(f.Name, go).transform;
            else if (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && t.Assembly == typeof(tk2dSprite).Assembly)
            {
                GameObject child = Obj(f.Name, go);
                value = child.AddComponent(t);
                if (child.GetComponent<Renderer>() == null) child.AddComponent<MeshRenderer>();
            }
            if (value != null) f.SetValue(script, value);
        }
    }

    public static AudioClip Clip(string name) { return EngineHost.CreateClip(name); }

    public static AudioClip[] Clips(string name, int count)
    {
        var clips = new AudioClip[count];
        for (int i = 0; i < count; i++) clips[i] = Clip(name + i);
        return clips;
    }

    /// <summary>Builds a prefab (inactive until instantiated) and registers it for Resources.Load(path).</summary>
    public static GameObject Prefab(string path, Func<GameObject> build)
    {
        GameObject prefab = EngineHost.BuildAsset(build);
        prefab.name = path.Substring(path.LastIndexOf('/') + 1);
        EngineHost.RegisterResource(path, prefab);
        return prefab;
    }

    /// <summary>A prefab holding just the script on one object, its inspector references filled.</summary>
    public static GameObject Prefab<T>(string path, Action<T> post = null, Action<T> pre = null) where T : MonoBehaviour
    {
        return Prefab(path, () =>
        {
            GameObject go = Obj(path.Substring(path.LastIndexOf('/') + 1));
            Script(go, post, pre);
            return go;
        });
    }
}
