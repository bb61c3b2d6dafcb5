/*
 * Checks the sounds and actions of UEToggle, UESlider, UEInputField and both dropdown wrappers,
 * built on Image-backed UI under a Canvas. Each control plays its own specific sound when one is
 * set and otherwise its soundKey, through the sound function behind sounds, which joins the names
 * with commas. An action added twice is held once, and a removed action gets no further values.
 */
using DRABELIA;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

namespace UE.Tests {
    public class ValueControlTests : SceneTest {
        /// <summary>
        /// The Image gives each control a graphic that clicks can hit.
        /// </summary>
        static T Control<T>(string name) where T : UEElement {
            var rt = UI(name, Canvas());
            rt.gameObject.AddComponent<Image>();
            return rt.gameObject.AddComponent<T>();
        }

        [Fact]
        public void AClickFlipsAToggleWithItsSoundAndActionOnce() {
            CatchSounds();
            Events<CustomInputModule>();
            var toggle = Control<UEToggle>("Toggle");
            toggle.soundKey = "tick";
            toggle.selectedSound = "on";
            int calls = 0;
            UnityAction<bool> count = on => calls++;
            // The same delegate added twice is held once, so one click gives one call.
            toggle.AddToggleAction(count);
            toggle.AddToggleAction(count);
            Step();
            Click(new Vector2(400, 300));
            Assert.True(toggle.isOn);
            Assert.Equal(1, calls);
            Assert.Equal("on", sounds);
            toggle.RemoveToggleAction(count);
            // Turning the toggle on plays selectedSound; turning it off, with no noSelectedSound
            // set, falls back to soundKey.
            Click(new Vector2(400, 300));
            Assert.False(toggle.isOn);
            Assert.Equal(1, calls);
            Assert.Equal("on,tick", sounds);
        }

        [Fact]
        public void EachControlPlaysItsOwnSoundElseSoundKey() {
            CatchSounds();
            var toggle = Control<UEToggle>("Toggle");
            var slider = Control<UESlider>("Slider");
            var input = Control<UEInputField>("Input");
            toggle.soundKey = slider.soundKey = input.soundKey = "k";
            toggle.noSelectedSound = "off";
            input.inputSound = "type";
            float got = -1;
            int calls = 0;
            UnityAction<float> take = v => { got = v; calls++; };
            slider.AddValueChangedAction(take);
            slider.AddValueChangedAction(take);
            Step();
            toggle.isOn = true;
            // Setting isOn to the value it already has plays nothing, so true, true, false yields
            // "k" then "off".
            toggle.isOn = true;
            toggle.isOn = false;
            slider.value = 0.5f;
            input.text = "a";
            Assert.Equal("k,off,k,type", sounds);
            Assert.Equal((0.5f, 1), (got, calls));
            // Setting sliderMoveSound and clearing inputSound switch the slider to "move" and the
            // input back to soundKey; the removed action sees no more values.
            slider.sliderMoveSound = "move";
            input.inputSound = "";
            slider.RemoveValueChangedAction(take);
            slider.value = 1;
            input.text = "ab";
            Assert.Equal("k,off,k,type,move,k", sounds);
            Assert.Equal((0.5f, 1), (got, calls));
        }

        /// <summary>A click that opens the list, a pick and a move of the open list, each with its own sound or soundKey.</summary>
        [Theory]
        [InlineData(false, true)]
        [InlineData(true, true)]
        [InlineData(false, false)]
        [InlineData(true, false)]
        public void DropdownsSoundOnDropPickAndListMove(bool tmp, bool own) {
            CatchSounds();
            Events<CustomInputModule>();
            var go = UI("Dropdown", Canvas()).gameObject;
            go.AddComponent<Image>();
            var template = UI("Template", go.transform);
            var content = UI("Content", template);
            template.gameObject.AddComponent<ScrollRect>().content = content;
            template.gameObject.SetActive(false);
            // dynamic lets one body set the same-named sound fields on either wrapper type.
            dynamic dropdown;
            if (tmp) {
                go.AddComponent<TMP_Dropdown>().template = template;
                dropdown = go.AddComponent<UETMPDropdown>();
            } else {
                go.AddComponent<Dropdown>().template = template;
                dropdown = go.AddComponent<UEDropdown>();
            }
            dropdown.soundKey = "k";
            if (own) {
                dropdown.dropSound = "drop";
                dropdown.itemSelectedSound = "pick";
                dropdown.scrollviewMoveSound = "scroll";
            }
            Step();
            // Opening the list, picking item 2 and moving the opened list's Content each play one
            // sound: the control's own when set, otherwise soundKey.
            Click(new Vector2(400, 300));
            dropdown.value = 2;
            ((RectTransform)go.transform.Find("Dropdown List/Content")).anchoredPosition = new Vector2(0, 10);
            Step();
            Assert.Equal(own ? "drop,pick,scroll" : "k,k,k", sounds);
        }

        [Fact]
        public void WithoutASoundFunctionAChangeLogsAnErrorAndNoNamePlaysNothing() {
            var slider = Control<UESlider>("Slider");
            Step();
            // With neither a specific sound nor soundKey, a change plays nothing and logs nothing.
            // Once a name is set, the missing sound function shows up as an error.
            slider.value = 0.5f;
            Assert.Equal("", log.ToString());
            slider.sliderMoveSound = "move";
            slider.value = 1;
            Assert.Contains("Error: 播放声音的委托未初始化", log.ToString());
        }
    }
}
