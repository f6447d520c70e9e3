// Stand-in for Unity 4's built-in components and assets. There is no renderer and no sound
// device: renderers, audio sources, animations and textures keep their state and do nothing else.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField] bool m_Enabled = true;
        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }

        /// <summary>Blank art is a unit quad at the object's place and scale.</summary>
        public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
    }

    public class MeshRenderer : Renderer { }

    public class Collider : Component
    {
        [SerializeField] bool m_Enabled = true;
        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
    }

    public sealed class AudioClip : Object
    {
        internal AudioClip() { }
    }

    public sealed class AudioSource : Behaviour
    {
        [SerializeField] AudioClip m_Clip;
        [SerializeField] float m_Volume = 1f;
        [SerializeField] bool m_Loop;
        [SerializeField] bool m_PlayOnAwake = true;
        bool m_Playing;
        internal readonly List<AudioClip> m_OneShots = new List<AudioClip>();

        public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
        public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }
        public bool loop { get { return m_Loop; } set { m_Loop = value; } }
        public bool playOnAwake { get { return m_PlayOnAwake; } set { m_PlayOnAwake = value; } }
        public bool isPlaying { get { return m_Playing; } }

        public void Play() { m_Playing = true; }
        public void Stop() { m_Playing = false; }
        public void PlayOneShot(AudioClip clip) { m_OneShots.Add(clip); }
    }

    public sealed class Animation : Behaviour
    {
        [SerializeField] string m_Clip = "";
        bool m_Playing;

        public string clip { get { return m_Clip; } }
        public bool isPlaying { get { return m_Playing; } }

        /// <summary>
        /// Always returns true, while Unity's Play returns false when there is no clip to play.
        /// </summary>
        public bool Play() { m_Playing = true; return true; }
        /// <summary>
        /// Renames clip to the one played. In Unity, clip is the default AnimationClip, and
        /// Play(name) leaves it unchanged.
        /// </summary>
        public bool Play(string animation) { m_Clip = animation; m_Playing = true; return true; }
        public void Stop() { m_Playing = false; }
    }

    public sealed class Camera : Behaviour
    {
        /// <summary>Half the visible height in world units.</summary>
        public float orthographicSize = 5.68f;

        public static Camera main
        {
            get
            {
                foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
                {
                    Camera c = go.GetComponent<Camera>();
                    if (c != null && c.enabled) return c;
                }
                return null;
            }
        }

        // Floats in Unity 4, so their quotient is the aspect ratio.
        public float pixelWidth { get { return Screen.width; } }
        public float pixelHeight { get { return Screen.height; } }

        float HalfWidth { get { return orthographicSize * Screen.width / Screen.height; } }

        /// <summary>
        /// Treats the camera as orthographic and unrotated, with z simply added to the camera's
        /// depth, while Unity uses the camera's real projection. The half width is size ×
        /// width/height, so 5.68 × 640/960 gives about 3.79.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (position.x / Screen.width * 2f - 1f) * HalfWidth,
                c.y + (position.y / Screen.height * 2f - 1f) * orthographicSize, c.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            return new Vector3(((position.x - c.x) / HalfWidth + 1f) / 2f * Screen.width,
                ((position.y - c.y) / orthographicSize + 1f) / 2f * Screen.height, position.z - c.z);
        }
    }

    public class Texture : Object
    {
        public virtual int width { get; protected set; }
        public virtual int height { get; protected set; }
    }

    public enum TextureFormat { ARGB32 = 5 }

    public sealed class Texture2D : Texture
    {
        /// <summary>The screen area last read; the pixels are blank, as there is no renderer.</summary>
        public Rect readArea { get; private set; }
        public bool applied { get; private set; }

        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            this.width = width;
            this.height = height;
        }

        public void ReadPixels(Rect source, int destX, int destY) { readArea = source; applied = false; }
        public void Apply() { applied = true; }
    }

    public class GUIElement : Behaviour { }

    public sealed class GUITexture : GUIElement
    {
        [SerializeField] Rect m_PixelInset;
        [SerializeField] Texture m_Texture;
        public Rect pixelInset { get { return m_PixelInset; } set { m_PixelInset = value; } }
        public Texture texture { get { return m_Texture; } set { m_Texture = value; } }
    }

    /// <summary>Immediate-mode buttons: the host names the one it clicks (see EngineHost.ClickGui).</summary>
    public static class GUI
    {
        /// <summary>
        /// Ignores position: a click comes only from EngineHost.ClickGui, not from mouse input
        /// inside the rect as in Unity.
        /// </summary>
        public static bool Button(Rect position, string text)
        {
            EngineHost.s_GuiButtons.Add(text);
            if (EngineHost.s_GuiClick != text) return false;
            EngineHost.s_GuiClick = null;
            return true;
        }
    }
}
