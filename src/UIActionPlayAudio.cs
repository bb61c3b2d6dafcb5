using System;
using DRABELIA;
using UnityEngine;

namespace DRABELIA
{
    /// <summary>
    /// Plays a UI sound by id through the function set by SetPlayAudio, else UEDelegate.OnPlayUISound.
    /// </summary>
    public class UIActionPlayAudio : UIAction
    {
        public string audioId;
        // 声音接口
        private Action<string> playAudio;
        /// <summary>
        /// Completion is reported at once, without waiting for the sound to finish.
        /// </summary>
        public override void DoAction(object param, Action call)
        {
            Debug.Log("UIActionPlayAudio:播放声音");
            base.DoAction(param, call);
            // A function set through SetPlayAudio plays it first. Without any handler nothing
            // plays, but EndAction still runs so the tab is not blocked.
            if (playAudio != null)
                playAudio(audioId);
            else if (UEDelegate.OnPlayUISound != null)
                UEDelegate.OnPlayUISound.Invoke(audioId);
            else Debug.Log("UEDelegate.OnPlayUISound未初始化");
            EndAction();
        }
        public override void SetParam(object param)
        {
            base.SetParam(param);
            // The cast throws if param is not a string.
            this.audioId = (string)param;
        }

        /// <summary>
        /// DoAction plays through this function instead of UEDelegate.OnPlayUISound.
        /// </summary>
        public void SetPlayAudio(Action<string> action)
        {
            playAudio = action;
        }
    }
}
