/*
 * Adds click sounds and a selected look to a Unity Button with a TextMeshPro label. FillContent
 * registers PlayClickSound as a click action, and PlayClickSound picks its key from soundStateList
 * by the inherited isGray flag. SetSelect swaps between selectNode and normalNode and hides the
 * button's own Image while selected. The label, image and normal-node lookups are lazy and cached.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.Events;

namespace DRABELIA
{
    [RequireComponent(typeof(Button))]
    public class UETMPButton : UEElement
    {
        private Button _button;
        public List<string> soundStateList;
        public Button button
        {
            get
            {
                if (_button == null) _button = GetComponent<Button>();
                return _button;
            }
        }

        [SerializeField]
        private TMPro.TextMeshProUGUI _title;
        public TMPro.TextMeshProUGUI title
        {
            get
            {
                // An assigned _title takes priority; otherwise the child named "Text (TMP)" is
                // looked up and cached.
                if (_title == null) _title = transform.FindComponent<TMPro.TextMeshProUGUI>("Text (TMP)");
                return _title;
            }
            set { _title = value; }
        }

        private Image _buttonImage;
        public Image buttonImage
        {
            get
            {
                if (_buttonImage == null) _buttonImage = GetComponent<Image>();
                return _buttonImage;
            }
            set { _buttonImage = value; }
        }

        private Image _background;
        public Image background
        {
            get
            {
                // This depends on normalNode, so it also resolves through the "background" child
                // lookup; with no normal node it stays null and is tried again on the next read.
                if (_background == null) _background = normalNode != null ? normalNode.GetComponent<Image>() : null;
                return _background;
            }
        }

        [SerializeField]
        private Transform _normalNode;
        public Transform normalNode
        {
            get
            {
                if (_normalNode == null) _normalNode = transform.Find("background");
                return _normalNode;
            }
      
            set { _normalNode = value; }
        }

        public Transform selectNode;

        public bool Enabled
        {
            get { return enabled && button.enabled; }
            // The chained assignment gives this component and the Button the same value; the
            // getter is true only when both are enabled.
            set { enabled = button.enabled = value; }
        }

        public List<ButtonEventType> buttonOperationEvent = new List<ButtonEventType> { ButtonEventType.ClickAction };

        public override void FillContent()
        {
            base.FillContent();
            AddClickAction(PlayClickSound);
        }

        protected override void PlayClickSound()
        {
            string _soundKey = soundKey;
            // Entry 0 is the normal-state key and entry 1 the gray-state key; a missing or empty
            // entry falls back to soundKey. Example: with ["tap", ""], a gray button uses soundKey
            // and a normal one uses "tap".
            if (isGray)
            {
                if (soundStateList != null && soundStateList.Count > 1)
                {
                    if (!string.IsNullOrEmpty(soundStateList[1]))
                    {
                        _soundKey = soundStateList[1];
                    }
                }
            }
            else
            {
                if (soundStateList != null && soundStateList.Count > 0)
                {
                    if (!string.IsNullOrEmpty(soundStateList[0]))
                    {
                        _soundKey = soundStateList[0];
                    }
                }
            }
            PlaySoundByName(_soundKey);
        }

        public void SetSelect(bool select, bool ctrlBackground)
        {
            if (selectNode != null) selectNode.gameObject.SetActive(select);
            if (ctrlBackground)
            {
                if (normalNode != null) normalNode.gameObject.SetActive(!select);
            }
            // An Image whose alpha is zero is never toggled; any other Image is hidden while
            // selected and shown again on deselect.
            if (buttonImage != null && buttonImage.color.a > 0) buttonImage.enabled = !select;
        }
    }
}
