/*
 * Builds three overlapping 100 × 100 images on one canvas: a UEPanel below, a UEButton above it
 * and a UEPassEvent on top, offset by 20. Each test clicks where all three overlap. The seen list
 * records every handler in call order, so the joined string shows both which objects got the event
 * and in what order.
 */
using System.Collections.Generic;
using DRABELIA;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace UE.Tests {
    /// <summary>A UEPassEvent image over a UEButton over a UEPanel.</summary>
    public class PassEventTests : SceneTest {
        readonly List<string> seen = new List<string>();
        UEPassEvent pass;

        void Build() {
            Events<CustomInputModule>();
            var canvas = Canvas();
            var under = UI("Under", canvas);
            under.gameObject.AddComponent<Image>();
            under.gameObject.AddComponent<UEPanel>().AddClickAction(() => seen.Add("panel"));
            var b = UI("Button", canvas);
            b.gameObject.AddComponent<Image>();
            var button = b.gameObject.AddComponent<UEButton>();
            button.AddPointerDownAction((GameObject go) => seen.Add("down " + go.name));
            button.AddPointerUpAction(() => seen.Add("up"));
            button.AddClickAction(() => seen.Add("click"));
            b.GetComponent<Button>().onClick.AddListener(() => seen.Add("onClick"));
            var top = UI("Top", canvas, 20, 20);
            top.gameObject.AddComponent<Image>();
            pass = top.gameObject.AddComponent<UEPassEvent>();
            Step();
        }

        [Fact]
        public void ClickOnOverlapReachesTheButtonOnly() {
            Build();
            // The canvas centre plus the top image's 20 offset, which is inside all three rects.
            Click(new Vector2(420, 320));
            Assert.Equal("down Button up onClick click", string.Join(" ", seen));
        }

        [Fact]
        public void PassAllReachesEveryObjectUnderThePointer() {
            Build();
            pass.passAll = true;
            Click(new Vector2(420, 320));
            Assert.Equal("down Button up onClick click panel", string.Join(" ", seen));
        }
    }
}
