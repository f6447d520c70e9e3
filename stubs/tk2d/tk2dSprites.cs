// Replacement of 2D Toolkit written for this project (only the members the scripts call): sprites,
// text meshes and the sprite animator. There is no art and no renderer: each keeps its state for
// the scripts and the host to read, and a sprite is a blank unit quad.
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
public class tk2dBaseSprite : MonoBehaviour
{
    /// <summary>Ids handed out to sprite names, in order of first use, above the ids scripts use directly.</summary>
    public const int FirstNamedId = 1000;
    static readonly Dictionary<string, int> s_IdsByName = new Dictionary<string, int>();
    static readonly Dictionary<int, string> s_NamesById = new Dictionary<int, string>();
    static int s_NextId = FirstNamedId;

    [SerializeField] Color m_Color = Color.white;
    [SerializeField] Vector3 m_Scale = Vector3.one;
    [SerializeField] int m_SpriteId;

    public Color color { get { return m_Color; } set { m_Color = value; } }
    public Vector3 scale { get { return m_Scale; } set { m_Scale = value; } }
    public int spriteId { get { return m_SpriteId; } set { m_SpriteId = value; } }

    /// <summary>The name of the sprite shown: the name it was set by, or its id as text.</summary>
    public string spriteName { get { return NameOf(m_SpriteId); } }

    public void SetSprite(int newSpriteId) { m_SpriteId = newSpriteId; }

    public void SetSprite(string spriteName) { m_SpriteId = IdOf(spriteName); }

    /// <summary>The bounds of the blank unit sprite, in local space.</summary>
    public Bounds GetBounds() { return new Bounds(Vector3.zero, m_Scale); }

    /// <summary>The stable id of a sprite name; a new name gets the next free id.</summary>
    public static int IdOf(string spriteName)
    {
        spriteName = spriteName ?? "";
        lock (s_IdsByName)
        {
            if (!s_IdsByName.TryGetValue(spriteName, out int id))
            {
                while (s_NamesById.ContainsKey(s_NextId)) s_NextId++;
                id = s_NextId++;
                s_IdsByName[spriteName] = id;
                s_NamesById[id] = spriteName;
            }
            return id;
        }
    }

    /// <summary>Lets the host give a name to an id the scripts use directly (or pin a name's id).</summary>
    public static void DefineSprite(int id, string spriteName)
    {
        lock (s_IdsByName)
        {
            s_IdsByName[spriteName ?? ""] = id;
            s_NamesById[id] = spriteName ?? "";
        }
    }

    public static string NameOf(int id)
    {
        lock (s_IdsByName) return s_NamesById.TryGetValue(id, out string name) ? name : id.ToString();
    }
}

public class tk2dSprite : tk2dBaseSprite { }

public class tk2dClippedSprite : tk2dBaseSprite
{
    [SerializeField] Rect m_ClipRect = new Rect(0, 0, 1, 1);

    /// <summary>The visible part of the sprite, in 0..1 of its size.</summary>
    public Rect ClipRect { get { return m_ClipRect; } set { m_ClipRect = value; } }
}

public class tk2dTiledSprite : tk2dBaseSprite
{
    [SerializeField] Vector2 m_Dimensions = new Vector2(50, 50);

    /// <summary>The size of the tiled area in pixels.</summary>
    public Vector2 dimensions { get { return m_Dimensions; } set { m_Dimensions = value; } }
}

[RequireComponent(typeof(MeshRenderer))]
public class tk2dTextMesh : MonoBehaviour
{
    [SerializeField] string m_Text = "";
    [SerializeField] Color m_Color = Color.white;
    [SerializeField] Vector3 m_Scale = Vector3.one;

    public string text { get { return m_Text; } set { m_Text = value; } }
    public Color color { get { return m_Color; } set { m_Color = value; } }
    public Vector3 scale { get { return m_Scale; } set { m_Scale = value; } }

    /// <summary>Builds the mesh in tk2d; here there is nothing to build.</summary>
    public void Commit() { }
}

public class tk2dSpriteAnimator : MonoBehaviour
{
    /// <summary>The clip Play() starts when none has been played yet.</summary>
    public string defaultClip = "";
    [SerializeField] string m_ClipName = "";
    bool m_Playing;

    public string clipName { get { return m_ClipName; } }
    public bool Playing { get { return m_Playing; } }

    /// <summary>Plays the current clip again, or the default one.</summary>
    public void Play() { Play(string.IsNullOrEmpty(m_ClipName) ? defaultClip : m_ClipName); }

    public void Play(string name) { m_ClipName = name ?? ""; m_Playing = true; }

    public void Stop() { m_Playing = false; }
}
