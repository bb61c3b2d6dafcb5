/*
 * Stores an AnimationCurve in a form Unity can serialize: a list of plain keyframe records that is
 * converted to and from a live curve on demand. The getter builds a new curve from the list on
 * every read, so edits to the returned curve are not kept unless the curve is assigned back
 * through the setter. The setter replaces the whole list. SerKeyFrame copies the fields of one
 * Keyframe and rebuilds a Keyframe from them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DRABELIA
{
    /// <summary>
    /// 动画曲线类
    /// 用以动态生成动画曲线
    /// </summary>
    [Serializable]
    public class SerializeAnimationCurve
    {
        /// <summary>
        /// 绘制曲线的关键帧列表
        /// </summary>
        public List<SerKeyFrame> m_AnimCurveKeyFrameList;

        /// <summary>
        /// 动态AnimationCurve实现
        /// </summary>
        public AnimationCurve AnimCurve
        {
            get
            {
                Keyframe[] kList;
                // A null list falls back to a linear curve from (0,0) to (1,1), and an empty list
                // gives a curve with no keys.
                if (m_AnimCurveKeyFrameList != null)
                {
                    kList = new Keyframe[m_AnimCurveKeyFrameList.Count];
                    for (int i = 0; i < m_AnimCurveKeyFrameList.Count; i++)
                    {
                        kList[i] = m_AnimCurveKeyFrameList[i].ToKeyFrame();
                    }
                }
                else
                {
                    //new init
                    kList = AnimationCurve.Linear(0, 0, 1, 1).keys;
                }
                return new AnimationCurve(kList);
            }
            set
            {
                m_AnimCurveKeyFrameList.Clear();
                // Keys are appended in the order the assigned curve holds them, one record per
                // key.
                foreach (Keyframe key in value.keys)
                {
                    m_AnimCurveKeyFrameList.Add(new SerKeyFrame(key));
                }
            }
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public SerializeAnimationCurve()
        {
            // The list starts empty and takes the keys of a linear 0→1 curve once.
            m_AnimCurveKeyFrameList = new List<SerKeyFrame>();
            var linear = AnimationCurve.Linear(0, 0, 1, 1);
            foreach (Keyframe key in linear.keys)
            {
                m_AnimCurveKeyFrameList.Add(new SerKeyFrame(key));
            }
        }
    }


    /// <summary>
    /// 关键帧类
    /// 用以记录动画曲线的关键帧
    /// </summary>
    [Serializable]
    public class SerKeyFrame
    {
        /// <summary>
        /// 时间
        /// </summary>
        public float m_Time;
        /// <summary>
        /// 值
        /// </summary>
        public float m_Value;
        /// <summary>
        /// 向内切线
        /// </summary>
        public float m_InTangent;
        /// <summary>
        /// 向外切线
        /// </summary>
        public float m_OutTangent;
        /// <summary>
        /// 切线模式
        /// </summary>
        public int m_TangentMode;
        /// <summary>
        /// 加权模式
        /// </summary>
        public WeightedMode m_WeightedMode;
        /// <summary>
        /// 向内加权
        /// </summary>
        public float m_InWeight;
        /// <summary>
        /// 向外加权
        /// </summary>
        public float m_OutWeight;
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="keyframe"></param>
        public SerKeyFrame(Keyframe keyframe)
        {
            m_Time = keyframe.time;
            m_Value = keyframe.value;
            m_InTangent = keyframe.inTangent;
            m_OutTangent = keyframe.outTangent;
            m_WeightedMode = keyframe.weightedMode;
            m_InWeight = keyframe.inWeight;
            m_OutWeight = keyframe.outWeight;
            // Tangent mode is not read from the keyframe; every record stores 0 here.
            m_TangentMode = 0;
        }

        public Keyframe ToKeyFrame()
        {
#pragma warning disable CS0612 // 类型或成员已过时
            // Uses the overload that takes in and out weights. The stored weighted mode and
            // tangent mode are not passed, so the rebuilt key gets that overload's defaults for
            // them.
            return new Keyframe(m_Time, m_Value, m_InTangent, m_OutTangent, m_InWeight, m_OutWeight);
#pragma warning restore CS0612 // 类型或成员已过时
        }
    }
}
