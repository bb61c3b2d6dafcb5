/*
 * Wraps the Slider on the same GameObject as a UEElement. It exposes the slider's value, plays a
 * sound on every value change once FillContent has run, and lets callers attach or detach their
 * own value-changed handlers.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace DRABELIA
{
    /// <summary>
    /// UE滑块类
    /// </summary>
    [RequireComponent(typeof(UnityEngine.UI.Slider))]
    public class UESlider : UEElement
    {
        /// <summary>
        /// The slider property fills this on first access; RequireComponent keeps a Slider on the
        /// object for GetComponent to find.
        /// </summary>
        private Slider _slider;

        public string sliderMoveSound;
        public Slider slider
        {
            get
            {
                if (_slider == null)
                    _slider = GetComponent<Slider>();
                return _slider;
            }
        }

        /// <summary>
        /// 数值
        /// </summary>
        public float value
        {
            get { return slider.value; }
            set { slider.value = value; }
        }
        /// <summary>
        /// 填充UI元素的配置,反序列化以后必须加载的函数重写，以更新不能序列化表达的部分
        /// </summary>
        public override void FillContent()
        {
            base.FillContent();
            // The sound name is chosen at each change, so a sliderMoveSound set later still
            // applies; a null or empty sliderMoveSound falls back to soundKey.
            slider.onValueChanged.AddListener((value) =>
            {
                string soundName = soundKey;
                if (!string.IsNullOrEmpty(sliderMoveSound))
                {
                    soundName = sliderMoveSound;
                }
                PlaySoundByName(soundName);
            });
        }
        public void AddValueChangedAction(UnityAction<float> action)
        {
            if (slider != null)
            {
                // Removing first means repeated calls with the same delegate leave it registered
                // once rather than firing several times.
                slider.onValueChanged.RemoveListener(action);
                slider.onValueChanged.AddListener(action);
            }
        }
        public void RemoveValueChangedAction(UnityAction<float> action)
        {
            if (slider != null)
                slider.onValueChanged.RemoveListener(action);
        }
    }
}
