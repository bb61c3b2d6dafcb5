/*
 * Each test builds one controller whose tab 0 holds seven actions aimed at named children, runs or
 * plays that tab, and checks the children's state afterwards. The fields are reset by Build, so
 * each test calls it before using them. Host, Data, Act, Step, CatchSounds, log and sounds come
 * from TimelineScene. The tests cover what each action does, what Revert restores, how
 * SetCtrlActionParam changes an action's values, and what happens when a path finds no target.
 */
using DRABELIA;
using UnityEngine;
using Xunit;

namespace UE.Tests {
    public class ActionTests : TimelineScene {
        Transform panel, icon, effect;
        UEEmpty grey, touch;
        UEController controller;
        int completed;

        /// <summary>
        /// c0's tab0: hide Panel, move Icon to (5,5,0) at once, grey Grey, play "ding", play
        /// Effect, make Touch untouchable, an event; path, when given, replaces every target.
        /// </summary>
        void Build(AutoPlayTimingType autoPlay, string path = null) {
            controller = Host(Data(autoPlay, Act(UIActionType.Display, path ?? "Panel"),
                new UIActionData { actionType = UIActionType.Position, gameObjectPath = path ?? "Icon", posValue = new Vector3(5, 5, 0) },
                new UIActionData { actionType = UIActionType.SetGray, gameObjectPath = path ?? "Grey", isGray = true },
                new UIActionData { actionType = UIActionType.PlayAudio, audioId = "ding" },
                Act(UIActionType.PlayEffect, path ?? "Effect"), Act(UIActionType.Touch, path ?? "Touch"), Act(UIActionType.Event, path)),
                "Panel", "Icon", "Grey", "Effect", "Touch");
            var root = controller.transform;
            panel = root.Find("Panel");
            icon = root.Find("Icon");
            // The SetGray and Touch checks read isGray and isTouch from these added components.
            grey = root.Find("Grey").gameObject.AddComponent<UEEmpty>();
            effect = root.Find("Effect");
            // Effect gets a particle system and starts hidden, so the test can see PlayEffect both
            // show it and start it, and Revert hide it again.
            effect.gameObject.AddComponent<ParticleSystem>();
            effect.gameObject.SetActive(false);
            touch = root.Find("Touch").gameObject.AddComponent<UEEmpty>();
            // Touch starts touchable, so both the Touch action switching it off and Revert
            // switching it back on can be seen.
            touch.isTouch = true;
            // Counts completions of controller 0; one run of the tab must give exactly 1.
            controller.GetController(0).AddComplete(() => completed++);
        }

        [Fact]
        public void EachActionDoesItsPartAndRevertUndoesIt() {
            CatchSounds();
            Build(AutoPlayTimingType.Start);
            // With Start auto-play, a single Step runs the whole tab.
            Step();
            Assert.False(panel.gameObject.activeSelf);
            Assert.Equal(new Vector3(5, 5, 0), icon.localPosition);
            Assert.True(grey.isGray);
            Assert.Equal("ding", sounds);
            Assert.True(effect.gameObject.activeSelf);
            Assert.True(effect.GetComponent<ParticleSystem>().isPlaying);
            Assert.False(touch.isTouch);
            Assert.Contains("UIActionDataEvent", log.ToString());
            Assert.Equal(1, completed);
            controller.Revert();
            Assert.True(panel.gameObject.activeSelf);
            // Icon's starting position was zero, which Revert restores.
            Assert.Equal(Vector3.zero, icon.localPosition);
            Assert.False(grey.isGray);
            Assert.False(effect.gameObject.activeSelf);
            Assert.True(touch.isTouch);
            // Revert does not touch the sound log: it still holds only "ding".
            Assert.Equal("ding", sounds);
        }

        /// <summary>Revert gives a target back its own active flag, though its parent was hidden.</summary>
        [Fact]
        public void RevertKeepsTheTargetsOwnActiveFlag() {
            Build(AutoPlayTimingType.None);
            // Play runs while the controller is inactive, so Panel's parent is hidden while the
            // Display action hides Panel.
            controller.gameObject.SetActive(false);
            controller.Play(0);
            controller.gameObject.SetActive(true);
            controller.Revert();
            Assert.True(panel.gameObject.activeSelf);
        }

        [Fact]
        public void SetParamChangesWhatTheActionDoes() {
            CatchSounds();
            Build(AutoPlayTimingType.None);
            panel.gameObject.SetActive(false);
            // The action index follows Build's order: 0 Display, 1 Position, 2 SetGray, 3
            // PlayAudio. Each value here is the opposite of, or different from, Build's own.
            controller.SetCtrlActionParam("c0", 0, 0, true);
            controller.SetCtrlActionParam("c0", 0, 1, new Vector3(7, 0, 0));
            controller.SetCtrlActionParam("c0", 0, 2, false);
            controller.SetCtrlActionParam("c0", 0, 3, "dong");
            // Grey starts grey so that SetGray set to false can be seen clearing it.
            grey.isGray = true;
            controller.Play(0);
            Assert.True(panel.gameObject.activeSelf);
            Assert.Equal(new Vector3(7, 0, 0), icon.localPosition);
            Assert.False(grey.isGray);
            Assert.Equal("dong", sounds);
        }

        /// <summary>
        /// A path that finds nothing leaves only PlayAudio and Event; with no sound function the
        /// audio logs and the tab still ends.
        /// </summary>
        [Fact]
        public void MissingTargetsMakeNoActionAndSilentAudioStillEnds() {
            Build(AutoPlayTimingType.Start, "Nope");
            // Every other action has a path that finds nothing, so only these two remain, and they
            // close up to indices 0 and 1.
            Assert.Equal(2, controller.GetController(0).GetTab(0).openActions.Count);
            Assert.IsType<UIActionPlayAudio>(controller.GetUIAction("c0", 0, 0));
            Assert.IsType<UIActionEvent>(controller.GetUIAction("c0", 0, 1));
            Step();
            Assert.Contains("UEDelegate.OnPlayUISound未初始化", log.ToString());
            Assert.Equal(1, completed);
        }
    }
}
