/*
 * Holds an Inspector-editable array of entries, each pairing a GameObject with a path string and
 * an index list.
 */
using System;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class AutoNodePath : MonoBehaviour
{
    public NodeInfo[] m_nodeArray;
    [Serializable]
    public class NodeInfo
    {
        public GameObject m_Node;
        public string m_Path;
        public int[] m_GuideIndex;
    }
}
