/*
 * InputField-backed element that exposes the field's text and content type and plays a sound on
 * every value change. The field is looked up once and cached. FillContent, called from the
 * inherited Start, adds the sound listener, and other callers attach their own change listeners
 * through the add and remove pair.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace DRABELIA {
    [RequireComponent(typeof(InputField))]
    public class UEInputField : UEElement {
        private InputField _inputField;
        public string inputSound;

        public InputField inputField {
            get {
                if (_inputField == null) _inputField = GetComponent<InputField>();
                return _inputField;
            }
        }

        public string text {
            get => inputField.text;
            set => inputField.text = value;
        }

        public InputField.ContentType contentType {
            get => inputField.contentType;
            set => inputField.contentType = value;
        }

        public override void FillContent() {
            base.FillContent();
            // A non-empty inputSound replaces soundKey for typing. This lambda is not kept, so
            // RemoveValueChangedAction cannot detach it.
            inputField.onValueChanged.AddListener(value => {
                var tempSound = soundKey;
                if (!string.IsNullOrEmpty(inputSound)) {
                    tempSound = inputSound;
                }
                PlaySoundByName(tempSound);
            });
        }
        public void AddValueChangedAction(UnityAction<string> action) {
            if (inputField != null) {
                // Removing before adding keeps a callback from being registered twice.
                inputField.onValueChanged.RemoveListener(action);
                inputField.onValueChanged.AddListener(action);
            }
        }
        public void RemoveValueChangedAction(UnityAction<string> action) {
            if (inputField != null) 
                inputField.onValueChanged.RemoveListener(action);
        }
    }
}
