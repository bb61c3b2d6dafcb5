/*
 * Wraps a Unity Button and finds its parts lazily: the title text, the button's own Image, a
 * background node and that node's Image. It picks a click sound based on the gray state and swaps
 * between normal and selected visuals. Each getter caches its lookup on first use, and a
 * serialized field set in the inspector skips the lookup. FillContent runs the base setup, then
 * registers PlayClickSound as a click action.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace DRABELIA
{
    [RequireComponent(typeof(Button))]
    public class UEButton : UEElement
    {
        private Button _button;

        public Button button
        {
            get
            {
                // Unity's null check also treats a destroyed component as null, so the lookup runs
                // again instead of returning a dead reference.
                if (_button == null) _button = GetComponent<Button>();
                return _button;
            }
        }

        [SerializeField] private Text _title;

        public Text title
        {
            get
            {
                if (_title == null)
                    _title = transform.FindComponent<Text>("background/txt_title");
                return _title;
            }
            set => _title = value;
        }

        private Image _buttonImage;

        public Image buttonImage
        {
            get
            {
                if (_buttonImage == null) _buttonImage = GetComponent<Image>();
                return _buttonImage;
            }
            set => _buttonImage = value;
        }

        private Image _background;

        public Image background
        {
            get
            {
                // Depends on normalNode, so this stays null while that node is missing and the
                // lookup is retried on each access.
                if (_background == null)
                    _background = normalNode != null ? normalNode.GetComponent<Image>() : null;
                return _background;
            }
        }

        [SerializeField] private Transform _normalNode;

        public Transform normalNode
        {
            get
            {
                if (_normalNode == null) _normalNode = transform.Find("background");
                return _normalNode;
            }
            set => _normalNode = value;
        }


        public Transform selectNode;


        public bool Enabled
        {
            get => enabled && button.enabled;
            // The chained assignment sets button.enabled first, then this component's enabled, to
            // the same value. The getter reports true only when both are on.
            set => enabled = button.enabled = value;
        }

        public override void FillContent()
        {
            base.FillContent();
            AddClickAction(PlayClickSound);
        }

        public List<string> soundStateList; //正常状态和置灰状态音效枚举值
        protected override void PlayClickSound()
        {
            // Uses soundKey unless soundStateList has a non-empty entry for the current state:
            // index 1 when gray, index 0 otherwise. For example, a one-entry list gives that entry
            // when normal and soundKey when gray.
            var sound = soundKey;
            if (isGray)
            {
                if (soundStateList != null && soundStateList.Count > 1)
                {
                    if (!string.IsNullOrEmpty(soundStateList[1]))
                    {
                        sound = soundStateList[1];
                    }
                }
            }
            else
            {
                if (soundStateList != null && soundStateList.Count > 0)
                {
                    if (!string.IsNullOrEmpty(soundStateList[0]))
                    {
                        sound = soundStateList[0];
                    }
                }
            }

            PlaySoundByName(sound);
        }

        public void SetSelect(bool select, bool ctrlBackground)
        {
            if (selectNode != null) selectNode.gameObject.SetActive(select);
            if (ctrlBackground)
            {
                if (normalNode != null) normalNode.gameObject.SetActive(!select);
            }

            // The alpha check leaves a fully transparent image's enabled state untouched. Only a
            // visible image is hidden while selected.
            if (buttonImage != null && buttonImage.color.a > 0)
                buttonImage.enabled = !select;
        }

        //按键事件
        public List<ButtonEventType> buttonOperationEvent = new List<ButtonEventType>()
            { ButtonEventType.ClickAction };
    }
}
