/*
 * Wraps a UI Toggle. isOn passes through, FillContent adds a listener that plays a sound on each
 * change, and callers can add or remove their own value-changed handlers.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace DRABELIA
{
    [RequireComponent(typeof(Toggle))]
    public class UEToggle : UEElement
    {
        private Toggle _toggle;

        public Toggle toggle
        {
            get
            {
                if (_toggle == null)
                    _toggle = GetComponent<Toggle>();
                return _toggle;
            }
        }

        public bool isOn
        {
            get { return toggle.isOn; }
            set
            {
                if (isOn == value)
                    return;
                toggle.isOn = value;
            }
        }

        [Tooltip("选中时播放的声音")]
        public string selectedSound;
        [Tooltip("不选中时播放的声音")]
        public string noSelectedSound;
        
        private UnityEngine.UI.Text _label;

        public UnityEngine.UI.Text label
        {
            get
            {
                if (_label == null)
                {
                    // Expects a direct child named Label that carries a legacy Text; the result is
                    // cached after the first lookup.
                    _label = transform.Find("Label").gameObject.GetComponent<UnityEngine.UI.Text>();
                }

                return _label;
            }
        }

        public override void FillContent() 
        {
            base.FillContent();

            toggle.onValueChanged.AddListener((selected) =>
            {
                // Turning on prefers selectedSound and turning off prefers noSelectedSound; if
                // that one is empty, soundKey stays.
                string useSound = soundKey;
                if (selected)
                {
                    if (!string.IsNullOrEmpty(selectedSound))
                    {
                        useSound = selectedSound;
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(noSelectedSound))
                    {
                        useSound = noSelectedSound;
                    }
                }
                    PlaySoundByName(useSound);
                });
        }

        public void AddToggleAction(UnityEngine.Events.UnityAction<bool> action)
        {
            if (toggle != null)
            {
                // Removing first keeps the same delegate from being registered twice. A lambda
                // created anew on each call is a different delegate and is not matched.
                toggle.onValueChanged.RemoveListener(action);
                toggle.onValueChanged.AddListener(action);
            }
        }

        public void RemoveToggleAction(UnityEngine.Events.UnityAction<bool> action)
        {
            if (toggle != null)
                toggle.onValueChanged.RemoveListener(action);
        }
    }
}
