/*
 * Checks how greying spreads from a UEEmpty parent to its UEImage, UERawImage, UEText and
 * UETMPText children, and that ungreying restores the exact materials and colours captured by
 * Build. Images take the shared grey material, text takes a grey colour, and TMP text takes a Gray
 * shader variant. An element's own grey and its parent's grey are tracked separately, so turning
 * one off leaves the other in force.
 */
using DRABELIA;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace UE.Tests {
    public class GreyTests : SceneTest {
        UEEmpty group;
        UEImage image;
        UERawImage raw;
        UEText text;
        UETMPText tmp;
        Material imageMat, rawMat, tmpMat;
        /// <summary>
        /// The one grey material both image kinds receive, which lets Assert.Same compare them.
        /// </summary>
        static Material Grey => UECacheTool.Instance().getGreyMaterial();

        void Build() {
            group = UI("Group", Canvas()).gameObject.AddComponent<UEEmpty>();
            image = UI("Image", group.transform).gameObject.AddComponent<UEImage>();
            raw = UI("Raw", group.transform).gameObject.AddComponent<UERawImage>();
            text = UI("Text", group.transform).gameObject.AddComponent<UEText>();
            text.color = Color.red;
            tmp = UI("TMP", group.transform).gameObject.AddComponent<UETMPText>();
            // Captured after Step, so these are the materials the elements hold once set up, and
            // restores must return these very instances.
            Step();
            imageMat = image.image.material;
            rawMat = raw.rawImage.material;
            tmpMat = tmp.Text.fontMaterial;
        }

        void AssertRestored() {
            Assert.Same(imageMat, image.image.material);
            Assert.Same(rawMat, raw.rawImage.material);
            Assert.Same(tmpMat, tmp.Text.fontMaterial);
            Assert.Equal(Color.red, text.color);
        }

        [Fact]
        public void ParentGreysItsChildrenAndRestoresThem() {
            Build();
            // Enabled before greying to show the grey TMP material keeps the outline keyword.
            tmpMat.EnableKeyword("OUTLINE_ON");
            group.SetGray(true, true);
            Step();
            Assert.Same(Grey, image.image.material);
            Assert.Same(Grey, raw.rawImage.material);
            // Red 1,0,0 turns into 0.299 on each channel.
            Assert.Equal(new Color(0.299f, 0.299f, 0.299f), text.color);
            // A new material on a Gray variant of the TMP shader, not the shared grey material.
            var grey = tmp.Text.fontMaterial;
            Assert.Equal("TextMeshPro/Distance Field Gray", grey.shader.name);
            Assert.True(grey.IsKeywordEnabled("OUTLINE_ON"));
            Assert.All(new UEElement[] { group, image, raw, text, tmp }, e => Assert.True(e.isGray));
            group.SetGray(false, true);
            Step();
            AssertRestored();
            Assert.All(new UEElement[] { group, image, raw, text, tmp }, e => Assert.False(e.isGray));
        }

        /// <summary>Own grey outlasts the parent's, in either order; a child the parent may not grey keeps its look.</summary>
        [Fact]
        public void OwnAndParentGreyCombine() {
            Build();
            group.SetGray(true, true);
            image.SetGray(true);
            tmp.SetGray(true);
            // Turning the parent's grey off leaves image and tmp grey through their own flag,
            // while raw, which had no own grey, is back to normal.
            group.SetGray(false, true);
            Assert.True(image.isGray);
            Assert.Same(Grey, image.image.material);
            Assert.NotSame(tmpMat, tmp.Text.fontMaterial);
            Assert.False(raw.isGray);
            image.SetGray(false);
            tmp.SetGray(false);
            AssertRestored();

            raw.SetGray(true);
            group.SetGray(true, true);
            // Raw's own grey, set first, survives the parent greying and ungreying.
            group.SetGray(false, true);
            Assert.Same(Grey, raw.rawImage.material);
            raw.SetGray(false);
            AssertRestored();

            // False keeps the grey on the parent only.
            group.SetGray(true, false);
            Assert.False(image.isGray);
            AssertRestored();
            // Turning children-greying on while the parent is grey greys the children at once;
            // turning it off restores them.
            group.BGrayWithChildren = true;
            Assert.True(text.isGray);
            Assert.Same(Grey, image.image.material);
            group.BGrayWithChildren = false;
            Assert.False(text.isGray);
            AssertRestored();
        }

        [Fact]
        public void GreyCopesWithBlackTextAndMobileShaders() {
            Build();
            text.color = Color.black;
            text.SetGray(true);
            text.SetGray(false);
            // Black text comes back black after a grey and ungrey pass.
            Assert.Equal(Color.black, text.color);
            var mobile = new Material(Shader.Find("TextMeshPro/Mobile/Distance Field"));
            var label = UI("Mobile", group.transform).gameObject.AddComponent<UETMPText>();
            // Set directly on a label that never ran Step, so the mobile shader maps to its own
            // Gray variant and is restored as the same instance.
            label.Text.fontMaterial = mobile;
            label.SetGray(true);
            Assert.Equal("TextMeshPro/Mobile/Distance Field Gray", label.Text.fontMaterial.shader.name);
            label.SetGray(false);
            Assert.Same(mobile, label.Text.fontMaterial);
        }
    }
}
