/*
 * Static extension helpers for Unity vectors, colors, transforms, UI rects, event triggers and
 * textures. Vector and color helpers return modified copies and leave the receiver unchanged.
 * Lookup helpers resolve a slash-separated path relative to a transform and return null when
 * nothing matches. GetOrAddComponent is shared: AddTriggerListener relies on it to attach an
 * EventTrigger on demand. GetUISize and SetUISize are inverses, so a size read with one can be
 * written back with the other.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using System.Linq;
using UnityEngine.EventSystems;
namespace DRABELIA
{
    public static class UnityExtensions
    {
        /// <summary>
        /// The Vector2 overloads build a Vector3 and rely on Unity's implicit conversion to
        /// Vector2, which drops the zero z.
        /// </summary>
        public static Vector2 SetX(this Vector2 v, float x)
        {
            return new Vector3(x, v.y);
        }
        public static Vector2 SetY(this Vector2 v, float y)
        {
            return new Vector3(v.x, y);
        }
        public static Vector3 SetX(this Vector3 v, float x)
        {
            return new Vector3(x, v.y, v.z);
        }
        public static Vector3 SetY(this Vector3 v, float y)
        {
            return new Vector3(v.x, y, v.z);
        }
        public static Vector3 SetZ(this Vector3 v, float z)
        {
            return new Vector3(v.x, v.y, z);
        }
        /// <summary>
        /// The two-axis setters assign f1 and f2 to the named axes in order, keeping the third
        /// axis.
        /// </summary>
        public static Vector3 SetXY(this Vector3 v, float f1, float f2)
        {
            return new Vector3(f1, f2, v.z);
        }
        public static Vector3 SetYZ(this Vector3 v, float f1, float f2)
        {
            return new Vector3(v.x, f1, f2);
        }
        public static Vector3 SetXZ(this Vector3 v, float f1, float f2)
        {
            return new Vector3(f1, v.y, f2);
        }

        public static Vector2 AddX(this Vector2 v, float x)
        {
            return new Vector3(v.x + x, v.y);
        }
        public static Vector2 AddY(this Vector2 v, float y)
        {
            return new Vector3(v.x, v.y + y);
        }

        public static Vector3 AddX(this Vector3 v, float x)
        {
            return new Vector3(v.x + x, v.y, v.z);
        }
        public static Vector3 AddY(this Vector3 v, float y)
        {
            return new Vector3(v.x, v.y + y, v.z );
        }

        public static Vector3 AddZ(this Vector3 v, float z)
        {
            return new Vector3(v.x, v.y, v.z+z );
        }
        /// <summary>
        /// The two-axis adders add f1 and f2 to the named axes in order, e.g. (1,2,3).AddXZ(10,20)
        /// gives (11,2,23).
        /// </summary>
        public static Vector3 AddXY(this Vector3 v, float f1, float f2)
        {
            return new Vector3(v.x+f1, v.y + f2, v.z );
        }
        public static Vector3 AddYZ(this Vector3 v, float f1, float f2)
        {
            return new Vector3(v.x, v.y+f1, v.z+f2);
        }
        public static Vector3 AddXZ(this Vector3 v, float f1, float f2)
        {
            return new Vector3(v.x+f1, v.y, v.z + f2);
        }
        /// <summary>
        /// Projects onto the x/z plane by dropping y, e.g. (1,2,3) becomes (1,3).
        /// </summary>
        public static Vector2 XZ( this Vector3 v)
        {
            return new Vector2(v.x, v.z);
        }
        public static Vector2 YZ(this Vector3 v)
        {
            return new Vector2(v.y, v.z);
        }
        /// <summary>
        /// Returns a copy with only alpha replaced, since Color is a value type and the caller's
        /// color is not modified.
        /// </summary>
        public static Color SetA(this Color c, float a)
        {
            return new Color(c.r, c.g, c.b, a);
        }
        /// <summary>
        /// Compares component by component with Mathf.Approximately, so one axis outside its
        /// tolerance makes the whole result false.
        /// </summary>
        public static bool Approximately(this Vector2 v1,Vector2 v2)
        {
            return Mathf.Approximately(v1.x,v2.x) && Mathf.Approximately(v1.y, v2.y) ;
        }
        public static bool Approximately(this Vector3 v1, Vector3 v2)
        {
            return Mathf.Approximately(v1.x, v2.x) && Mathf.Approximately(v1.y, v2.y) && Mathf.Approximately(v1.z, v2.z);
        }
        /// <summary>
        /// A null transform or a path that matches nothing gives null rather than an exception.
        /// </summary>
        public static T FindUEComponent<T>(this Transform t, string path) where T : UEElement
        {
            if (t == null) return null;
            var target = t.Find(path);
            if (target == null) return null;
            return target.gameObject.GetComponent<T>();
        }
        public static T FindUEComponent<T>(this GameObject go, string path) where T : UEElement
        {
      
            return FindUEComponent<T>(go.transform, path);
        }
        /// <summary>
        /// Transform.Find searches relative to t, so a path like "Panel/Button" walks down two
        /// levels.
        /// </summary>
        public static T FindComponent<T>(this Transform t, string path) where T : Component
        {
            var target = t.Find(path);
            return target == null ? default : target.gameObject.GetComponent<T>();
        }
        public static T FindComponent<T>(this GameObject go, string path) where T : Component
        {

            return FindComponent<T>(go.transform, path);
        }
        public static GameObject FindGameObject(this Transform t, string path)
        {
            // A null or empty path returns null before Find is called.
            if (string.IsNullOrEmpty(path)) return null;
            var target = t.Find(path);
            return target == null ? null : target.gameObject;
        }
        public static GameObject FindGameObject(this GameObject go, string path)
        {
            if (string.IsNullOrEmpty(path)) return null;
          
            var target = go.transform.Find(path);
            return target == null ? null : target.gameObject;
        }

        /// <summary>
        /// The != test uses Unity's overloaded null check, so a destroyed component counts as
        /// missing and a new one is added.
        /// </summary>
        public static T GetOrAddComponent<T>(this GameObject go) where T : Component
        {
            var com = go.GetComponent<T>();
            return com != null ? com : go.AddComponent<T>();
        }
        /// <summary>
        /// With checkChildren, GetComponentsInChildren searches this object as well as its active
        /// descendants.
        /// </summary>
        public static bool  HasComponent<T>(this GameObject go , bool checkChildren=false )where T :Component
        {
            if (checkChildren) return go.GetComponentsInChildren<T>().FirstOrDefault() != null;
            return go.GetComponent<T>() != null;
        }
        public static bool HasComponent<T>(this GameObject go,out T component, bool checkChildren = false) where T : Component
        {
            if (checkChildren) component = go.GetComponentsInChildren<T>().FirstOrDefault();
            else component = go.GetComponent<T>();
            return component != null;
        }
        /// <summary>
        /// Returns true only when at least one component was found; the out array is filled either
        /// way.
        /// </summary>
        public static bool HasComponent<T>(this GameObject go, out T[] components, bool checkChildren = false) where T : Component
        {
            if (checkChildren) components = go.GetComponentsInChildren<T>();
            else components = go.GetComponents<T>();
            return components != null && components.Length >0;
        }
        /// <summary>
        /// GetComponentsInChildren with true also returns the root and inactive children, so every
        /// object in the hierarchy gets the layer.
        /// </summary>
        public static void RecurSetLayer(this GameObject go, int layer)
        {
            go.layer = layer;
            var childs = go.GetComponentsInChildren<Transform>(true);
            foreach (var child in childs)
            {
                child.gameObject.layer = layer;
            }
        }
        /// <summary>
        /// Converts the layer name with LayerMask.NameToLayer, then delegates to the integer
        /// overload.
        /// </summary>
        public static void RecurSetLayer(this GameObject go, string layerName  )
        {
            RecurSetLayer(go,LayerMask.NameToLayer(layerName));
        }


        public static bool HasComponent<T>(this Transform t, bool checkChildren = false) where T : Component
        {
            if (checkChildren) return t.GetComponentsInChildren<T>().FirstOrDefault() != null;
            return t.GetComponent<T>() != null;
        }
        public static bool HasComponent<T>(this Transform t, out T component, bool checkChildren = false) where T : Component
        {
            if (checkChildren) component = t.GetComponentsInChildren<T>().FirstOrDefault();
            else component = t.GetComponent<T>();
            return component != null;
        }
        /// <summary>
        /// GetChild throws when idx is outside 0 to childCount minus 1.
        /// </summary>
        public static T GetChildComponent<T>(this Transform t, int idx) where T : Component
        {
            return t.GetChild(idx).GetComponent<T>();
        }
        /// <summary>
        /// Grows or shrinks the child list to cnt. Growing clones the first child when one exists
        /// and duplicatFirst is true, otherwise creates an empty GameObject. Example: three
        /// children and cnt 5 add clones named first_3 and first_4.
        /// </summary>
        public static void SetChildCount(this Transform t , int cnt, bool duplicatFirst=true )
        {
            var firstChild = t.childCount >0  ? t.GetChild(0) : null ;
            for(int i=t.childCount;i<cnt;++i)
            {
                if (firstChild != null && duplicatFirst)
                {
                     var g= GameObject.Instantiate( firstChild.gameObject , t);
                    g.name = firstChild.name + "_"+i.ToString() ;
                }
                else
                {
                    // The new object is parented under t and given unit local scale, so it starts
                    // with the default transform inside t.
                    var g = new GameObject("child_" + i.ToString() );
                    g.transform.SetParent(t);
                    g.transform.localScale = Vector3.one;

                }
            }
            // Removes from the last index down, so indices still to be visited stay valid.
            // DestroyImmediate updates childCount at once. Because i must stay above 0, the first
            // child is never destroyed, so cnt 0 still leaves one child.
            for(int i=t.childCount-1 ;i>= cnt && i >0 ;-- i)
            {
                GameObject.DestroyImmediate(t.GetChild(i).gameObject );
            }
        }

        /// <summary>
        /// Builds the path by recursing to the root and joining names with slashes, e.g.
        /// "Canvas/Panel/Button". A null transform gives an empty string.
        /// </summary>
        public static string PathFromRoot(this Transform t )
        {
            if (t == null) return "";
            return t.parent == null ? t.name :  string.Format("{0}/{1}" , t.parent.PathFromRoot() , t.name);
        }


        /// <summary>
        /// The actual size is sizeDelta plus the anchor span scaled by the parent rect. Example:
        /// horizontal anchors 0 to 1, parent width 800, sizeDelta.x -20 gives 780. The parent is
        /// expected to be a RectTransform.
        /// </summary>
        public static Vector2 GetUISize( this RectTransform t)
        {
            
            if (t.parent != null)
            {
                var rect = (t.parent as RectTransform).rect;
                return t.sizeDelta + Vector2.Scale(t.anchorMax - t.anchorMin, rect.size);
            }
            else
                return t.sizeDelta;
        }

        /// <summary>
        /// Inverts GetUISize: a wanted width of 780 with the same anchors and an 800 parent stores
        /// sizeDelta.x as -20.
        /// </summary>
        public static void SetUISize(this RectTransform t,Vector2 size )
        {
            if (t.parent != null)
            {
                var rect = (t.parent as RectTransform).rect;
                t.sizeDelta  = (size - Vector2.Scale(t.anchorMax - t.anchorMin,rect.size));
            }
            else
            {
                t.sizeDelta = size;
            }
        }

     
        /// <summary>
        /// Adds an EventTrigger when none exists. A listener for an event type already present
        /// joins that entry's callback, so each type keeps a single entry.
        /// </summary>
        public static void AddTriggerListener(this Component com , EventTriggerType type ,UnityAction<BaseEventData> action )
        {
            var trigger = com.gameObject.GetOrAddComponent<EventTrigger>();
            if(trigger.triggers == null)
                trigger.triggers = new List<EventTrigger.Entry>();
            foreach(var t in trigger.triggers)
            {
                if( t.eventID == type)
                {
                    t.callback.AddListener(action);
                    return;
                }
            }

            // No entry for this type yet, so a new one is created with the listener and appended.
            var entry = new EventTrigger.Entry() { eventID = type };
            entry.callback.AddListener(action);
            trigger.triggers.Add(entry);

        }
        /// <summary>
        /// Only the first entry for the type is searched, and the entry stays in the list even when
        /// its callback becomes empty.
        /// </summary>
        public static void RemoveTriggerListener(this Component com, EventTriggerType type, UnityAction<BaseEventData> action)
        {
            var trigger = com.gameObject.GetComponent<EventTrigger>();
            if (trigger == null) return;
            if (trigger.triggers == null) return;
            foreach (var t in trigger.triggers)
            {
                if (t.eventID == type)
                {
                    t.callback.RemoveListener(action );
                    return;
                }
            }
        }
        /// <summary>
        /// Uses the whole texture as the sprite rect with a centered pivot, leaving pixels-per-unit
        /// at Sprite.Create's default.
        /// </summary>
        public static Sprite CreateSprite( this Texture2D texture)
        {
            return Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height),new Vector2(0.5f , 0.5f ) );
        }
    }
}
