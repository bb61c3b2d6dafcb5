using System.Collections.Generic;
using DRABELIA;
using UnityEngine;
using Xunit;

namespace UE.Tests {
    public class TimelineTests : SceneTest {
        RectTransform root, panel, icon;
        UEController controller;
        int completed;

        /// <summary>
        /// c0: tab0 hides Panel; tab1, 0.5 s later, moves Icon to (100,0,0) over 1 s and plays
        /// "whoosh"; tab2 is ignored and would grey Icon.
        /// </summary>
        UEControllerData TimelineData(AutoPlayTimingType autoPlay) {
            var data = ScriptableObject.CreateInstance<UEControllerData>();
            var c0 = data.controllerData[0];
            c0.autoPlayType = autoPlay;
            var hide = c0.controllerTabData[0].uiActionData[0];
            hide.actionType = UIActionType.Display;
            hide.gameObjectPath = "Panel";
            hide.isShow = false;
            c0.AddControllerTabData("");
            var tab1 = c0.controllerTabData[1];
            tab1.delayTime = 0.5f;
            var move = tab1.uiActionData[0];
            move.actionType = UIActionType.Position;
            move.gameObjectPath = "Icon";
            move.posValue = new Vector3(100, 0, 0);
            move.byAnim = true;
            move.animTime = 1f;
            tab1.uiActionData.Add(new UIActionData { actionType = UIActionType.PlayAudio, audioId = "whoosh" });
            c0.AddControllerTabData("");
            var tab2 = c0.controllerTabData[2];
            tab2.ignore = true;
            var grey = tab2.uiActionData[0];
            grey.actionType = UIActionType.SetGray;
            grey.gameObjectPath = "Icon";
            grey.isGray = true;
            return data;
        }

        /// <summary>
        /// Builds the scene as Unity loads it: the controller is filled in on an inactive object,
        /// which is then activated.
        /// </summary>
        void Build(AutoPlayTimingType autoPlay) {
            root = UI("Root", Canvas());
            root.gameObject.SetActive(false);
            panel = UI("Panel", root);
            icon = UI("Icon", root);
            icon.gameObject.AddComponent<UEEmpty>();
            controller = root.gameObject.AddComponent<UEController>();
            controller.ueControllerData = TimelineData(autoPlay);
            root.gameObject.SetActive(true);
            controller.GetController("c0").AddComplete(() => completed++);
        }

        [Fact]
        public void StartPlaysTheTabsInOrderToOnComplete() {
            CatchSounds();
            Build(AutoPlayTimingType.Start);
            Assert.True(panel.gameObject.activeSelf);
            Step();
            Assert.False(panel.gameObject.activeSelf);
            Step(3);
            Assert.Equal(Vector3.zero, icon.localPosition);
            Assert.Equal("", sounds);
            Step(2);
            Assert.Equal("whoosh", sounds);
            Assert.True(controller.isPlaying());
            Step(12);
            Assert.Equal(new Vector3(100, 0, 0), icon.localPosition);
            Assert.Equal("whoosh", sounds);
            Assert.Equal(1, completed);
            Assert.False(icon.GetComponent<UEEmpty>().isGray);
            Assert.False(controller.isPlaying());
        }
    }
}
