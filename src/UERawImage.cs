/*
 * RawImage-backed element that caches its RawImage on first access and exposes its texture
 * read-only; it registers no listeners.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DRABELIA {
    [RequireComponent(typeof(RawImage))]
    public class UERawImage : UEElement {
        private RawImage _rawImage;

        public RawImage rawImage {
            get {
                if (_rawImage == null) _rawImage = GetComponent<RawImage>();
                return _rawImage;
            }
        }

        public Texture texture {
            get => rawImage.texture;
        }
    }
}
