/*
 * Plays a set of tweeners together and calls one callback after they, and every tweener chained
 * through their onFinished lists, have ended. PlayAll restarts each assigned tweener, clears its
 * mEnded flag, and collects it and its chain into a watch list. Update removes ended entries each
 * frame and fires the callback once the list is empty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DRABELIA
{
    public class UETweenGroup : MonoBehaviour
    {
        public UETweener[] tweeners;

        public List<UETweener> lstCheckTweeners = new List<UETweener>();

        private Action mCallback;
        private bool bPlayed = false;

        public void PlayAll(Action callback = null)
        {
            foreach (var item in tweeners)
            {
                if (item != null)
                {
                    item.ResetPlay();
                    // mEnded is cleared here so a flag left over from an earlier run does not drop
                    // the tweener from the list right away.
                    item.mEnded = false;

                    lstCheckTweeners.Add(item);
                    CheckTweenFinish(item);

                    bPlayed = true;
                }
            }
            // With no non-null tweeners bPlayed stays false, so this callback is never fired.
            mCallback = callback;
        }

        public void CheckTweenFinish(UETweener tw)
        {
            for (int i = 0; i < tw.onFinished.Count; i++)
            {
                if (tw.onFinished[i] != null && tw.onFinished[i].target is UETweener)
                {
                    UETweener tweener = tw.onFinished[i].target as UETweener;
                    // A tweener already listed is not followed again, so a looping chain ends.
                    if (tweener != null && !lstCheckTweeners.Contains(tweener))
                    {
                        lstCheckTweeners.Add(tweener);
                        tweener.mEnded = false;
                        CheckTweenFinish(tweener);
                    }
                }
            }
        }

        private void Update()
        {
            int i = 0;
            while (i < lstCheckTweeners.Count)
            {
                if (lstCheckTweeners[i].mEnded)
                    lstCheckTweeners.RemoveAt(i);
                else
                    i++;
            }

            if (bPlayed && lstCheckTweeners.Count == 0)
            {
                bPlayed = false;
                if (mCallback != null)
                    mCallback();
            }
        }


        public void SearchTweeners()
        {
            // Replaces the array with each UETweener on this object and its active children.
            tweeners = this.gameObject.GetComponentsInChildren<UETweener>();
        }
    }
}
