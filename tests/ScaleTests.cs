/*
 * Checks UEScale on a 100 × 100 UEButton. A press shrinks the button toward scale 0.9 over its
 * duration and sets negative raycast padding so that the hit area keeps its unscaled size. A
 * release restores the scale and whatever padding was there before. Hits raycasts one screen point
 * on the centre row to find the hit area's edge, and every frame here is 0.125 s.
 */
using System.Collections.Generic;
using DRABELIA;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace UE.Tests {
    public class ScaleTests : SceneTest {
        RectTransform rt;
        Image image;
        UEScale scale;
        static readonly Vector2 centre = new Vector2(400, 300);

        /// <summary>
        /// A 100 x 100 UEButton at the screen centre, its Image the Button's targetGraphic.
        /// </summary>
        void Build(float duration = 0.25f) {
            Events<CustomInputModule>();
            rt = UI("Button", Canvas());
            image = rt.gameObject.AddComponent<Image>();
            rt.gameObject.AddComponent<UEButton>().button.targetGraphic = image;
            scale = rt.gameObject.AddComponent<UEScale>();
            scale.duration = duration;
            Step();
        }

        static void Press(bool down) {
            Input.mousePosition = centre;
            Input.SetMouseButton(0, down);
            Step();
        }

        static bool Hits(float x) {
            var hits = new List<RaycastResult>();
            EventSystem.current.RaycastAll(new PointerEventData(EventSystem.current) { position = new Vector2(x, centre.y) }, hits);
            return hits.Count > 0;
        }

        [Fact]
        public void PressShrinksAndKeepsTheHitAreaReleaseRestores() {
            Build();
            Press(true);
            Step();
            Assert.InRange(rt.localScale.x, 0.91f, 0.99f);
            Step(2);
            Assert.Equal(0.9f, rt.localScale.x, 4);
            // A padding of −50/9 ≈ −5.56 on the 0.9-scaled rect is 5 screen pixels outward, so the
            // half width stays 45 + 5 = 50. Hence 449 hits and 451 misses.
            Assert.Equal(-50f / 9, image.raycastPadding.x, 3);
            Assert.True(Hits(449));
            Assert.False(Hits(451));
            Press(false);
            Step(2);
            Assert.Equal(Vector3.one, rt.localScale);
            Assert.Equal(Vector4.zero, image.raycastPadding);
        }

        /// <summary>
        /// The padding set before the first press is scaled with the rest and comes back, even when
        /// the next press lands before the scale-back has ended.
        /// </summary>
        [Fact]
        public void OwnPaddingIsKeptAcrossQuickPresses() {
            Build(0.05f);
            var own = new Vector4(10, 0, 10, 0);
            image.raycastPadding = own;
            Press(true);
            Step();
            Press(false);
            Press(true);
            Step();
            // The own padding 10 is divided by 0.9 and the shrink padding −50/9 is added, giving ≈
            // 5.56 local and 5 on screen. The edge then sits at 400 + 45 − 5 = 440.
            Assert.Equal(10f / 0.9f - 50f / 9, image.raycastPadding.x, 3);
            Assert.True(Hits(439));
            Assert.False(Hits(441));
            Press(false);
            Step();
            Assert.Equal(own, image.raycastPadding);
        }

        [Fact]
        public void TwoTouchesAndDisabledAreIgnoredDisablingSnapsToHover() {
            Build();
            var own = new Vector4(5, 5, 5, 5);
            image.raycastPadding = own;
            scale.enabled = false;
            scale.enabled = true;
            // With two touches, a press leaves scale and padding untouched.
            Input.touchCount = 2;
            Press(true);
            Step(2);
            Assert.Equal(Vector3.one, rt.localScale);
            Press(false);
            Step(2);
            Assert.Equal(own, image.raycastPadding);
            Input.touchCount = 1;
            Press(true);
            Step(2);
            Assert.Equal(0.9f, rt.localScale.x, 4);
            // Disabling while pressed snaps back to scale 1 and the own padding at once, with no
            // frame needed.
            scale.enabled = false;
            Assert.Equal(Vector3.one, rt.localScale);
            Assert.Equal(own, image.raycastPadding);
            Press(false);
            // A press while disabled does nothing.
            Press(true);
            Step(2);
            Assert.Equal(Vector3.one, rt.localScale);
        }
    }
}
