/*
 * Checks the sound, selection and enable behaviour shared by UEButton and UETMPButton, and the
 * click sound of UEImage. Each button is placed on an 800×600 canvas and clicked through the
 * screen point that matches its canvas position. sounds gathers the keys that played, joined by
 * commas, so one string shows how every click resolved: the entry in soundStateList for the
 * current state, falling back to soundKey.
 */
using System.Collections.Generic;
using DRABELIA;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace UE.Tests {
    public class ButtonTests : SceneTest {
        RectTransform canvas;

        public ButtonTests() {
            canvas = Canvas();
            Events<CustomInputModule>();
            CatchSounds();
        }

        /// <summary>A UEButton or UETMPButton with an Image, at canvas x, as dynamic so one test serves both.</summary>
        dynamic Button(bool tmp, float x, string soundKey = null, params string[] states) {
            var go = UI("Button", canvas, x, 0).gameObject;
            go.AddComponent<Image>();
            // Typing through UEElement gives the conditional operator one type. The result is then
            // used as dynamic, so both button kinds share one member-name path.
            dynamic b = tmp ? go.AddComponent<UETMPButton>() : (UEElement)go.AddComponent<UEButton>();
            b.soundKey = soundKey;
            // When a caller passes a lone null for states, C# binds it as the array itself, so the
            // list is null rather than a list holding null.
            b.soundStateList = states == null ? null : new List<string>(states);
            return b;
        }

        /// <summary>
        /// Canvas x 0 is screen x 400, the middle of the 800×600 canvas.
        /// </summary>
        static void ClickAt(float x) { Click(new Vector2(400 + x, 300)); }

        [Fact]
        public void ClickPlaysTapThenDeniedOnceGreyed() {
            // At canvas -200,-200 this button sits at screen 200,100, the point both clicks use.
            var go = UI("Button", canvas, -200, -200, 160, 60).gameObject;
            go.AddComponent<Image>();
            var button = go.AddComponent<UEButton>();
            button.soundKey = "click";
            button.soundStateList = new List<string> { "tap", "denied" };
            int clicks = 0;
            button.button.onClick.AddListener(() => clicks++);
            Step();
            Click(new Vector2(200, 100));
            button.SetGray(true);
            Click(new Vector2(200, 100));
            // Entry 0 plays while normal and entry 1 once greyed, and onClick still fires while
            // grey.
            Assert.Equal("tap,denied", sounds);
            Assert.Equal(2, clicks);
        }

        /// <summary>A missing or empty entry for the state falls back to soundKey; no sound at all plays nothing.</summary>
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void EmptySoundEntriesFallBackToSoundKey(bool tmp) {
            Button(tmp, -300, "k", null);
            var b = Button(tmp, -150, "k", "", "no");
            var c = Button(tmp, 0, "k", "tap", "");
            var d = Button(tmp, 150, "k", "tap");
            // No soundKey and only empty entries, so this button plays nothing.
            Button(tmp, 300, null, "", "");
            Step();
            // Normal state: null list gives k, an empty entry 0 gives k, "tap" plays tap, and the
            // silent button adds nothing.
            foreach (var x in new[] { -300, -150, 0, 300 }) ClickAt(x);
            b.SetGray(true);
            c.SetGray(true);
            d.SetGray(true);
            // Grey state: b plays "no", c's empty entry 1 falls back to k, and d has no entry 1 so
            // it also falls back to k.
            foreach (var x in new[] { -150, 0, 150 }) ClickAt(x);
            Assert.Equal("k,k,tap,no,k,k", sounds);
            Assert.DoesNotContain("Error", log.ToString());
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void SetSelectEnabledAndTitle(bool tmp) {
            var b = Button(tmp, 0);
            Transform t = b.transform;
            var background = UI("background", t).gameObject;
            var select = UI("select", t).gameObject;
            // The TMP button finds its title in the child "Text (TMP)"; the plain one finds it
            // under "background/txt_title".
            Component title = tmp ? UI("Text (TMP)", t).gameObject.AddComponent<TextMeshProUGUI>()
                : (Component)UI("txt_title", background.transform).gameObject.AddComponent<Text>();
            b.selectNode = select.transform;
            Image image = t.GetComponent<Image>();
            Step();
            Assert.Same(title, b.title);
            b.SetSelect(true, true);
            Assert.True(select.activeSelf);
            Assert.False(background.activeSelf);
            Assert.False(image.enabled);
            // The background stays hidden here while the button's Image is enabled again.
            b.SetSelect(false, false);
            Assert.False(select.activeSelf);
            Assert.False(background.activeSelf);
            Assert.True(image.enabled);
            // A fully transparent image stays enabled when the button is selected.
            image.color = new Color(1, 1, 1, 0);
            b.SetSelect(true, true);
            Assert.True(image.enabled);

            int clicks = 0;
            Button button = b.button;
            button.onClick.AddListener(() => clicks++);
            b.Enabled = false;
            Assert.False(b.enabled);
            Assert.False(button.enabled);
            ClickAt(0);
            Assert.Equal(0, clicks);
            b.Enabled = true;
            ClickAt(0);
            Assert.Equal(1, clicks);
        }

        [Fact]
        public void ImagePlaysItsSoundKeyOnAClick() {
            var image = UI("Image", canvas, -100, 0).gameObject.AddComponent<UEImage>();
            image.soundKey = "img";
            UI("Silent", canvas, 100, 0).gameObject.AddComponent<UEImage>();
            Step();
            ClickAt(-100);
            ClickAt(100);
            Assert.Equal("img", sounds);
            // With the sound delegate cleared, a click logs an error instead of playing.
            UEDelegate.OnPlayUISound = null;
            ClickAt(-100);
            Assert.Contains("Error: 播放声音的委托未初始化", log.ToString());
        }
    }
}
