/*
 * Drives UEController playback through SceneTest frames. Build fills c0 with three tabs, and Host
 * attaches the controller to an inactive Root and then activates it. Each test then steps frames
 * and asserts Panel's active state, Icon's position, the sounds heard and the completion count.
 * The timing asserts assume about eight Steps per second, so tab1's 0.5 s delay spans four Steps
 * and Icon's 1 s move spans eight. Play, RePlay, Revert, EndImmediately and the action lookups are
 * checked against one running or finished play.
 */
using System.Collections.Generic;
using System.Linq;
using DRABELIA;
using UnityEngine;
using Xunit;

namespace UE.Tests {
    /// <summary>
    /// Timeline scenes: a UEControllerData whose c0 holds the given tab0, and a Root under a Canvas
    /// holding the named children, built as Unity loads it (the controller is filled in on the
    /// inactive Root, which is then activated).
    /// </summary>
    public abstract class TimelineScene : SceneTest {
        protected static UIActionData Act(UIActionType type, string path) => new UIActionData { actionType = type, gameObjectPath = path };

        /// <summary>
        /// Only c0's first tab is filled here; indexing [0] twice assumes a fresh UEControllerData
        /// already holds one controller with one tab.
        /// </summary>
        protected static UEControllerData Data(AutoPlayTimingType autoPlay, params UIActionData[] tab0) {
            var data = ScriptableObject.CreateInstance<UEControllerData>();
            data.controllerData[0].autoPlayType = autoPlay;
            data.controllerData[0].controllerTabData[0].uiActionData = tab0.ToList();
            return data;
        }

        /// <summary>
        /// Root is deactivated before the children and the controller are added, so
        /// ueControllerData is set before the controller's Awake runs. Activating Root last then
        /// starts it with its data in place.
        /// </summary>
        protected static UEController Host(UEControllerData data, params string[] children) {
            var root = UI("Root", Canvas());
            root.gameObject.SetActive(false);
            foreach (var c in children) UI(c, root);
            var controller = root.gameObject.AddComponent<UEController>();
            controller.ueControllerData = data;
            root.gameObject.SetActive(true);
            return controller;
        }
    }

    public class TimelineTests : TimelineScene {
        Transform root, panel, icon;
        UEController controller;
        /// <summary>
        /// Counts c0's completion callbacks, so a real second play (2) can be told from a call that
        /// did nothing (1).
        /// </summary>
        int completed;

        /// <summary>
        /// c0: tab0 hides Panel twice; tab1, 0.5 s later, moves Icon to (100,0,0) over 1 s, plays
        /// "whoosh" and hides Panel; tab2 is ignored and would grey Icon.
        /// </summary>
        void Build(AutoPlayTimingType autoPlay) {
            var data = Data(autoPlay, Act(UIActionType.Display, "Panel"), Act(UIActionType.Display, "Panel"));
            var c0 = data.controllerData[0];
            // AddControllerTabData appends tab1 after tab0; the name argument is left empty.
            c0.AddControllerTabData("");
            c0.controllerTabData[1].delayTime = 0.5f;
            c0.controllerTabData[1].uiActionData = new List<UIActionData> {
                new UIActionData { actionType = UIActionType.Position, gameObjectPath = "Icon", posValue = new Vector3(100, 0, 0), byAnim = true, animTime = 1f },
                new UIActionData { actionType = UIActionType.PlayAudio, audioId = "whoosh" }, Act(UIActionType.Display, "Panel") };
            c0.AddControllerTabData("");
            c0.controllerTabData[2].ignore = true;
            // Indexing [0] relies on AddControllerTabData giving the new tab one action already.
            // Because tab2 is ignored, this grey setting must not reach Icon, which the Start and
            // Revert tests check.
            c0.controllerTabData[2].uiActionData[0] = new UIActionData { actionType = UIActionType.SetGray, gameObjectPath = "Icon", isGray = true };
            controller = Host(data, "Panel", "Icon");
            root = controller.transform;
            panel = root.Find("Panel");
            icon = root.Find("Icon");
            // UEEmpty supplies the isGray flag that the ignored tab would set.
            icon.gameObject.AddComponent<UEEmpty>();
            controller.GetController("c0").AddComplete(() => completed++);
        }

