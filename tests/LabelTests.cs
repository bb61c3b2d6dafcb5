/*
 * Checks, for both the UEText and the UETMPText label, that colour tags in a label's text take the
 * label colour's alpha as a two-digit hex suffix once a frame has run, and that with rich text off
 * the tags are left as written. Each test builds one label on a fresh canvas through Label, sets
 * colour and text, steps a frame and compares the text read back.
 */
using DRABELIA;
using UnityEngine;
using Xunit;

namespace UE.Tests {
    public class LabelTests : SceneTest {
        /// <summary>
        /// Returns dynamic so one test body can set color and text on either component; the cast to
        /// UEElement gives the conditional expression one type for its two branches.
        /// </summary>
        static dynamic Label(bool tmp) {
            var go = UI("Label", Canvas()).gameObject;
            return tmp ? go.AddComponent<UETMPText>() : (UEElement)go.AddComponent<UEText>();
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void TagColoursTakeTheLabelAlphaByTheNextFrame(bool tmp) {
            var label = Label(tmp);
            label.color = new Color(1, 0, 0, 0.5f);
            label.text = "<color=#ff0000>Hi</color>";
            Step();
            // Alpha 0.5 comes out as 7F: 0.5 × 255 = 127.5 is kept as 127. The label's own colour
            // is not changed by this.
            Assert.Equal("<color=#ff00007F>Hi</color>", (string)label.text);
            Assert.Equal(new Color(1, 0, 0, 0.5f), (Color)label.color);
            label.color = Color.white;
            Step();
            Assert.Equal("<color=#ff0000FF>Hi</color>", (string)label.text);
            label.text = "<color=#abcdef>A</color>";
            Step();
            Assert.Equal("<color=#abcdefFF>A</color>", (string)label.text);
        }

        /// <summary>Two tags of one colour each take the alpha once; hex in plain text stays.</summary>
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void EachTagTakesTheAlphaOnce(bool tmp) {
            var label = Label(tmp);
            label.color = new Color(1, 1, 1, 0.5f);
            label.text = "<color=#ff0000>1</color>ff0000<color=#ff0000>2</color>";
            Step();
            Assert.Equal("<color=#ff00007F>1</color>ff0000<color=#ff00007F>2</color>", (string)label.text);
        }

        [Fact]
        public void WithoutRichTextTheTagsStayAsWritten() {
            var label = (UEText)Label(false);
            label.Text.supportRichText = false;
            label.color = new Color(1, 1, 1, 0.5f);
            label.text = "<color=#ff0000>Hi</color>";
            Step();
            Assert.Equal("<color=#ff0000>Hi</color>", label.text);
        }
    }
}
