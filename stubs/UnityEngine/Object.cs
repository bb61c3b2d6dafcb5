// Stand-in for Unity's Object (UnityEngine): the null rule, Instantiate as the serializer copies, Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine {
    public class Object {
        private string m_Name;
        internal bool m_Destroyed;

        public virtual string name { get { return m_Name; } set { m_Name = value; } }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_Destroyed; }
        public static bool operator ==(Object a, Object b) {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && IsNull(this); }
        public override int GetHashCode() { return RuntimeHelpers.GetHashCode(this); }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public static void Destroy(Object obj) {
            if (!IsNull(obj)) EngineLoop.QueueDestroy(obj);
        }
        public static void DestroyImmediate(Object obj) {
            if (IsNull(obj)) return;
            if (obj is GameObject go) go.DestroyNow();
            else if (obj is Component c) c.DestroyNow();
            else obj.m_Destroyed = true;
        }
        /// <summary>
        /// Does nothing in this stub, unlike Unity, where the target object survives the loading of
        /// a new scene instead of being destroyed with the old one.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }

        public static T Instantiate<T>(T original) where T : Object { return Instantiate(original, null); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object {
            if (IsNull(original)) throw new ArgumentException("Instantiate: nothing to copy");
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            if (original is GameObject || original is Component) {
                var srcGo = original is GameObject g ? g : ((Component)(Object)original).gameObject;
                var copy = CloneHierarchy(srcGo.transform, map);
                var pairs = new List<KeyValuePair<object, object>>(map);
                foreach (var p in pairs) if (p.Key is Component c && !(c is Transform)) CopyFields(c, p.Value, map, 0);
                copy.gameObject.name = srcGo.name + "(Clone)";
                if (parent != null) copy.SetParentNoNotify(parent);
                GameObject.Propagate(copy.gameObject);
                return (T)map[original];
            }
            var clone = (Object)Create(original.GetType());
            map[original] = clone;
            CopyFields(original, clone, map, 0);
            clone.name = original.name + "(Clone)";
            if (clone is ScriptableObject so) so.SendCreate();
            return (T)clone;
        }

        static Transform CloneHierarchy(Transform src, Dictionary<object, object> map) {
            var go = new GameObject(src.gameObject.name, false);
            go.m_ActiveSelf = src.gameObject.m_ActiveSelf;
            go.m_Layer = src.gameObject.m_Layer;
            map[src.gameObject] = go;
            if (src is RectTransform) go.ConvertToRect();
            go.transform.CopyLocal(src);
            map[src] = go.transform;
            foreach (var c in src.gameObject.m_Components) {
                if (c is Transform) continue;
                map[c] = go.AttachRaw((Component)Create(c.GetType()));
            }
            foreach (var child in src.m_Children) CloneHierarchy(child, map).SetParentNoNotify(go.transform);
            return go.transform;
        }

        internal static object Create(Type t) {
            if (t.IsValueType) return Activator.CreateInstance(t);
            if (t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                return Activator.CreateInstance(t, true);
            return RuntimeHelpers.GetUninitializedObject(t);
        }

        // Copies the fields Unity would serialize: public or [SerializeField], not [NonSerialized].
        static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth) {
            for (var t = src.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType) {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                    if (f.IsInitOnly || (f.Attributes & FieldAttributes.NotSerialized) != 0) continue;
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
                    if (!Serializable(f.FieldType)) continue;
                    f.SetValue(dst, CopyValue(f.GetValue(src), map, depth));
                }
            }
        }

        static bool Serializable(Type t) {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract) return false;
            // Any struct counts as serializable here, so its fields are copied; Unity copies a
            // field of a custom struct only when that struct is marked [Serializable], while
            // built-in types such as Vector3 are always handled.
            return t.IsValueType || t.IsDefined(typeof(SerializableAttribute), false);
        }

        static object CopyValue(object v, Dictionary<object, object> map, int depth) {
            // A null field stays null in the copy; Unity's serializer does not keep null in a
            // field of a plain serializable class, array or list, and the clone gets a new
            // instance or an empty collection there instead.
            if (v == null) return null;
            var t = v.GetType();
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : (IsNull(o) ? null : o);
            if (t.IsValueType || v is string) return v;
            if (depth > 10) return null;
            if (v is Array a) {
                var na = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
                return na;
            }
            if (v is IList l && t.IsGenericType) {
                var nl = (IList)Activator.CreateInstance(t);
                foreach (var e in l) nl.Add(CopyValue(e, map, depth + 1));
                return nl;
            }
            var copy = Create(t);
            CopyFields(v, copy, map, depth + 1);
            return copy;
        }
    }

    public class ScriptableObject : Object {
        public static T CreateInstance<T>() where T : ScriptableObject {
            var so = (T)Create(typeof(T));
            so.SendCreate();
            return so;
        }
        internal void SendCreate() {
            Messages.Send(this, "Awake");
            Messages.Send(this, "OnEnable");
        }
    }

    // Finds and calls Unity's messages by name, public or private, the most derived declaration.
    internal static class Messages {
        static readonly Dictionary<(Type, string), MethodInfo> cache = new Dictionary<(Type, string), MethodInfo>();

        internal static MethodInfo Find(Type type, string name) {
            if (cache.TryGetValue((type, name), out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            return cache[(type, name)] = m;
        }

        internal static void Send(object target, string name) {
            var m = Find(target.GetType(), name);
            if (m == null) return;
            try {
                m.Invoke(target, null);
            } catch (TargetInvocationException e) {
                Debug.LogException(e.InnerException);
            }
        }
    }
}
