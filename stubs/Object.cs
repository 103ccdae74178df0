// Stand-in for Unity's UnityEngine.Object: names, Unity's "destroyed equals null" comparison,
// Instantiate (deep copy of a whole hierarchy with references remapped) and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>
    /// Unity's Object base, where a destroyed object compares equal to null. Destroy queues the
    /// object with a due time for the host's frame to carry out. Instantiate builds a copy of the
    /// whole GameObject tree first, then copies component fields, so that references into the tree
    /// are remapped to the copies.
    /// </summary>
    public class Object
    {
        static int nextId;
        internal readonly int id = ++nextId;
        internal bool destroyed;
        string objName = "";

        public virtual string name { get => objName; set => objName = value; }
        public override string ToString() => name + " (" + GetType().FullName + ")";
        public override bool Equals(object other) => other is Object o ? this == o : (other == null && destroyed);
        public override int GetHashCode() => id;

        internal static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);

        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            Engine.destroyQueue.Add((obj, Time.now + Math.Max(0f, t)));
        }

        public static T FindObjectOfType<T>() where T : Object { var a = FindObjectsOfType<T>(); return a.Length > 0 ? a[0] : null; }
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var r = new List<T>();
            foreach (var g in Engine.objects.ToArray())
            {
                if (!g.InScene || !g.activeInHierarchy) continue;
                if (g is T tg) r.Add(tg);
                foreach (var c in g.comps) if (c is T tc && !c.destroyed) r.Add(tc);
            }
            return r.ToArray();
        }

        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null, false, default, default);
        public static Object Instantiate(Object original) => Clone(original, null, false, default, default);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone(original, parent, false, default, default);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Clone(original, null, true, position, rotation);

        static Object Clone(Object original, Transform parent, bool placed, Vector3 pos, Quaternion rot)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            if (!(original is GameObject) && !(original is Component))
            {
                // Objects that are neither GameObjects nor Components are shallow-copied here, so
                // their list and array fields stay shared with the original, unlike Unity, whose
                // Instantiate copies serialized fields into the new object.
                var copy = (Object)original.MemberwiseClone();
                typeof(Object).GetField("id", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(copy, ++nextId);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var srcGo = original is Component oc ? oc.gameObject : (GameObject)original;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component, Component)>();
            var root = CloneTree(srcGo, map, pairs);
            root.name = srcGo.name + "(Clone)";
            foreach (var (s, d) in pairs) CopyFields(s, d, map);
            foreach (var g in map.Values) if (g is GameObject cg) cg.isPrefab = false;
            var rt = root.tr;
            if (!IsNull(parent))
            {
                rt.parentT = parent; parent.children.Add(rt);
                if (placed) { rt.position = pos; rt.rotation = rot; }
            }
            else if (placed) { rt.lp = pos; rt.lr = rot; }
            else { rt.lp = srcGo.tr.position; rt.lr = srcGo.tr.rotation; }
            Engine.Refresh(root);
            return original is Component ? (Object)map[original] : root;
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            var g = new GameObject(src.name, true, src.tr is RectTransform);
            g.activeSelfField = src.activeSelfField; g.tag = src.tag; g.layer = src.layer;
            map[src] = g; map[src.tr] = g.tr;
            g.tr.lp = src.tr.lp; g.tr.lr = src.tr.lr; g.tr.ls = src.tr.ls;
            pairs.Add((src.tr, g.tr));
            foreach (var c in src.comps)
            {
                if (c is Transform || c.destroyed) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                g.Attach(n);
                map[c] = n; pairs.Add((c, n));
            }
            foreach (var ch in src.tr.children.ToArray())
            {
                var cg = CloneTree(ch.gameObject, map, pairs);
                cg.tr.parentT = g.tr; g.tr.children.Add(cg.tr);
            }
            return g;
        }

        static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth = 0)
        {
            var stop = src is Transform ? typeof(Transform) : src is Component ? typeof(Component) : typeof(object);
            for (var t = src.GetType(); t != null && t != stop; t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Every instance field not marked [NonSerialized] is copied here, including
                    // private fields and dictionaries, whereas Unity's Instantiate copies only the
                    // fields its serializer handles.
                    if (f.IsNotSerialized) continue;
                    f.SetValue(dst, CopyValue(f.GetValue(src), map, depth));
                }
        }

        static object CopyValue(object v, Dictionary<object, object> map, int depth)
        {
            if (v == null) return null;
            if (v is Object uo) return map.TryGetValue(uo, out var m) ? m : uo;
            var t = v.GetType();
            if (t.IsValueType || v is string || v is Delegate || v is Type) return v;
            if (map.TryGetValue(v, out var done)) return done;
            if (v is Array a)
            {
                var na = (Array)a.Clone();
                map[v] = na;
                if (a.Rank == 1 && !t.GetElementType().IsValueType)
                    for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
                return na;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(t);
                map[v] = nl;
                foreach (var e in (IList)v) nl.Add(CopyValue(e, map, depth + 1));
                return nl;
            }
            if (depth < 10 && t.IsSerializable && t.Assembly != typeof(object).Assembly && !t.Assembly.GetName().Name.StartsWith("System"))
            {
                var o = RuntimeHelpers.GetUninitializedObject(t);
                map[v] = o;
                CopyFields(v, o, map, depth + 1);
                return o;
            }
            return v;
        }

        internal static void DestroyNow(Object o)
        {
            if (IsNull(o)) return;
            if (o is GameObject g)
            {
                if (g.tr.parentT != null) Engine.RemoveRef(g.tr.parentT.children, g.tr);
                g.tr.parentT = null;
                Kill(g);
            }
            else if (o is Transform) Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            else if (o is Component c)
            {
                Engine.Retire(c);
                if (c.go != null) Engine.RemoveRef(c.go.comps, c);
            }
            else o.destroyed = true;
        }

        static void Kill(GameObject g)
        {
            foreach (var ch in g.tr.children.ToArray()) Kill(ch.gameObject);
            foreach (var c in g.comps.ToArray()) Engine.Retire(c);
            g.destroyed = true;
            Engine.RemoveRef(Engine.objects, g);
        }
    }
}
