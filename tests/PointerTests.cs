/*
 * Drives UEPanel's click, pointer down and up, long press and drag actions through
 * CustomInputModule with simulated mouse input. Each action adds a tag to seen. Seen joins and
 * clears the list, so each assertion covers only the frames since the last one. Press puts the
 * mouse at the screen centre, where Panel's rect sits on a default canvas, and runs one frame.
 */
using System.Collections.Generic;
using DRABELIA;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace UE.Tests {
    public class PointerTests : SceneTest {
        static readonly Vector2 at = new Vector2(400, 300);
        readonly List<string> seen = new List<string>();

        string Seen() { var s = string.Join(" ", seen); seen.Clear(); return s; }

        static UEPanel Panel(Transform parent) {
            var rt = UI("Panel", parent);
            rt.gameObject.AddComponent<Image>();
            return rt.gameObject.AddComponent<UEPanel>();
        }

        static void Press(bool down) { Input.mousePosition = at; Input.SetMouseButton(0, down); Step(); }

        [Fact]
        public void ClickOnPanelCallsItsAction() {
            Events<CustomInputModule>();
            var panel = Panel(Canvas());
            panel.AddClickAction(() => seen.Add("click"));
            Step();
            Click(at);
            Assert.Equal("click", Seen());
        }

        /// <summary>Click, down and up in their three forms: added twice, called once; removed, not called. A press on
        /// a panel inside a Selectable leaves the selection (the GameObject form's argument) empty.</summary>
        [Fact]
        public void EachFormIsCalledOnceUntilRemoved() {
            Events<CustomInputModule>();
            var item = UI("Item", Canvas());
            // Because of the Selectable parent, the GameObject form reports null, as the first
            // assertion shows.
            item.gameObject.AddComponent<Selectable>();
            var p = Panel(item);
            UnityAction a = () => seen.Add("a");
            UnityAction<GameObject> g = go => seen.Add(go == null ? "null" : go.name);
            UnityAction<BaseEventData> d = e => seen.Add("d");
            // Each action is added twice, yet the assertions show that it runs once per event.
            for (int i = 0; i < 2; i++) {
                p.AddClickAction(a); p.AddClickAction(g); p.AddClickAction(d);
                p.AddPointerDownAction(a); p.AddPointerDownAction(g); p.AddPointerDownAction(d);
                p.AddPointerUpAction(a); p.AddPointerUpAction(g); p.AddPointerUpAction(d);
            }
            Press(true);
            Assert.Equal("a null d", Seen());
            Press(false);
            // The release runs the three forms twice, once for up and once for click.
            Assert.Equal("a null d a null d", Seen());
            p.RemoveClickAction(a); p.RemoveClickAction(g); p.RemoveClickAction(d);
            p.RemovePointerDownAction(a); p.RemovePointerDownAction(g); p.RemovePointerDownAction(d);
            p.RemovePointerUpAction(a); p.RemovePointerUpAction(g); p.RemovePointerUpAction(d);
            Click(at);
            Assert.Equal("", Seen());
        }

        [Fact]
        public void LongPressFiresEachIntervalWhileHeld() {
            Events<CustomInputModule>();
            var p = Panel(Canvas());
            // t0 is set after the press, so times holds seconds since the press on the unscaled
            // clock.
            float t0 = 0;
            int once = 0;
            var times = new List<float>();
            UnityAction tick = () => times.Add(Time.unscaledTime - t0);
            // Adding the same delegate again with 0.5 leaves one tick at 0.5 s intervals, as the
            // expected times show.
            p.AddLongPressAction(tick, 0.3f);
            p.AddLongPressAction(tick, 0.5f);
            p.AddLongPressAction(() => once++, 0.5f, true);
            Press(true);
            t0 = Time.unscaledTime;
            // Twelve frames of 0.125 s hold the press for 1.5 s, which gives ticks at 0.5, 1 and
            // 1.5; the once action fires a single time.
            Step(12);
            Press(false);
            Step(8);
            Assert.Equal(new[] { 0.5f, 1f, 1.5f }, times);
            Assert.Equal(1, once);
            // With tick removed, a second hold adds no times, and once reaches 2, one per press.
            p.RemoveLongPressAction(tick);
            Press(true);
            Step(12);
            Press(false);
            Assert.Equal(3, times.Count);
            Assert.Equal(2, once);
        }

        /// <summary>A drag that stays on the pressed panel keeps its click.</summary>
        [Fact]
        public void DragActionsInBothFormsRunUntilRemoved() {
            Events<CustomInputModule>();
            var p = Panel(Canvas());
            p.gameObject.AddComponent<UEDragHandler>();
            UnityAction b = () => seen.Add("b"), dr = () => seen.Add("d"), e = () => seen.Add("e");
            UnityAction<BaseEventData> B = x => seen.Add("B"), D = x => seen.Add("D"), E = x => seen.Add("E");
            for (int i = 0; i < 2; i++) {
                p.AddBeginDragAction(b); p.AddBeginDragAction(B);
                p.AddDragAction(dr); p.AddDragAction(D);
                p.AddEndDragAction(e); p.AddEndDragAction(E);
            }
            p.AddClickAction(() => seen.Add("c"));
            // Two moves of 10 px to the right, both still over the 100 px panel centred at at.
            var path = new[] { at + new Vector2(10, 0), at + new Vector2(20, 0) };
            Drag(at, path);
            // Begin drag, then each move's drag in both forms, then the click before end drag; the
            // doubled adds still run once.
            Assert.Equal("b B d D d D c e E", Seen());
            p.RemoveBeginDragAction(b); p.RemoveBeginDragAction(B);
            p.RemoveDragAction(dr); p.RemoveDragAction(D);
            p.RemoveEndDragAction(e); p.RemoveEndDragAction(E);
            Drag(at, path);
            Assert.Equal("c", Seen());
        }
    }
}
