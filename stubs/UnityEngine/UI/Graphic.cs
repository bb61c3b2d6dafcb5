// Stand-in for Unity's UI graphics (UnityEngine.UI): Graphic, MaskableGraphic, Image, RawImage and Text
// hold their state; nothing is drawn. GraphicRaycaster marks a Canvas whose Graphics raycasts reach.
using System.Text.RegularExpressions;
using UnityEngine.EventSystems;

namespace UnityEngine.UI {
    [RequireComponent(typeof(RectTransform), typeof(CanvasRenderer))]
    public abstract class Graphic : UIBehaviour {
        static Material s_DefaultMaterial;

        [SerializeField] protected Material m_Material;
        [SerializeField] Color m_Color = Color.white;
        [SerializeField] bool m_RaycastTarget = true;
        [SerializeField] Vector4 m_RaycastPadding;

        // One shared default, made on first use (again if something destroyed it).
        static Material DefaultMaterial {
            get {
                if (s_DefaultMaterial == null) s_DefaultMaterial = new Material(Shader.Find("UI/Default"));
                return s_DefaultMaterial;
            }
        }

        public virtual Color color { get { return m_Color; } set { m_Color = value; } }
        // The assigned material, else the shared default.
        public virtual Material material { get { return m_Material != null ? m_Material : DefaultMaterial; } set { m_Material = value; } }
        public bool raycastTarget { get { return m_RaycastTarget; } set { m_RaycastTarget = value; } }
        // x left, y bottom, z right, w top: how far the hit area is pulled in from each edge.
        public Vector4 raycastPadding { get { return m_RaycastPadding; } set { m_RaycastPadding = value; } }

        // Nothing is rebuilt here: there is no mesh.
        public virtual void SetAllDirty() { }
    }

    public abstract class MaskableGraphic : Graphic { }

    // EventSystem.RaycastAll hits a Graphic only when its nearest enabled Canvas has an enabled one.
    [RequireComponent(typeof(Canvas))]
    public class GraphicRaycaster : UIBehaviour { }

    public class Image : MaskableGraphic { }

    public class RawImage : MaskableGraphic {
        [SerializeField] Texture m_Texture;

        public Texture texture { get { return m_Texture; } set { m_Texture = value; } }
    }

    public class Text : MaskableGraphic {
        [SerializeField] protected string m_Text = "";
        [SerializeField] bool m_SupportRichText = true;
        TextGenerator m_Generator;

        public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
        public bool supportRichText { get { return m_SupportRichText; } set { m_SupportRichText = value; } }
        public TextGenerator cachedTextGenerator { get { return m_Generator ?? (m_Generator = new TextGenerator(this)); } }
    }
}

namespace UnityEngine {
    // Stand-in for Unity's TextGenerator: no font, so every character of the text counts as shown.
    public sealed class TextGenerator {
        static readonly Regex tags = new Regex(@"</?(?:b|i|size|color|material|quad)\b[^<>]*>");
        readonly UI.Text owner;

        internal TextGenerator(UI.Text owner) { this.owner = owner; }

        // The characters of the text, rich-text tags removed when the Text supports rich text.
        public int characterCountVisible {
            get {
                var s = owner.text ?? "";
                return (owner.supportRichText ? tags.Replace(s, "") : s).Length;
            }
        }
    }
}
