/*
 * Wraps either a legacy UI Text or a TMP_Text on the same object: isText is worked out once and
 * then routes text and colour to whichever is present. Greying replaces the colour with a grey one
 * and later restores the saved colour. For legacy Text with rich text on, the label's alpha is
 * written into every colour tag whenever it changes. ReplaceOutOfAreaTextWithEllipsis trims the
 * text to the characters the legacy generator last showed.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace DRABELIA
{
    [RequireComponent(typeof(Text))]
    public class UEText : UEElement
    {
        /// <summary>
        /// -1 means not yet checked, 1 means a legacy Text and 0 means none; the result is fixed
        /// after the first read.
        /// </summary>
        private int i_isText = -1;

        public bool isText {
            get {
                if (i_isText == -1) {
                    i_isText = Text != null ? 1 : 0;
                }
                return i_isText == 1;
            }
        }

        private Text _text;

        public Text Text
        {
            get
            {
                if (_text == null)
                    _text = GetComponent<Text>();
                return _text;
            }
        }

        private TMP_Text _text_tmp;
        public TMP_Text Text_tmp {
            get {
                if (_text_tmp == null) 
                    _text_tmp = GetComponent<TMP_Text>();
                return _text_tmp;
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

        public string text
        {
            get { return isText ? Text.text : Text_tmp.text; }
            set
            {
                if (isText) {
                    Text.text = value;
                    // A new text resets originalA, so its tags take the alpha at once.
                    originalA = -1;
                    UpdateRichTextAlpha();
                }
                else
                    Text_tmp.text = value;
            }
        }

        public UnityEngine.Color color
        {
            get { return isText ? Text.color : Text_tmp.color; }
            set {
                if (isText)
                    Text.color = value;
                else 
                    Text_tmp.color = value; 
            }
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

        private Color gray = Color.clear;

        /// <summary>
        /// 还原真实颜色
        /// </summary>
        public Color orignalColor;

        private static string colorTagPattern = "<color=#([0-9a-fA-F]{6,8})>";

        private void Update()
        {
            UpdateRichTextAlpha();
        }

        private UEText.TextEllipsisType ellipsType = UEText.TextEllipsisType.NoEllipsis; //拖尾省略类型

        public override void SetElementGray(bool bGrey)
        {
            // The current colour is saved as the original unless it equals the last grey colour.
            // Example: with white, grey on stores white and sets the grey colour; grey on again
            // sees that colour and keeps white; grey off restores white.
            if (color != gray)
            {
                orignalColor = color;
            }
            if (bGrey)
            {
                color = GetGrayColor(color);
                gray = color;
            }
            else
            {
                color = orignalColor;
            }
        }


        private float originalA = -1;

        private void UpdateRichTextAlpha()
        {
            // TMP labels, and legacy labels with rich text off, never have their tags rewritten.
            if (!isText) return;
            if (!Text.supportRichText) return;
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
                        else if(ori.Length == 8)   // 颜色中存在alpha
                            tar = ori.Substring(0, 6) + tempAChar;
                        pureTxt = pureTxt.Replace("#" + ori + ">", "#" + tar + ">");
                    }
                    // Writing Text.text directly rather than through the text property keeps
                    // originalA, so the setter does not reset and reprocess it.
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

        /// <summary>
        /// Uses the visible character count of the last legacy text generation. Example: 20
        /// characters with 8 visible; right mode keeps the first 7 plus the ellipsis, and left mode
        /// keeps the ellipsis plus the last 7, from index 20 - 8 + 1 = 13. A visible count of 0
        /// leaves the text unchanged.
        /// </summary>
        private void ReplaceOutOfAreaTextWithEllipsis()
        {
            if (ellipsType == TextEllipsisType.NoEllipsis) return;

            var src = text;
            var visibleCount = Text.cachedTextGenerator.characterCountVisible;
            HasEllipsis = src.Length > visibleCount && visibleCount > 0;
            if (HasEllipsis)
            {
                if (ellipsType == TextEllipsisType.EllipsisOnRight)
                {
                    // Assigning through the text property means that on legacy Text the colour
                    // tags are refreshed as well.
                    text = src.Substring(0, visibleCount - 1) + ELLIPSIS;
                }
                else if (ellipsType == TextEllipsisType.EllipsisOnLeft)
                {
                    text = ELLIPSIS + src.Substring(src.Length - visibleCount + 1);
                }
                else
                {
                    //not support
                }
            }
        }

        #endregion
    }
}
