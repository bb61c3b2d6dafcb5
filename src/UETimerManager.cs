/*
 * Runs delayed callbacks through a singleton that is created on first use and kept across scene
 * loads. DelayInvoke queues a keyed TimerTask stamped with Time.time. Each Update first drops
 * tasks queued for removal, then moves newly queued tasks into the keyed dictionary, then runs
 * every task whose delay has passed and queues it for removal. The pending add and remove lists
 * mean the dictionary is never changed while it is being enumerated. WaitForInvoke is a separate
 * delay built on a coroutine that does not use the dictionary.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

namespace DRABELIA
{
    public class TimerTask
    {
        public string key;
        public System.Action action;
        public float time;
        public float delay_time;
    }

    public class UETimerManager : MonoBehaviour
    {
        private static UETimerManager instance;
        public static UETimerManager Instance
        {
            get
            {
                // The manager is created on a new GameObject that DontDestroyOnLoad keeps alive
                // through scene changes.
                if (instance == null)
                {
                    var obj = new GameObject("UETimerManager");
                    instance = obj.AddComponent<UETimerManager>();
                    DontDestroyOnLoad(obj);
                }
                return instance;
            }
        }
        private Dictionary<string, TimerTask> tasks = new Dictionary<string, TimerTask>();
        private List<TimerTask> add_task = new List<TimerTask>();
        private List<TimerTask> removed_task = new List<TimerTask>();

        /// <summary>
        /// v1.0.9 创建匿名的timetask
        /// 延迟一定时间后执行一个回调
        /// </summary>
        /// <param name="delay">延迟时间</param>
        /// <param name="action">回调函数</param>
        public void DelayInvoke(float delay, System.Action action)
        {
            // A fresh GUID string is used as the key, so anonymous tasks do not clash with each
            // other or with named keys.
            DelayInvoke(System.Guid.NewGuid().ToString(), delay, action);
        }

        /// <summary>
        /// 延迟一定时间后执行一个回调
        /// </summary>
        /// <param name="key">每个timetask对应的唯一标识</param>
        /// <param name="delay">延迟时间</param>
        /// <param name="action">回调函数</param>
        public void DelayInvoke(string key, float delay, System.Action action)
        {
            var task = new TimerTask();
            task.key = key;
            task.action = action;
            // The start time is taken now, even though the task only enters the dictionary on the
            // next Update, so the delay is counted from this call.
            task.time = Time.time;
            task.delay_time = delay;

            add_task.Add(task);
        }

        /// <summary>
        /// 取消一个timetask
        /// </summary>
        /// <param name="key">key</param>
        public void CancelDelayInvoke(string key)
        {
            // A task scheduled earlier in the same frame is still queued, not yet in the dictionary.
            add_task.RemoveAll(t => t.key == key);
            if (tasks.ContainsKey(key))
                removed_task.Add(tasks[key]);
        }

        void Update()
        {
            // Cancelled and finished tasks are removed first, so they do not run again and do not
            // block a new task under the same key.
            RemoveTask();
            AddTask();

            if (tasks.Count == 0)
                return;

            foreach (var kv in tasks)
            {
                var task = kv.Value;
                // Example: a task scheduled at Time.time 2.0 with delay 0.5 runs on the first
                // Update where Time.time is at least 2.5. A delay of 0 runs on the next Update.
                if (Time.time - task.time >= task.delay_time)
                {
                    // An exception from one callback is logged and the task is still queued for
                    // removal, so the other due tasks run and the failing one does not repeat.
                    try
                    {
                        if (task.action != null)
                        {
                            task.action();
                        }
                    }
                    catch (System.Exception ex)
                    {
                        Debug.LogException(ex);
                    }
                    finally
                    {
                        // A finished task only leaves the dictionary at the start of the next
                        // Update, because removing it here would change the dictionary during the
                        // loop.
                        removed_task.Add(task);
                    }

                }

            }
        }

        private void AddTask()
        {
            if (add_task.Count > 0)
            {
                foreach (var task in add_task)
                {
                    // A task whose key is already active is dropped with an error rather than
                    // replacing the active one. If the same key is queued twice in one frame, the
                    // first task is kept.
                    if (tasks.ContainsKey(task.key))
                    {
                        Debug.LogErrorFormat("已有同一Key的任务");
                    }
                    else
                    {
                        tasks.Add(task.key, task);
                    }
                }
                add_task.Clear();
            }
        }

        private void RemoveTask()
        {
            if (removed_task.Count != 0)
            {
                foreach (var task in removed_task)
                {
                    // Removal goes by key and is skipped when the key is gone, so a task queued
                    // for removal twice, once by cancel and once by finishing, is removed only
                    // once.
                    if (tasks.ContainsKey(task.key))
                    {
                        tasks.Remove(task.key);
                    }
                }
                removed_task.Clear();
            }

        }

        /// <summary>
        /// 等待一定时间后执行一段回调
        /// </summary>
        /// <param name="time">时间</param>
        /// <param name="action">回调函数</param>
        public Coroutine WaitForInvoke(float time, System.Action action)
        {
            return StartCoroutine(TimeCoroutine(time, action));
        }

        public void CancelWaitForInvoke(Coroutine coroutine)
        {
            if (coroutine != null)
            {
                // Stops the coroutine on the singleton, which is the component that started it
                // when WaitForInvoke was called through Instance.
                UETimerManager.Instance.StopCoroutine(coroutine);
                coroutine = null;
            }
        }

        IEnumerator TimeCoroutine(float time, System.Action action)
        {
            // WaitForSeconds uses scaled time, the same clock as Time.time in the keyed tasks.
            yield return new WaitForSeconds(time);
            if (action != null)
            {
                action();
            }
        }

        void OnDestroy()
        {
            // Destroying the object and clearing the static field lets the next Instance access
            // build a new manager.
            if (instance != null && instance.gameObject != null)
                Destroy(instance.gameObject);
            instance = null;
        }

    }
}
