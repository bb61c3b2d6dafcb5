/*
 * Checks UETimerManager's keyed and unkeyed DelayInvoke and its handle-based WaitForInvoke against
 * frame Steps, with the asserts treating eight Steps as one second. A key is unique while its task
 * is pending, and a throwing callback is logged without stopping the others. Cancels stop tasks
 * and free their keys, and a timeScale of zero holds every timer.
 */
using DRABELIA;
using UnityEngine;
using Xunit;

namespace UE.Tests {
    public class TimerTests : SceneTest {
        /// <summary>
        /// Each callback appends a letter here, so the number and kind of runs can be read from one
        /// string.
        /// </summary>
        string ran = "";

        void Mark(string s) { ran += s; }

        [Fact]
        public void DelayInvokeRunsOnceAfterItsDelay() {
            UETimerManager.Instance.DelayInvoke("a", 1, () => Mark("a"));
            // Seven Steps fall just short of the 1 s delay; the eighth runs the task, and later
            // Steps do not run it again.
            Step(7);
            Assert.Equal("", ran);
            Step();
            Assert.Equal("a", ran);
            Step(8);
            Assert.Equal("a", ran);
        }

        /// <summary>
        /// A duplicate key is dropped with an error; a throwing callback is logged and the rest run.
        /// </summary>
        [Fact]
        public void DuplicateKeyIsDroppedAndAThrowIsContained() {
            var timers = UETimerManager.Instance;
            timers.DelayInvoke("a", 0.5f, () => Mark("a"));
            // This reuses "a" while its first task is pending, so it is dropped with an error; its
            // shorter delay does not fire and "A" does not appear.
            timers.DelayInvoke("a", 0.25f, () => Mark("A"));
            timers.DelayInvoke("b", 0.5f, () => throw new System.InvalidOperationException("boom"));
            timers.DelayInvoke(0.5f, () => Mark("n"));
            Step();
            Assert.Contains("Error: ", log.ToString());
            Step(2);
            Assert.Equal("", ran);
            // At the fourth Step the 0.5 s tasks run. "a" and the unkeyed "n" both land, in an
            // order the test does not fix, and "b"'s exception is logged beside them.
            Step();
            Assert.Equal(2, ran.Length);
            Assert.Contains("a", ran);
            Assert.Contains("n", ran);
            Assert.Contains("Exception: System.InvalidOperationException: boom", log.ToString());
            Step(4);
            Assert.Equal(2, ran.Length);
        }

        /// <summary>
        /// A cancel stops a task, queued or a frame old; the key is free again once cancelled.
        /// </summary>
        [Fact]
        public void CancelStopsATaskAndFreesItsKey() {
            var timers = UETimerManager.Instance;
            timers.DelayInvoke("a", 0.5f, () => Mark("a"));
            timers.DelayInvoke("b", 0.5f, () => Mark("b"));
            // "b" is cancelled while still queued. "a" is cancelled a frame later, and its key
            // then takes a new task whose 0.5 s counts from that point, ending at the fifth Step.
            timers.CancelDelayInvoke("b");
            Step();
            timers.CancelDelayInvoke("a");
            timers.DelayInvoke("a", 0.5f, () => Mark("c"));
            Step(3);
            Assert.Equal("", ran);
            Step();
            Assert.Equal("c", ran);
            Assert.DoesNotContain("Error", log.ToString());
        }

        [Fact]
        public void WaitForInvokeRunsAfterItsTimeAndCancels() {
            var timers = UETimerManager.Instance;
            timers.WaitForInvoke(0.5f, () => Mark("g"));
            // WaitForInvoke returns a handle. Cancelling h after two Steps leaves only g to run at
            // the fourth.
            var h = timers.WaitForInvoke(0.5f, () => Mark("h"));
            Step(2);
            timers.CancelWaitForInvoke(h);
            Step();
            Assert.Equal("", ran);
            Step();
            Assert.Equal("g", ran);
            Step(4);
            Assert.Equal("g", ran);
        }

        [Fact]
        public void TimersHoldWhileTimeScaleIsZero() {
            var timers = UETimerManager.Instance;
            timers.DelayInvoke("a", 0.25f, () => Mark("a"));
            timers.WaitForInvoke(0.25f, () => Mark("w"));
            // With timeScale 0, eight Steps advance no timer time; after it returns to 1, two
            // Steps cover the 0.25 s and both tasks run.
            Time.timeScale = 0;
            Step(8);
            Assert.Equal("", ran);
            Time.timeScale = 1;
            Step(2);
            Assert.Equal(2, ran.Length);
        }
    }
}