        [Fact]
        public void StartPlaysTheTabsInOrderToOnComplete() {
            CatchSounds();
            Build(AutoPlayTimingType.Start);
            Assert.True(panel.gameObject.activeSelf);
            // Start timing waits for a frame, so Panel stays shown until the first Step runs tab0.
            Step();
            Assert.False(panel.gameObject.activeSelf);
            // Four Steps in, tab1's 0.5 s delay has not ended, so there is no move yet and no
            // sound.
            Step(3);
            Assert.Equal(Vector3.zero, icon.localPosition);
            Assert.Equal("", sounds);
            // By the sixth Step tab1 has begun: the sound plays at once while the 1 s move is
            // still running, so the controller reports playing.
            Step(2);
            Assert.Equal("whoosh", sounds);
            Assert.True(controller.isPlaying());
            // After 18 Steps the move has landed, the sound was not repeated, c0 completed once,
            // and the ignored tab2 left Icon ungrey.
            Step(12);
            Assert.Equal(new Vector3(100, 0, 0), icon.localPosition);
            Assert.Equal("whoosh", sounds);
            Assert.Equal(1, completed);
            Assert.False(icon.GetComponent<UEEmpty>().isGray);
            Assert.False(controller.isPlaying());
        }

        [Theory]
        [InlineData(AutoPlayTimingType.None, false, false)]
        [InlineData(AutoPlayTimingType.Awake, true, false)]
        [InlineData(AutoPlayTimingType.OnEnable, true, true)]
        public void AutoPlayAtAwakeOrEachEnable(AutoPlayTimingType type, bool atAwake, bool onReEnable) {
            Build(type);
            // Awake and OnEnable timings play tab0 while Host activates Root, so Panel is already
            // hidden; None leaves it shown.
            Assert.Equal(!atAwake, panel.gameObject.activeSelf);
            Step(16);
            // Showing Panel and re-enabling Root shows which timing plays again: only OnEnable
            // hides Panel a second time.
            panel.gameObject.SetActive(true);
            root.gameObject.SetActive(false);
            root.gameObject.SetActive(true);
            Assert.Equal(!onReEnable, panel.gameObject.activeSelf);
        }

        /// <summary>
        /// After a full play with Panel shown again: Play hides Panel and leaves Icon; RePlay first
        /// reverts Icon to (0,0,0); a bad name or index does nothing.
        /// </summary>
        [Theory]
        [InlineData("Play", "c0", true, false)]
        [InlineData("Play", 0, true, false)]
        [InlineData("PlayAll", null, true, false)]
        [InlineData("RePlay", "c0", true, true)]
        [InlineData("RePlay", 0, true, true)]
        [InlineData("RePlayAll", null, true, true)]
        [InlineData("Play", "x", false, false)]
        [InlineData("RePlay", 1, false, false)]
        public void PlayAndRePlayByNameAndIndex(string call, object arg, bool plays, bool reverts) {
            Build(AutoPlayTimingType.Start);
            Step(16);
            panel.gameObject.SetActive(true);
            // GetMethod picks the overload by argument types: a string selects the by-name
            // overload, a boxed int the by-index one, and no arguments the All variants.
            var args = arg == null ? new object[0] : new[] { arg };
            typeof(UEController).GetMethod(call, args.Select(a => a.GetType()).ToArray()).Invoke(controller, args);
            // When the call plays, tab0 runs in the call's own frame, so Panel hides at once. The
            // name "x" and index 1 match no controller here, so Panel stays shown.
            Assert.Equal(!plays, panel.gameObject.activeSelf);
            // RePlay reverts before it plays, putting Icon back at zero right away; Play starts
            // from where the first play left Icon.
            Assert.Equal(reverts ? Vector3.zero : new Vector3(100, 0, 0), icon.localPosition);
            Step(16);
            Assert.Equal(new Vector3(100, 0, 0), icon.localPosition);
            // Sixteen more Steps finish any new play, so Icon ends at (100,0,0) either way, and
            // the count is 2 only when the call played.
            Assert.Equal(plays ? 2 : 1, completed);
        }

