// Stand-in for Unity's Instantiate: clones a whole hierarchy, a new GameObject per object and a
// new component per component. Scripts get their public and [SerializeField] fields copied (the
// engine's own components all their fields but the [NonSerialized] ones); every reference that
// points inside the original is remapped to the copy; private script fields keep their defaults.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    static class Cloner
    {
        static readonly object Skip = new object();

        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            if (original is null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcRoot = original as GameObject ?? (original as Component)?.gameObject;
            if (srcRoot is null)
            {
                // Objects that are neither a GameObject nor a Component get a shallow memberwise
                // copy here, sharing every reference field with the original and keeping its name.
                // Unity instead copies their serialized data and appends (Clone) to the name.
                var copy = (Object)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
                return copy;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject root = CloneTree(srcRoot, map);
            root.objectName = srcRoot.objectName + "(Clone)";
            foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
                if (pair.Key is Component src) CopyFields(src, pair.Value, map);
            if (position.HasValue) root.transform.lp = position.Value;
            if (rotation.HasValue) root.transform.lr = rotation.Value;
            if (!position.HasValue && srcRoot.transform.parentTransform != null)
            {
                root.transform.lp = srcRoot.transform.position;
                root.transform.lr = srcRoot.transform.rotation;
            }
            Engine.MakeLive(root);
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
        {
            var dst = new GameObject(src.objectName);
            Engine.Unregister(dst);
            dst.tag = src.tag;
            dst.layer = src.layer;
            if (!src.activeSelf) dst.SetActive(false);
            map[src] = dst;
            for (int i = 0; i < src.components.Count; i++)
            {
                Component c = src.components[i];
                Component copy;
                if (i == 0)
                {
                    copy = c is RectTransform ? dst.AddComponent(typeof(RectTransform)) : dst.transform;
                }
                else
                {
                    copy = (Component)Activator.CreateInstance(c.GetType(), true);
                    dst.Attach(copy);
                }
                map[c] = copy;
            }
            foreach (Transform child in src.transform.children)
            {
                GameObject cc = CloneTree(child.gameObject, map);
                cc.transform.parentTransform = dst.transform;
                dst.transform.children.Add(cc.transform);
            }
            return dst;
        }

        static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            for (Type t = src.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                bool engineType = t.Assembly == typeof(Cloner).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly) continue;
                    if (!engineType && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    object v = Map(f.GetValue(src), map);
                    if (v != Skip) f.SetValue(dst, v);
                }
            }
        }

        static object Map(object v, Dictionary<object, object> map)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out object m) ? m : o;
            Type t = v.GetType();
            // Delegate fields are carried over as they are, so the copy calls the same targets as
            // the original. Unity does not serialize plain delegates, so its clones leave them
            // null.
            if (t.IsValueType || v is string || v is Delegate) return v;
            if (v is Array a)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                {
                    object e = Map(a.GetValue(i), map);
                    copy.SetValue(e == Skip ? null : e, i);
                }
                return copy;
            }
            if (v is IList list && t.IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(t);
                foreach (object e in list) { object m = Map(e, map); copy.Add(m == Skip ? null : m); }
                return copy;
            }
            if (t.IsSerializable || t.Assembly == typeof(Cloner).Assembly)
            {
                object copy = Activator.CreateInstance(t, true);
                CopyFields(v, copy, map);
                return copy;
            }
            return Skip;
        }
    }
}
