/*
 * Exercises UIActionPlayAnimation through UIActionFactory, checking what each animation type sets
 * when it starts, when it ends and after Revert, and how delay, loops, ease, a custom curve, an id
 * and paused play change the timing. Actions are built by Anim from a UIActionData that each test
 * adjusts, then played with a completion callback that appends to the shared ended list. That list
 * lets a test assert both whether an action finished and in what order. Values are read between
 * Step calls, so each assertion is tied to a point in the tween.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using DRABELIA;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using A = DRABELIA.UEAnimationType;

namespace UE.Tests {
    public class AnimationTests : TimelineScene {
        /// <summary>
        /// Completion order across every action played in one test; the DelayLoops test compares it
        /// as an ordered sequence.
        /// </summary>
        readonly List<UIAction> ended = new List<UIAction>();

        /// <summary>
        /// Builds the data with PlayAnimation and the given target, lets set adjust any field, and
        /// casts the factory result. With play false the caller must call DoAction itself, as the
        /// paused case does after clearing autoPlay.
        /// </summary>
        UIActionPlayAnimation Anim(GameObject go, A type, Action<UIActionData> set = null, bool play = true) {
            var d = new UIActionData { actionType = UIActionType.PlayAnimation, go = go, animationType = type };
            set?.Invoke(d);
            var a = (UIActionPlayAnimation)UIActionFactory.CreateUIAction(d);
            if (play) a.DoAction(() => ended.Add(a));
            return a;
        }

        /// <summary>
        /// "0.##" rounds to two decimals and drops trailing zeros, so 1.0 prints as "1", 0.5 as
        /// "0.5", and float noise such as 0.99999 still prints as "1".
        /// </summary>
        static string F(Vector3 v) => $"{v.x:0.##},{v.y:0.##},{v.z:0.##}";
        static string F(Color c) => $"{c.r:0.##},{c.g:0.##},{c.b:0.##},{c.a:0.##}";

        [Fact]
        public void TimelineMovesByAnOffsetThenReverts() {
            // MoveBy with xFloat 5 is an offset from wherever the icon is when the timeline
            // starts, not an absolute target.
            var controller = Host(Data(AutoPlayTimingType.Start, new UIActionData { actionType = UIActionType.PlayAnimation,
                gameObjectPath = "Icon", animationType = A.LocalMove, moveType = MoveType.MoveBy, xFloat = 5 }), "Icon");
            var icon = controller.transform.Find("Icon");
            // Set after Host but before the first Step; ending at 15 (10 + 5) and reverting to 10
            // show the start value is taken when play begins.
            icon.localPosition = new Vector3(10, 0, 0);
            Step(5);
            // Strictly between 10 and 15, so the move is mid-way and the controller still reports
            // playing.
            Assert.InRange(icon.localPosition.x, 10.1f, 14.9f);
            Assert.True(controller.isPlaying());
            Step(5);
            Assert.Equal(new Vector3(15, 0, 0), icon.localPosition);
            Assert.False(controller.isPlaying());
            controller.Revert();
            Assert.Equal(new Vector3(10, 0, 0), icon.localPosition);
        }

        /// <summary>
        /// Each type: its value right after DoAction (a custom begin value is set at once), at the
        /// end of 1 s, and after Revert.
        /// </summary>
        [Fact]
        public void EachTypeRunsFromItsBeginToItsEndAndReverts() {
            // values holds three fields split on '|': the read right after DoAction, the read once
            // the tween has ended, and the read after Revert. Each call reverts, so the next Check
            // starts from the original state.
            void Check(Component c, A type, Action<UIActionData> set, Func<string> read, string values) {
                var a = Anim(c.gameObject, type, set);
                var v = values.Split('|');
                Assert.Equal(v[0], read());
                Step(9);
                Assert.Equal(v[1], read());
                Assert.Contains(a, ended);
                a.Revert();
                Assert.Equal(v[2], read());
            }
            var t = UI("T", Canvas());
            t.localPosition = new Vector3(1, 1, 0);
            Func<string> pos = () => F(t.localPosition), scale = () => F(t.localScale);
            Check(t, A.LocalMove, d => { d.customBeginValue = true; d.beginValueV3 = new Vector3(4, 0, 0); d.endValueV3 = new Vector3(8, 2, 0); }, pos, "4,0,0|8,2,0|1,1,0");
            // The offset is added to the custom begin value: 10 + 5 gives 15, and the original 1,1
            // plays no part until Revert.
            Check(t, A.LocalMove, d => { d.moveType = MoveType.MoveBy; d.customBeginValue = true; d.beginValueV3 = new Vector3(10, 3, 0); d.xFloat = 5; }, pos, "10,3,0|15,3,0|1,1,0");
            t.localRotation = Quaternion.Euler(0, 0, 30);
            Check(t, A.LocalRotate, d => { d.customBeginValue = true; d.beginValueV3 = new Vector3(0, 0, 10); d.endValueV3 = new Vector3(0, 0, 90); },
                () => F(t.localRotation.eulerAngles), "0,0,10|0,0,90|0,0,30");
            // customBeginValue is on but beginValueV3 is left at its default, so the scale starts
            // from 0,0,0.
            Check(t, A.Scale, d => { d.customBeginValue = true; d.endValueV3 = new Vector3(2, 3, 1); }, scale, "0,0,0|2,3,1|1,1,1");
            // With optionalBool0 the float fields drive a uniform scale: 0.5 on every axis at
            // start, 2 on every axis at the end.
            Check(t, A.Scale, d => { d.customBeginValue = d.optionalBool0 = true; d.beginValudeFloat = 0.5f; d.endValueFloat = 2; }, scale, "0.5,0.5,0.5|2,2,2|1,1,1");
            var image = UI("I", t).gameObject.AddComponent<Image>();
            var text = UI("X", t).gameObject.AddComponent<Text>();
            foreach (Graphic g in new Graphic[] { image, text }) {
                Check(g, A.Color, d => { d.customBeginValue = true; d.beginValueColor = Color.black; d.endValueColor = new Color(1, 0, 0, 1); }, () => F(g.color), "0,0,0,1|1,0,0,1|1,1,1,1");
                // No endValueFloat is set, so the fade runs to its default of 0 alpha while the
                // RGB channels stay white.
                Check(g, A.Fade, d => { d.customBeginValue = true; d.beginValudeFloat = 0.5f; }, () => F(g.color), "1,1,1,0.5|1,1,1,0|1,1,1,1");
            }
            var group = image.gameObject.AddComponent<CanvasGroup>();
            group.alpha = 0.8f;
            // With a CanvasGroup on the object the fade moves the group's alpha from its current
            // 0.8, and the Image's own alpha stays at 1.
            Check(group, A.Fade, d => d.endValueFloat = 0.2f, () => $"{group.alpha:0.##},{image.color.a}", "0.8,1|0.2,1|0.8,1");
            text.text = "";
            // "|Hello|" splits into "", "Hello", "": the text starts empty, becomes Hello, and
            // Revert empties it again.
            Check(text, A.Text, d => d.endValueString = "Hello", () => text.text, "|Hello|");
            text.text = "0";
            Check(text, A.TextNum, d => d.optionalInt0 = 10, () => text.text, "0|10|0");
            var slider = UI("S", t).gameObject.AddComponent<Slider>();
            slider.value = 0.2f;
            Check(slider, A.Slider, d => d.endValueFloat = 0.9f, () => $"{slider.value:0.##}", "0.2|0.9|0.2");
        }

        [Theory]
        [InlineData(A.ShakePosition)]
        [InlineData(A.ShakeRotation)]
        [InlineData(A.ShakeScale)]
        public void ShakesEndWhereTheyBegan(A type) {
            var t = UI("T", Canvas(), 30, 40);
            t.localRotation = Quaternion.Euler(0, 0, 10);
            var a = Anim(t.gameObject, type, d => { d.endValueV3 = type == A.ShakeRotation ? new Vector3(0, 0, 20) : new Vector3(20, 20, 20); d.optionalInt0 = 10; d.optionalFloat0 = 90; d.optionalBool1 = true; });
            Step(9);
            // Each shake must settle exactly on the pre-shake anchored position, the 10° z
            // rotation and unit scale. Vector2's ToString prints two decimals.
            Assert.Equal("(30.00, 40.00)|0,0,10|1,1,1", $"{t.anchoredPosition}|{F(t.localRotation.eulerAngles)}|{F(t.localScale)}");
            Assert.Contains(a, ended);
        }

        /// <summary>
        /// Each moves from x 0 to 10 over 1 s: delay 0.5 s; 2 loops Yoyo; Linear; a custom curve at
        /// 1 by half time; paused (autoPlay false).
        /// </summary>
        [Fact]
        public void DelayLoopsEaseCurveIdAndAutoPlay() {
            var canvas = Canvas();
            // Every mover goes from its default x of 0 to 10; set supplies the one option under
            // test.
            UIActionPlayAnimation Move(string name, Action<UIActionData> set, bool play = true) =>
                Anim(UI(name, canvas).gameObject, A.LocalMove, d => { d.endValueV3 = new Vector3(10, 0, 0); set(d); }, play);
            var delayed = Move("D", d => { d.delay = 0.5f; d.id = "d1"; });
            var yoyo = Move("Y", d => { d.loops = 2; d.loopType = LoopType.Yoyo; });
            var linear = Move("L", d => d.easeType = Ease.Linear);
            // The curve reaches 1 at time 0.5, so this mover arrives at 10 after half the
            // duration.
            var curved = Move("C", d => { d.easeType = Ease.INTERNAL_Custom; d.easeCurve.AnimCurve = AnimationCurve.Linear(0, 0, 0.5f, 1); });
            var paused = Move("P", d => { }, false);
            // Cleared before DoAction, so the tween is created but not started.
            paused.autoPlay = false;
            paused.DoAction(() => ended.Add(paused));
            Assert.Equal("d1", delayed.tween.id);
            // The linear mover at 5 of 10 shows this covers half of the 1 s. The delayed mover is
            // still at 0 because its 0.5 s delay has just run out.
            Step(4);
            Assert.Equal("0|5|10", $"{canvas.Find("D").localPosition.x}|{canvas.Find("L").localPosition.x:0.##}|{canvas.Find("C").localPosition.x:0.##}");
            // The curved mover already sits at 10 but only completes when its full duration ends.
            Assert.DoesNotContain(curved, ended);
            Step(4);
            Assert.Equal(10, canvas.Find("Y").localPosition.x, 3);
            // Linear and curved finish together at the end of 1 s. Yoyo has only finished its
            // first loop, at 10.
            Assert.Equal(new UIAction[] { linear, curved }, ended);
            Step(4);
            // The delayed mover ends at 1.5 s, which is 0.5 s of delay plus 1 s of movement.
            Assert.Equal(10, canvas.Find("D").localPosition.x);
            Step(4);
            Assert.Equal(0, canvas.Find("Y").localPosition.x, 3);
            // Yoyo's second loop returns to 0 at 2 s and finishes last.
            Assert.Equal(new UIAction[] { linear, curved, delayed, yoyo }, ended);
            Assert.Equal(0, canvas.Find("P").localPosition.x);
            // The paused tween stays active at x 0 and never completes.
            Assert.True(paused.tween.active);
            // The canvas has no Graphic to colour, so the action completes at once inside
            // DoAction.
            var none = Anim(canvas.gameObject, A.Color);
            Assert.Contains(none, ended);
        }
    }
}
