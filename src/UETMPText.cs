/*
 * Wraps a TextMeshProUGUI label whose text and colour pass straight through. Greying swaps the
 * font material for a grey-shader copy that each label builds once and reuses. Each frame, a
 * change in the label's alpha is written into the hex of every colour tag in the text. The text
 * setter clears the stored alpha, so the next Update reprocesses a new string even when the colour
 * has not changed.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace DRABELIA
{
    [RequireComponent(typeof(TextMeshProUGUI))]
    public class UETMPText : UEElement
    {
        private TextMeshProUGUI _text;

        public TextMeshProUGUI Text
        {
            get
            {
                if (_text == null)
                    _text = GetComponent<TextMeshProUGUI>();
                return _text;
            }
        }

        public string text
        {
            get { return Text.text; }
            set
            {
                Text.text = value;
                // -1 lies outside the 0 to 1 alpha range, so the next Update always sees a change.
                originalA = -1;
            }
        }

        [SerializeField]
        private string _textKey = string.Empty; //key

        public string textKey
        {
            get
            {
                return _textKey;
            }
            set
            {
                _textKey = value;
            }
        }

        private languageType _curLanguageType = languageType.zh_Hans;

        public languageType curLanguageType
        {
            get
            {
                return _curLanguageType;
            }
            set
            {
                _curLanguageType = value;
            }
        }

        public UnityEngine.Color color
        {
            get { return Text.color; }
            set { Text.color = value; }
        }

        /// <summary>
        /// 超出边界显示省略号
        /// </summary>
        public enum TextEllipsisType
        {
            NoEllipsis, //没有拖尾省略号
            EllipsisOnLeft, //拖尾省略号在左边
            EllipsisOnRight, //拖尾省略号在右边
        }

        private Color gray = Color.black;

        /// <summary>
        /// 还原真实颜色
        /// </summary>
        public Color orignalColor;

        private static string colorTagPattern = "<color=#([0-9a-fA-F]{6,8})>";

        private void Update()
        {
            UpdateRichTextAlpha();
        }

        private UETMPText.TextEllipsisType ellipsType = UETMPText.TextEllipsisType.NoEllipsis; //拖尾省略类型
        private Material m_srcMat = null;
        private Material m_TMP_GrayMat = null;

        public override void SetElementGray(bool bGrey)
        {
            if (Text == null || Text.fontSharedMaterial == null) return;
            // The source material is saved only while the current one is not the grey material, so
            // repeated grey calls never store the grey material as the original.
            if (bGrey && Text.fontMaterial != m_TMP_GrayMat)
            {
                m_srcMat = Text.fontMaterial;
            }
            // Ungreying restores the saved material. With no saved material, both branches do
            // nothing. SetAllDirty makes the label redraw with the swapped material.
            if (bGrey)
            {
                if (m_srcMat != null)
                {
                    Text.fontMaterial = GetTMP_GrayMaterial(m_srcMat);
                    this.Text.SetAllDirty();
                }
            }
            else
            {
                if (m_srcMat != null)
                {
                    Text.fontMaterial = m_srcMat;
                    this.Text.SetAllDirty();
                }
            }
        }

        /// <summary>
        /// 复制原节点的材质球，返回GrayMaterial
        /// </summary>
        /// <param name="srcMat"></param>
        /// <returns></returns>
        public Material GetTMP_GrayMaterial(Material srcMat)
        {
            // Built once. The copy takes the grey shader that matches whether the source shader is
            // a Mobile variant, and the source's enabled keywords carry over. Later calls only
            // copy property values from the new source, so the first shader and keywords stay.
            if (m_TMP_GrayMat == null)
            {
                m_TMP_GrayMat = new Material(srcMat);
                m_TMP_GrayMat.shader = m_TMP_GrayMat.shader.name.IndexOf("/Mobile/") > -1
                    ? Shader.Find("TextMeshPro/Mobile/Distance Field Gray")
                    : Shader.Find("TextMeshPro/Distance Field Gray");
                for (int i = 0; i < srcMat.enabledKeywords.Length; i++)
                {
                    m_TMP_GrayMat.EnableKeyword(srcMat.enabledKeywords[i].name);
                }
            }
            else
            {
                m_TMP_GrayMat.CopyPropertiesFromMaterial(srcMat);
            }
            return m_TMP_GrayMat;
        }

        protected override void OnDestroy()
        {
            // The grey material is this label's own copy, so it goes with the label.
            Misc.Destroy(m_TMP_GrayMat);
            base.OnDestroy();
        }


        private float originalA = -1;

        /// <summary>
        /// Runs on a new alpha or text and writes the label alpha into every colour tag. Example:
        /// alpha 0.5 gives 127, or 7F, so ff0000 becomes ff00007F.
        /// </summary>
        private void UpdateRichTextAlpha()
        {
            // Any new alpha, or a reset to -1, triggers one pass; unchanged frames cost one
            // comparison.
            if (originalA != color.a)
            {
                originalA = color.a;
                string pureTxt = text;
                MatchCollection mc = Regex.Matches(pureTxt, colorTagPattern);
                if (mc.Count > 0)
                {
                    // 有富文本颜色
                    string tempAChar = ((int)(originalA * 255)).ToString("X2");  // 十六进制
                    foreach (Match item in mc)
                    {
                        string ori = item.Groups[1].Value;
                        string tar = string.Empty;
                        if (ori.Length == 6)    // 颜色中不存在alpha
                            tar = ori + tempAChar;
                        else if (ori.Length == 8)   // 颜色中存在alpha
                            tar = ori.Substring(0, 6) + tempAChar;
                        // Replace changes every copy of the same tag at once, so repeats of one
                        // colour take the alpha in a single step.
                        pureTxt = pureTxt.Replace("#" + ori + ">", "#" + tar + ">");
                    }
                    // Writing Text.text rather than the text property keeps originalA, so the next
                    // frame does not redo the rewrite.
                    Text.text = pureTxt;
                }
            }
        }



        /// <summary>
        /// 内容是否超出
        /// </summary>
        private bool HasEllipsis
        {
            get;
            set;
        }

        /// <summary>
        /// 去掉省略号的内容
        /// </summary>
        private string RenderedText
        {
            get;
            set;
        }


        #region functions

        private const string ELLIPSIS = "…";

        #endregion
    }
}
