/*
 * Covers the authoring side of UEControllerData and UIControllerData: automatic names that fill
 * the lowest free cN or tabN, refusal of duplicate names with a logged error, tab swaps with
 * neighbours, and a curve surviving SerializeAnimationCurve. The first test also plays authored
 * data through Host, showing that the edited tab order is the order the runtime controller runs.
 */
using System.Linq;
using DRABELIA;
using UnityEngine;
using Xunit;

namespace UE.Tests {
    public class AuthoringTests : TimelineScene {
        /// <summary>
        /// c1 is added by auto name; its tab1 (show Panel) is moved above tab0 (hide Panel). c0,
        /// its name cleared, is skipped.
        /// </summary>
        [Fact]
        public void AuthoredControllerPlaysTabsInTheirNewOrder() {
            var data = ScriptableObject.CreateInstance<UEControllerData>();
            // An empty name takes the lowest free auto name, c1, since a fresh asset already holds
            // c0.
            data.AddControllerData("");
            var c1 = data.GetControllerData("c1");
            // Indexing [0] works because a new controller starts with one tab holding one action
            // slot.
            c1.controllerTabData[0].uiActionData[0] = Act(UIActionType.Display, "Panel");
            c1.AddControllerTabData("");
            c1.controllerTabData[1].uiActionData[0] = new UIActionData { actionType = UIActionType.Display, gameObjectPath = "Panel", isShow = true };
            // Tabs now run show then hide, so the panel ends inactive after playing c1.
            c1.MoveTabUp(1);
            data.controllerData[0].ctrlName = "";
            var controller = Host(data, "Panel");
            var panel = controller.transform.Find("Panel");
            controller.Play("c1");
            Step();
            Assert.False(panel.gameObject.activeSelf);
            Assert.Equal("tab1", controller.GetController("c1").GetTab(0).name);
        }

        [Fact]
        public void ControllerNamesFillTheLowestGapAndRefuseDuplicates() {
            var data = ScriptableObject.CreateInstance<UEControllerData>();
            // A fresh asset starts with exactly one controller, named c0.
            Assert.Equal("c0", data.controllerData.Single().ctrlName);
            Assert.True(data.AddControllerData("c2"));
            // The lowest unused cN is c1, the gap left by adding c2 explicitly.
            Assert.Equal("c1", data.GetAutoCtrlName());
            Assert.True(data.AddControllerData(""));
            Assert.Equal("c3", data.GetAutoCtrlName());
            // A duplicate returns false and logs an error line naming c1, rather than renaming the
            // new entry.
            Assert.False(data.AddControllerData("c1"));
            Assert.Contains("Error: 添加控制器名称重复：c1", log.ToString());
            // Names fill gaps, but entries stay in insertion order.
            Assert.Equal("c0,c2,c1", string.Join(",", data.controllerData.Select(c => c.ctrlName)));
        }

        [Fact]
        public void TabsAreNamedLikeControllersAndSwapWithNeighbours() {
            var c = new UIControllerData();
            Assert.True(c.AddControllerTabData("tab2"));
            Assert.True(c.AddControllerTabData(""));
            Assert.False(c.AddControllerTabData("tab2"));
            Assert.Contains("Error: 添加页签名称重复：tab2", log.ToString());
            string Names() => string.Join(",", c.controllerTabData.Select(t => t.tabName));
            Assert.Equal("tab0,tab2,tab1", Names());
            // Moving the first tab up or the last tab down is ignored.
            c.MoveTabUp(0);
            c.MoveTabDown(2);
            Assert.Equal("tab0,tab2,tab1", Names());
            // Moving index 2 up swaps it with index 1.
            c.MoveTabUp(2);
            Assert.Equal("tab0,tab1,tab2", Names());
            c.MoveTabDown(0);
            Assert.Equal("tab1,tab0,tab2", Names());
        }

        [Fact]
        public void SerializedCurveKeepsItsKeys() {
            var curve = new AnimationCurve(new Keyframe(0, 0, 0, 4), new Keyframe(0.3f, 1, -1, 2), new Keyframe(1, 0.5f, 0, 0));
            var ser = new SerializeAnimationCurve();
            // A default SerializeAnimationCurve already holds two keys.
            Assert.Equal(2, ser.AnimCurve.keys.Length);
            ser.AnimCurve = curve;
            var back = ser.AnimCurve;
            Assert.Equal(3, back.keys.Length);
            for (float x = 0; x <= 1; x += 0.1f) Assert.Equal(curve.Evaluate(x), back.Evaluate(x), 5);
            // The middle key keeps its -1 in-tangent, so tangents survive the round trip as well
            // as the sampled values.
            Assert.Equal(-1, back.keys[1].inTangent);
        }
    }
}
