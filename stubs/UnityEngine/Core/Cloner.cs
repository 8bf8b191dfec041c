// Instantiate's work for the engine stand-in: copies a hierarchy (every component copied field
// by field), then points references into the original hierarchy at the matching copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        static readonly MethodInfo memberwise = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
        static readonly HashSet<Type> coreBases = new HashSet<Type> { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour) };

        internal static Object Clone(Object original, Transform parent, bool pose, Vector3 pos, Quaternion rot)
        {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            Component comp = original as Component;
            GameObject src = original as GameObject ?? (comp == null ? null : comp.go);
            if (src == null)
            {
                Object copy = original.Copy();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject root = CopyTree(src, map);
            foreach (Object o in map.Values) if (o is Component c && !(c is Transform)) FixFields(c, map, 0);
            root.name = src.name + "(Clone)";
            Transform t = root.tr;
            if (pose) { t.Link(parent); t.position = pos; t.rotation = rot; }
            else if (parent != null) t.Link(parent);
            else { t.localPosition = src.tr.position; t.localRotation = src.tr.rotation; t.localScale = src.tr.Lossy; }
            PlayerLoop.Adopt(root);
            return original is GameObject ? root : map[original];
        }

        static GameObject CopyTree(GameObject s, Dictionary<Object, Object> map)
        {
            Transform t = (Transform)s.tr.Copy();
            t.parentT = null;
            t.children = new List<Transform>();
            GameObject g = new GameObject(s.name, t) { tag = s.tag, layer = s.layer };
            g.selfActive = s.selfActive;
            map[s] = g;
            map[s.tr] = t;
            for (int i = 1; i < s.comps.Count; i++)
            {
                // Every instance field is copied here, private and non-serialized ones too, while
                // Unity's Instantiate copies only serialized fields and leaves the others at the
                // values the new script's constructor gives.
                Component c = (Component)s.comps[i].Copy();
                c.go = g;
                if (c is Behaviour b) b.awoken = b.started = false;
                g.comps.Add(c);
                map[s.comps[i]] = c;
            }
            foreach (Transform ch in s.tr.children) CopyTree(ch.go, map).tr.Link(t);
            return g;
        }

        static void FixFields(object target, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo f in Fields(target.GetType()))
            {
                object v = f.GetValue(target), n = Fix(v, map, depth);
                if (!ReferenceEquals(v, n)) f.SetValue(target, n);
            }
        }

        static FieldInfo[] Fields(Type t)
        {
            if (fieldCache.TryGetValue(t, out FieldInfo[] cached)) return cached;
            List<FieldInfo> list = new List<FieldInfo>();
            for (Type ty = t; ty != null && !coreBases.Contains(ty); ty = ty.BaseType)
                foreach (FieldInfo f in ty.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!Plain(f.FieldType)) list.Add(f);
            return fieldCache[t] = list.ToArray();
        }

        // Types that never hold a reference to remap.
        static bool Plain(Type t)
        {
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsPointer || typeof(Delegate).IsAssignableFrom(t)
                || (t.IsValueType && t.Assembly == typeof(Object).Assembly);
        }

        // Arrays and lists get their own copy; [Serializable] plain classes and structs are copied
        // two levels deep, as Unity's serializer would.
        static object Fix(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out Object m) ? m : v;
            Type t = v.GetType();
            if (Plain(t)) return v;
            if (v is Array a && a.Rank == 1)
            {
                Array c = (Array)a.Clone();
                if (!Plain(t.GetElementType())) for (int i = 0; i < c.Length; i++) c.SetValue(Fix(c.GetValue(i), map, depth), i);
                return c;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList c = (IList)Activator.CreateInstance(t, v);
                if (!Plain(t.GetGenericArguments()[0])) for (int i = 0; i < c.Count; i++) c[i] = Fix(c[i], map, depth);
                return c;
            }
            // Here a serializable class nested more than two levels down is shared with the
            // original rather than copied, while Unity copies nested serializable classes down to
            // its serialization depth limit of 10.
            if (depth < 2 && t.IsDefined(typeof(SerializableAttribute), false) && (t.Namespace == null || !t.Namespace.StartsWith("System")))
            {
                object c = t.IsValueType ? RuntimeHelpers.GetObjectValue(v) : memberwise.Invoke(v, null);
                FixFields(c, map, depth + 1);
                return c;
            }
            return v;
        }
    }
}
