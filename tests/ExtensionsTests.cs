/*
 * Tests the Transform, GameObject, Component, Sprite and vector extension helpers against small
 * RectTransform trees built under a canvas. Names gives a parent's child names in order and is
 * used to check SetChildCount. The other checks cover paths and sizes, null-tolerant lookups,
 * listeners on a shared EventTrigger, and tolerance comparisons.
 */
using System.Collections.Generic;
using DRABELIA;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace UE.Tests {
    public class ExtensionsTests : SceneTest {
        static string Names(Transform t) {
            var names = new List<string>();
            for (int i = 0; i < t.childCount; i++) names.Add(t.GetChild(i).name);
            return string.Join(",", names);
        }

        [Fact]
        public void SetChildCountCopiesTheFirstChildAndKeepsOne() {
            var list = UI("List", Canvas());
            UI("Item", list, 0, 0, 50, 20);
            UI("Other", list);
            Step();
            // New children are copies of the first child, named with their index (Item_2, Item_3),
            // and keep its 50×20 size.
            list.SetChildCount(4);
            Step();
            Assert.Equal("Item,Other,Item_2,Item_3", Names(list));
            Assert.Equal(new Vector2(50, 20), ((RectTransform)list.GetChild(3)).sizeDelta);
            // A count of 0 still leaves the first child, and "Other" goes too. Names right after
            // the call shows the removal takes effect at once.
            list.SetChildCount(0);
            Assert.Equal("Item", Names(list));
            // With false the new child is created fresh and named child_<index> instead of being
            // copied.
            list.SetChildCount(2, false);
            Assert.Equal("Item,child_1", Names(list));
            // A parent with no children creates child_0.
            var empty = UI("Empty", null);
            empty.SetChildCount(1);
            Assert.Equal("child_0", Names(empty));
        }

        [Fact]
        public void PathAndSizeFollowTheParent() {
            var canvas = Canvas();
            var panel = UI("Panel", canvas, 0, 0, 400, 300);
            var button = UI("Button", panel, 0, 0, -20, -10);
            Assert.Equal("Canvas/Panel/Button", button.PathFromRoot());
            Assert.Equal("", ((Transform)null).PathFromRoot());
            button.anchorMin = Vector2.zero;
            button.anchorMax = Vector2.one;
            // Stretched anchors in a 400×300 parent with sizeDelta -20,-10 give a size of 380×290.
            Assert.Equal(new Vector2(380, 290), button.GetUISize());
            button.SetUISize(new Vector2(200, 100));
            // To be 200×100 inside 400×300 while stretched, sizeDelta must be 200-400, 100-300,
            // which is -200,-200.
            Assert.Equal(new Vector2(-200, -200), button.sizeDelta);
            Assert.Equal(new Vector2(800, 600), canvas.GetUISize());
            canvas.SetUISize(new Vector2(640, 480));
            Assert.Equal(new Vector2(640, 480), canvas.sizeDelta);
        }

        [Fact]
        public void FindersAnswerWhatIsThereElseNull() {
            var canvas = Canvas();
            var panel = UI("Panel", canvas);
            var button = UI("Button", panel).gameObject;
            var image = button.AddComponent<Image>();
            var ue = button.AddComponent<UEEmpty>();
            Assert.Same(ue, canvas.FindUEComponent<UEEmpty>("Panel/Button"));
            Assert.Same(ue, canvas.gameObject.FindUEComponent<UEEmpty>("Panel/Button"));
            Assert.Null(canvas.FindUEComponent<UEEmpty>("Panel/None"));
            Assert.Null(((Transform)null).FindUEComponent<UEEmpty>("Panel"));
            Assert.Same(image, canvas.gameObject.FindComponent<Image>("Panel/Button"));
            Assert.Null(canvas.FindComponent<Image>("None"));
            Assert.Same(panel.gameObject, canvas.FindGameObject("Panel"));
            // An empty or null path returns null instead of the root.
            Assert.Null(canvas.FindGameObject(""));
            Assert.Null(canvas.gameObject.FindGameObject(null));
            Assert.Null(canvas.gameObject.FindGameObject("None"));
            // Index 0 is panel's first child, the button holding the Image.
            Assert.Same(image, panel.GetChildComponent<Image>(0));
            Assert.False(canvas.gameObject.HasComponent<Image>());
            // The canvas has no Image itself; true extends the search to its children.
            Assert.True(canvas.HasComponent<Image>(true));
            Assert.True(canvas.gameObject.HasComponent(out Image found, true) && found == image);
            Assert.True(canvas.gameObject.HasComponent(out Image[] all, true) && all.Length == 1);
            // Once the button is inactive, its Image no longer counts.
            button.SetActive(false);
            Assert.False(canvas.gameObject.HasComponent<Image>(true));
            // Unity's built-in UI layer is 5, applied to the canvas and every descendant.
            canvas.gameObject.RecurSetLayer("UI");
            Assert.Equal(5, button.layer);
            Assert.Equal(5, panel.gameObject.layer);
            Assert.Equal(5, canvas.gameObject.layer);
        }

        /// <summary>A drag reaches the one entry per type; a removed listener no longer hears it.</summary>
        [Fact]
        public void TriggerListenersShareOneEntryPerType() {
            Events<CustomInputModule>();
            var target = UI("Target", Canvas()).gameObject;
            target.AddComponent<Image>();
            // Without UEDragHandler, CustomInputModule would drop the drag and the listeners would
            // never fire.
            target.AddComponent<UEDragHandler>();
            var image = target.GetComponent<Image>();
            string heard = "";
            UnityAction<BaseEventData> a = d => heard += "a", b = d => heard += "b";
            image.AddTriggerListener(EventTriggerType.Drag, a);
            image.AddTriggerListener(EventTriggerType.Drag, b);
            image.AddTriggerListener(EventTriggerType.EndDrag, a);
            // Both Drag listeners share one entry, and EndDrag gets a second.
            Assert.Equal(2, target.GetComponent<EventTrigger>().triggers.Count);
            image.RemoveTriggerListener(EventTriggerType.Drag, a);
            // A canvas with no EventTrigger accepts the removal without error.
            Canvas().RemoveTriggerListener(EventTriggerType.Drag, a);
            Drag(new Vector2(400, 300), new Vector2(420, 300));
            // b comes from Drag and a from EndDrag; a no longer hears Drag.
            Assert.Equal("ba", heard);
        }

        [Fact]
        public void SpriteAndVectorHelpers() {
            var texture = new Texture2D(64, 32);
            // The sprite spans the whole texture.
            var sprite = texture.CreateSprite();
            Assert.Same(texture, sprite.texture);
            Assert.Equal(new Rect(0, 0, 64, 32), sprite.rect);
            Assert.Equal(new Vector2(0.5f, 0.5f), sprite.pivot);
            var v = new Vector3(1, 2, 3);
            var w = new Vector2(1, 2);
            // Differences near 1e-7 count as equal; a 0.1 difference does not.
            Assert.True(v.Approximately(new Vector3(1, 2, 3.0000001f)) && w.Approximately(new Vector2(1.0000001f, 2)));
            Assert.False(v.Approximately(new Vector3(1, 2, 3.1f)) || w.Approximately(new Vector2(1, 2.1f)));
        }
    }
}
