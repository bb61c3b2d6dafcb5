/*
 * Drives UETweener subclasses on a Panel that holds Icon, Slider and List. Results are read from
 * CanvasRenderer alpha, slider value and layout padding. With eight Steps per second, a 1 s tween
 * sits at its midpoint after four Steps. Begin, zero duration, templates copied at Awake, styles
 * with delay, and UETweenGroup's chained completion callback are each checked against that clock.
 */
using DRABELIA;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace UE.Tests {
    public class TweenerTests : SceneTest {
        RectTransform panel, icon;
        Slider slider;
        VerticalLayoutGroup list;

        void Build() {
            panel = UI("Panel", Canvas());
            panel.gameObject.AddComponent<Image>();
            icon = UI("Icon", panel);
            icon.gameObject.AddComponent<Image>();
            slider = UI("Slider", panel).gameObject.AddComponent<Slider>();
            list = UI("List", panel).gameObject.AddComponent<VerticalLayoutGroup>();
        }

        /// <summary>
        /// Reads the rendered alpha, which the Panel fade also reaches on its child Icon.
        /// </summary>
        static float Alpha(Component c) { return c.GetComponent<CanvasRenderer>().GetColor().a; }

        [Fact]
        public void BeginFadesSlidesAndPadsToTheEnd() {
            Build();
            var fade = UETweenAlpha.Begin(panel.gameObject, 1, 0);
            UETweenSlider.Begin(slider.gameObject, 1, 0.8f);
            UETweenLayoutGroup.Begin(list.gameObject, 1, new RectOffset(20, 20, 20, 20));
            Step(4);
            // Halfway through 1 s, alpha from 1 to 0 gives 0.5 on Panel and its child, slider 0 to
            // 0.8 gives 0.4, and padding 0 to 20 gives 10.
            Assert.Equal(0.5f, Alpha(panel), 3);
            Assert.Equal(0.5f, Alpha(icon), 3);
            Assert.Equal(0.4f, slider.value, 3);
            Assert.Equal(10, list.padding.left);
            Assert.False(fade.mEnded);
            Step(4);
            Assert.Equal(0f, Alpha(panel));
            Assert.Equal(0f, Alpha(icon));
            Assert.Equal(0.8f, slider.value, 3);
            Assert.Equal((20, 20, 20, 20), (list.padding.left, list.padding.right, list.padding.top, list.padding.bottom));
            // At its end a tween sets mEnded and disables itself.
            Assert.True(fade.mEnded);
            Assert.False(fade.enabled);
        }

        [Fact]
        public void ZeroDurationLandsAtOnce() {
            Build();
            var tweens = new UETweener[] {
                UETweenAlpha.Begin(panel.gameObject, 0, 0.25f),
                UETweenSlider.Begin(slider.gameObject, 0, 0.8f),
                UETweenLayoutGroup.Begin(list.gameObject, 0, new RectOffset(20, 20, 20, 20)),
            };
            // Zero duration applies the end value inside Begin itself, with no Step, and leaves
            // each tween disabled.
            Assert.Equal(0.25f, Alpha(icon));
            Assert.Equal(0.8f, slider.value, 3);
            Assert.Equal(20, list.padding.bottom);
            Assert.All(tweens, t => Assert.False(t.enabled));
        }

        /// <summary>
        /// Settings are copied at Awake from a template of the same type only.
        /// </summary>
        [Fact]
        public void TemplateSettingsAreCopiedAtAwake() {
            Build();
            // tpl is disabled, so it only supplies to 0.2 and duration 0.5 to the tweens that name
            // it.
            var tpl = slider.gameObject.AddComponent<UETweenAlpha>();
            tpl.enabled = false;
            tpl.to = 0.2f;
            tpl.duration = 0.5f;
            // Panel is inactive while the tweens are added, so templateNode is set before their
            // Awake copies from it.
            panel.gameObject.SetActive(false);
            var fade = panel.gameObject.AddComponent<UETweenAlpha>();
            fade.templateNode = tpl;
            var move = slider.gameObject.AddComponent<UETweenSlider>();
            move.templateNode = tpl;
            move.from = 0;
            panel.gameObject.SetActive(true);
            Step(2);
            // The fade takes tpl's settings, going from 1 to 0.2 over 0.5 s: 0.6 after two Steps
            // and 0.2 after four. The slider tween, whose template is of another type, keeps its
            // own settings and is at 0.5 and not ended after four Steps.
            Assert.Equal(0.6f, Alpha(icon), 3);
            Step(2);
            Assert.Equal(0.2f, Alpha(icon), 3);
            Assert.True(fade.mEnded);
            Assert.Equal(0.5f, slider.value, 3);
            Assert.False(move.mEnded);
        }

        [Theory]
        [InlineData(UETweener.Style.Once, 0.25f, 6, 0.5f)]
        [InlineData(UETweener.Style.Loop, 0f, 10, 0.25f)]
        [InlineData(UETweener.Style.PingPong, 0f, 10, 0.75f)]
        [InlineData(UETweener.Style.PingPong, 0f, 18, 0.25f)]
        public void StylesAndDelayMoveTheFactor(UETweener.Style style, float delay, int frames, float value) {
            Build();
            var tw = slider.gameObject.AddComponent<UETweenSlider>();
            tw.from = 0;
            tw.style = style;
            tw.delay = delay;
            Step(frames);
            // From 0 with the slider tween's own settings: Once with a 0.25 s delay runs four of
            // its six Steps and reaches 0.5. Loop wraps, so ten Steps gives 0.25. PingPong rises
            // to 1 by eight Steps and then falls, giving 0.75 at ten and 0.25 at eighteen on its
            // way back up.
            Assert.Equal(value, slider.value, 3);
            Assert.True(tw.enabled);
            Assert.False(tw.mEnded);
        }

        /// <summary>
        /// A's onFinished starts C; the callback waits for A, B and C. C then starting A lists each once.
        /// </summary>
        [Fact]
        public void GroupCallsBackOnceAfterTheChain() {
            Build();
            var a = panel.gameObject.AddComponent<UETweenAlpha>();
            var b = slider.gameObject.AddComponent<UETweenSlider>();
            var c = list.gameObject.AddComponent<UETweenLayoutGroup>();
            foreach (var t in new UETweener[] { a, b, c }) t.enabled = false;
            a.duration = 0.5f;
            // A's onFinished calls ResetPlay on C by name, so C starts only when A finishes after
            // four Steps.
            a.onFinished.Add(new EventDelegate { target = c, methodName = "ResetPlay" });
            var group = panel.parent.gameObject.AddComponent<UETweenGroup>();
            group.tweeners = new UETweener[] { a, b };
            int calls = 0;
            // PlayAll plays A and B and waits for the whole chain. B ends at eight Steps and C,
            // started at four, ends at twelve, and only then is the callback called, once.
            group.PlayAll(() => calls++);
            Step(11);
            Assert.True(b.mEnded);
            Assert.True(c.enabled);
            Assert.Equal(0, calls);
            Step();
            Assert.True(c.mEnded);
            Assert.Equal(1, calls);
            Step(8);
            Assert.Equal(1, calls);
            // A second PlayAll repeats the chain and adds one call, and only when the chain has
            // ended.
            group.PlayAll(() => calls++);
            Step(10);
            Assert.Equal(1, calls);
            Step();
            Assert.Equal(2, calls);
            // With C restarting A the chain becomes a cycle, yet the checked list holds each
            // tweener once, and SearchTweeners lists a, b and c in order.
            c.onFinished.Add(new EventDelegate { target = a, methodName = "ResetPlay" });
            group.PlayAll();
            Assert.Equal(3, group.lstCheckTweeners.Count);
            group.SearchTweeners();
            Assert.Equal(new UETweener[] { a, b, c }, group.tweeners);
        }
    }
}
