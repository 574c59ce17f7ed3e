// Stand-in for the Unity engine's Object: identity, the "destroyed equals null" rule, Instantiate (whole-hierarchy clone) and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Events;

namespace UnityEngine
{
    /// <summary>
    /// Base of everything the engine owns. A destroyed object compares equal to null and converts
    /// to false, as in Unity (C#'s own null checks, "is null", ?. and ??, still see the object).
    /// </summary>
    public class Object
    {
        private static int s_NextId;

        [NonSerialized] private readonly int m_InstanceId = ++s_NextId;
        [NonSerialized] private string m_Name;
        [NonSerialized] internal bool destroyed;

        public virtual string name
        {
            get => m_Name;
            set => m_Name = value;
        }

        public int GetInstanceID() => m_InstanceId;

        public override string ToString() => name + " (" + GetType().FullName + ")";

        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;

        public override int GetHashCode() => m_InstanceId;

        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original, null, null);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            (T)Cloner.Clone(original, position, rotation);

        /// <summary>
        /// Destroyed at the end of the current frame (at once outside a frame).
        /// </summary>
        public static void Destroy(Object obj) => EngineHost.Destroy(obj, 0f);

        /// <summary>
        /// Destroyed at the end of the frame in which t seconds of scaled time have passed.
        /// </summary>
        public static void Destroy(Object obj, float t) => EngineHost.Destroy(obj, t);
    }

    /// <summary>
    /// Instantiate: copies the whole hierarchy of a GameObject (or of a Component's, giving back
    /// the matching component) with new component instances, then Unity's stored fields (public or
    /// [SerializeField] of storable types, base classes too; for the engine's own components every
    /// field not [NonSerialized]). References into the cloned hierarchy point at the clones, also
    /// in lists, arrays and UnityEvent listeners (one bound to a cloned component, or a lambda
    /// that captured one, is re-bound); lists and arrays are copied; other references (outside
    /// objects, assets, plain [Serializable] classes) are kept. The clone is in the scene and gets
    /// Awake at once (after a running scene build).
    /// </summary>
    internal static class Cloner
    {
        private static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();
        private static readonly MethodInfo s_MemberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source is null)
            {
                throw new ArgumentException("Instantiate takes a GameObject or a Component.");
            }

            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject root;
            EngineHost.deferAwake++;
            try
            {
                root = Copy(source, null, map);
                root.name = source.name + "(Clone)";
                foreach (KeyValuePair<Object, Object> pair in map)
                {
                    if (pair.Key is Component)
                    {
                        foreach (FieldInfo f in StoredFields(pair.Key.GetType()))
                        {
                            f.SetValue(pair.Value, Convert(f.GetValue(pair.Key), map));
                        }
                    }
                }
                if (position.HasValue)
                {
                    root.transform.position = position.Value;
                    root.transform.rotation = rotation.Value;
                }
            }
            finally
            {
                EngineHost.deferAwake--;
            }

            if (EngineHost.deferAwake == 0)
            {
                EngineHost.Subtree(root).ForEach(EngineHost.Wake);
            }
            return map[original];
        }

        private static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name) { tag = source.tag, layer = source.layer, active = source.active };
            map[source] = go;
            map[source.transform] = go.transform;
            if (!(parent is null))
            {
                go.transform.Attach(parent);
            }
            foreach (Component c in source.components)
            {
                if (!(c is Transform))
                {
                    var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                    copy.Attach(go);
                    go.components.Add(copy);
                    map[c] = copy;
                }
            }
            foreach (Transform child in source.transform.children)
            {
                Copy(child.gameObject, go.transform, map);
            }
            return go;
        }

        private static FieldInfo[] StoredFields(Type type)
        {
            if (!s_Fields.TryGetValue(type, out FieldInfo[] fields))
            {
                var list = new List<FieldInfo>();
                for (Type t = type; t != typeof(object); t = t.BaseType)
                {
                    bool engine = t.Assembly == typeof(Object).Assembly;
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && !typeof(Delegate).IsAssignableFrom(f.FieldType)
                            && (engine || ((f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && Storable(f.FieldType))))
                        {
                            list.Add(f);
                        }
                    }
                }
                s_Fields[type] = fields = list.ToArray();
            }
            return fields;
        }

        /// <summary>
        /// The field types Unity stores: values, strings, engine objects, events, arrays, lists
        /// and [Serializable] classes (not other collections).
        /// </summary>
        private static bool Storable(Type t) =>
            t.IsValueType || t == typeof(string) || t.IsArray || typeof(Object).IsAssignableFrom(t)
            || typeof(UnityEventBase).IsAssignableFrom(t)
            || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            || (t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(IEnumerable).IsAssignableFrom(t));

        private static object Convert(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case Object o:
                    return map.TryGetValue(o, out Object copy) ? copy : o;
                case UnityEventBase e:
                    return e.Clone(target => Rebind(target, map));
                case Array array:
                    Array newArray = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++)
                    {
                        newArray.SetValue(Convert(array.GetValue(i), map), i);
                    }
                    return newArray;
                case IList list when value.GetType().IsGenericType:
                    var newList = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list)
                    {
                        newList.Add(Convert(item, map));
                    }
                    return newList;
                default:
                    return value;
            }
        }

        /// <summary>
        /// A listener's target: a cloned object's copy, or a copy of a lambda's captured variables
        /// with the cloned objects among them replaced.
        /// </summary>
        private static object Rebind(object target, Dictionary<Object, Object> map)
        {
            if (target == null || target is Object || !target.GetType().IsDefined(typeof(CompilerGeneratedAttribute), false))
            {
                return Convert(target, map);
            }
            object copy = s_MemberwiseClone.Invoke(target, null);
            bool changed = false;
            foreach (FieldInfo f in target.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (f.GetValue(target) is Object o && map.TryGetValue(o, out Object c))
                {
                    f.SetValue(copy, c);
                    changed = true;
                }
            }
            return changed ? copy : target;
        }
    }
}
