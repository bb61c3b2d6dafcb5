// Replacement for TextMeshPro (TMPro): text and dropdown components holding state, nothing is drawn.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro {
    public abstract class TMP_Text : MaskableGraphic {
        [SerializeField] protected string m_text = "";
        [SerializeField] protected Material m_sharedMaterial;
        Material m_fontMaterial; // the instance made by the first read of fontMaterial, or what was set

        static Material s_defaultMaterial;

        // One shared default per process, made again if a reset destroyed it.
        static Material DefaultMaterial {
            get {
                if (s_defaultMaterial == null) s_defaultMaterial = new Material(Shader.Find("TextMeshPro/Distance Field"));
                return s_defaultMaterial;
            }
        }

        public virtual string text { get { return m_text; } set { m_text = value ?? ""; } }

        public Material fontSharedMaterial {
            get { return m_sharedMaterial != null ? m_sharedMaterial : DefaultMaterial; }
            set { m_sharedMaterial = value; }
        }

        public Material fontMaterial {
            get {
                if (m_fontMaterial == null) m_fontMaterial = new Material(fontSharedMaterial);
                return m_fontMaterial;
            }
            set { m_fontMaterial = value; }
        }
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TMP_Dropdown : DropdownBase { }
}
