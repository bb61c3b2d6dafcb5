/*
 * Image-backed element that caches its Image on first access and, when soundKey is set, adds a
 * click listener in FillContent that plays that sound.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DRABELIA {
    [RequireComponent(typeof(Image))]
    public class UEImage : UEElement {
        private Image _image;

        public Image image {
            get {
                if (_image == null) _image = GetComponent<Image>();
                return _image;
            }
        }

        public override void FillContent() {
            base.FillContent();
            if (!string.IsNullOrEmpty(soundKey)) //添加点击声音
                AddClickAction(PlayClickSound);
        }
    }
}