        /// <summary>
        /// Revert undoes back to front, so Panel shows as before tab0, and leaves the ignored tab's
        /// Icon alone.
        /// </summary>
        [Fact]
        public void RevertIsRefusedWhilePlayingAndRestoresAfter() {
            Build(AutoPlayTimingType.Start);
            // Six Steps in, tab1 is still moving Icon, so Revert is refused with an error and
            // leaves Panel hidden and Icon off zero.
            Step(6);
            controller.Revert();
            Assert.Contains("Error: UEController正在播放中，不可Revert!", log.ToString());
            Assert.False(panel.gameObject.activeSelf);
            Assert.NotEqual(Vector3.zero, icon.localPosition);
            Step(12);
            // Icon is greyed by hand after the play. Revert must keep that grey, because tab2 is
            // ignored.
            icon.GetComponent<UEEmpty>().isGray = true;
            controller.Revert();
            // Undoing back to front restores Panel to shown, its state before tab0 hid it, and
            // moves Icon back to zero.
            Assert.True(panel.gameObject.activeSelf);
            Assert.Equal(Vector3.zero, icon.localPosition);
            Assert.True(icon.GetComponent<UEEmpty>().isGray);
            // The second Revert adds no refusal, so exactly one log line carries it.
            Assert.Single(log.ToString().Split('\n'), l => l.Contains("不可Revert"));
        }

        /// <summary>
        /// EndImmediately in the frame the tab opens (its timer still queued), later in its delay, or
        /// while its actions run.
        /// </summary>
        [Theory]
        [InlineData(1)]
        [InlineData(2)]
        [InlineData(6)]
        public void EndImmediatelyRunsTheTabOnce(int frames) {
            CatchSounds();
            Build(AutoPlayTimingType.Start);
            // One Step opens tab1 with its timer still queued, two lands inside its 0.5 s delay,
            // and six falls during the move.
            Step(frames);
            // In all three cases the sound is heard right after the call. The later Steps check
            // that the move still lands, that neither the sound nor the completion repeats, and
            // that play stops.
            controller.GetController("c0").EndImmediately();
            Assert.Equal("whoosh", sounds);
            Step(9);
            Assert.Equal(new Vector3(100, 0, 0), icon.localPosition);
            Step(8);
            Assert.Equal("whoosh", sounds);
            Assert.Equal(1, completed);
            Assert.False(controller.isPlaying());
        }

        [Fact]
        public void ActionParamAndSoundFunctionChangeThePlay() {
            CatchSounds();
            Build(AutoPlayTimingType.None);
            // With autoplay None, Panel is hidden by hand. The parameter set on tab0's second
            // Display makes Play leave Panel shown.
            panel.gameObject.SetActive(false);
            string mine = "";
            controller.SetPlayAudioFanc(s => mine += s);
            controller.SetCtrlActionParam("c0", 0, 1, true);
            controller.Play("c0");
            Assert.True(panel.gameObject.activeSelf);
            Step(6);
            // The function given to SetPlayAudioFanc receives the sound in place of the catcher
            // behind sounds, which stays empty.
            Assert.Equal("whoosh", mine);
            Assert.Equal("", sounds);
        }

        [Theory]
        [InlineData("c9", 0, 0, "Get UEController failed,ctrlName=c9")]
        [InlineData("c0", 3, 0, "Get ControllerTab failed,tabIndex=3")]
        [InlineData("c0", 1, 3, "Get UIAction failed,actionIndex=3")]
        public void GetUIActionLogsTheLevelThatFails(string ctrl, int tab, int action, string error) {
            Build(AutoPlayTimingType.None);
            // Tab1's second action is the audio action, which gives the success path a concrete
            // type to check.
            Assert.IsType<UIActionPlayAudio>(controller.GetUIAction("c0", 1, 1));
            // Each bad argument fails at its own level (controller, tab or action). The lookup
            // returns null and logs an error naming that level and the bad value.
            Assert.Null(controller.GetUIAction(ctrl, tab, action));
            Assert.Contains("Error: " + error, log.ToString());
        }
    }
}
