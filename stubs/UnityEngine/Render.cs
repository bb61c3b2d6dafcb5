// Stand-in for Unity's render side (UnityEngine): plain data, nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine {
    public sealed class Shader : Object {
        static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();

        // The shaders are art that isn't here: every name is answered.
        public static Shader Find(string name) {
            // Unity's Shader.Find returns null for a name that no loaded shader has; here a shader
            // is made for that name and kept, so asking for the same name again gives the same
            // object.
            if (!found.TryGetValue(name, out var s)) found[name] = s = new Shader { name = name };
            return s;
        }
    }

    namespace Rendering {
        public struct LocalKeyword {
            public string name { get; }
            internal LocalKeyword(string name) { this.name = name; }
        }
    }

    public class Material : Object {
        Shader m_Shader;
        readonly List<string> keywords = new List<string>();

        public Material(Shader shader) { m_Shader = shader; name = shader != null ? shader.name : ""; }
        public Material(Material source) {
            m_Shader = source.m_Shader;
            name = source.name;
            keywords.AddRange(source.keywords);
        }

        // A new shader starts with no keywords enabled.
        public Shader shader { get { return m_Shader; } set { m_Shader = value; keywords.Clear(); } }
        public Rendering.LocalKeyword[] enabledKeywords {
            get { return keywords.ConvertAll(k => new Rendering.LocalKeyword(k)).ToArray(); }
        }
        public void EnableKeyword(string keyword) { if (!keywords.Contains(keyword)) keywords.Add(keyword); }
        public bool IsKeywordEnabled(string keyword) { return keywords.Contains(keyword); }
        public void CopyPropertiesFromMaterial(Material mat) {
            keywords.Clear();
            keywords.AddRange(mat.keywords);
        }
    }

    public class Texture : Object {
        public virtual int width { get; protected set; }
        public virtual int height { get; protected set; }
    }

    public sealed class Texture2D : Texture {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public sealed class Sprite : Object {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) {
            return new Sprite { texture = texture, rect = rect, pivot = pivot };
        }
    }

    public sealed class Canvas : Behaviour {
        [SerializeField] bool m_OverrideSorting;
        [SerializeField] int m_SortingOrder;

        public bool overrideSorting { get { return m_OverrideSorting; } set { m_OverrideSorting = value; } }
        public int sortingOrder { get { return m_SortingOrder; } set { m_SortingOrder = value; } }
        public bool isRootCanvas { get { return transform.parent == null || transform.parent.GetComponentInParent<Canvas>() == null; } }
    }

    public sealed class CanvasRenderer : Component {
        Color m_Color = Color.white;

        public Color GetColor() { return m_Color; }
        public void SetColor(Color color) { m_Color = color; }
    }

    public sealed class CanvasGroup : Behaviour {
        [SerializeField] float m_Alpha = 1f;

        public float alpha { get { return m_Alpha; } set { m_Alpha = Mathf.Clamp01(value); } }
    }

    public sealed class ParticleSystem : Component {
        public bool isPlaying { get; private set; }

        /// <summary>
        /// Only sets the flag, unlike Unity. No child systems are started, and isPlaying never
        /// turns false again. Unity's Play also plays the children by default, and a system that
        /// does not loop stops when its duration ends.
        /// </summary>
        public void Play() { isPlaying = true; }
    }
}
