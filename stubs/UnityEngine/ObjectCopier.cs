// Stand-in of the Unity engine for running the game's scripts outside the engine: the field copy that
// Instantiate does (serialized fields of scripts; every field of the engine's own and other stand-in
// components), with references into the copied hierarchy pointed at the copies.
#pragma warning disable SYSLIB0050
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class ObjectCopier
    {
        private static readonly Assembly s_StandIns = typeof(ObjectCopier).Assembly;

        internal static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            for (Type t = src.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                CopyDeclared(t, src, dst, map, 0);
        }

        private static void CopyDeclared(Type t, object src, object dst, Dictionary<Object, Object> map, int depth)
        {
            bool standIn = t.Assembly == s_StandIns;
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (f.IsInitOnly || (f.Attributes & FieldAttributes.NotSerialized) != 0) continue;
                if (!standIn && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                if (!standIn && typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                f.SetValue(dst, CopyValue(f.GetValue(src), map, depth, standIn));
            }
        }

        private static object CopyValue(object v, Dictionary<Object, Object> map, int depth, bool standIn)
        {
            if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
            Object o = v as Object;
            if (o != null)
            {
                Object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : v;
            }
            // Past this depth the value is handed over as the same instance, shared by the
            // original and the copy. Unity's serializer copies nested data only down to ten levels
            // and drops anything deeper.
            if (depth > 7) return v;
            Type vt = v.GetType();
            if (v is Array)
            {
                Array a = (Array)v;
                // A multidimensional array gets a shallow Clone, with its elements not remapped.
                // Unity does not serialize such arrays, so its copy keeps what the script's own
                // initializer gave.
                if (a.Rank != 1) return a.Clone();
                Array copy = Array.CreateInstance(vt.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map, depth + 1, standIn), i);
                return copy;
            }
            if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)v, copy = (IList)Activator.CreateInstance(vt);
                foreach (object e in list) copy.Add(CopyValue(e, map, depth + 1, standIn));
                return copy;
            }
            if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(Dictionary<,>))
                return standIn ? Activator.CreateInstance(vt, v) : v;
            if (vt.IsValueType || (vt.Attributes & TypeAttributes.Serializable) != 0 && !(v is Delegate))
            {
                object copy = vt.IsValueType ? v : (vt.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null ? Activator.CreateInstance(vt, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(vt));
                if (vt.IsValueType && vt.Assembly == s_StandIns) return v;
                for (Type t = vt; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
                    CopyDeclaredAll(t, v, copy, map, depth + 1);
                return copy;
            }
            // Any other reference, such as an instance of a class without [Serializable], is
            // shared with the copy. Unity leaves such a field at the script's own initial value.
            return v;
        }

        private static void CopyDeclaredAll(Type t, object src, object dst, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                // Inside a copied serializable value, every field is carried across, private and
                // readonly ones included. Unity copies only the public and [SerializeField] fields
                // there.
                if ((f.Attributes & FieldAttributes.NotSerialized) != 0) continue;
                f.SetValue(dst, CopyValue(f.GetValue(src), map, depth, true));
            }
        }
    }
}

namespace UnityEngine
{
    // What the editor would have wired: a script's serialized fields that the scene left empty get
    // blank objects (a child placeholder GameObject, its Transform, a blank component on it, a blank
    // asset), and null serialized arrays, lists and strings get empty ones, as the engine's
    // deserialization leaves them.
    internal static class BlankWiring
    {
        private static readonly Assembly s_StandIns = typeof(BlankWiring).Assembly;
        private const int MaxDepth = 3;

        internal static bool IsStandIn(Type t) { return t.Assembly == s_StandIns; }

        internal static void Wire(Component c, ICollection<string> leftEmpty = null)
        {
            if (c == null || c is Transform || IsStandIn(c.GetType())) return;
            for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || (f.Attributes & FieldAttributes.NotSerialized) != 0) continue;
                    if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    if (leftEmpty != null && leftEmpty.Contains(f.Name)) continue;
                    // A hidden field is still serialized (its arrays, lists and strings come out empty);
                    // only no object is wired into it in the editor.
                    bool container = f.FieldType == typeof(string) || f.FieldType.IsArray
                        || (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>));
                    if (f.GetCustomAttribute<HideInInspector>() != null && !container) continue;
                    object v = f.GetValue(c);
                    if (v is Object ? (Object)v != null : v != null) continue;
                    object blank = Blank(c, f.Name, f.FieldType);
                    if (blank != null) f.SetValue(c, blank);
                }
            }
        }

        private static object Blank(Component owner, string name, Type ft)
        {
            if (ft == typeof(string)) return "";
            if (ft.IsArray) return Array.CreateInstance(ft.GetElementType(), 0);
            if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(ft);
            if (ft == typeof(GameObject)) return Child(owner, name);
            if (ft == typeof(Transform)) return Child(owner, name).transform;
            if (ft.IsAbstract || ft.IsInterface || typeof(Delegate).IsAssignableFrom(ft)) return null;
            if (typeof(Component).IsAssignableFrom(ft))
            {
                if (IsStandIn(ft)) return Child(owner, name).AddComponent(ft);
                // A script of the game: the one on this object or above it (a back reference), else a
                // blank one on a new child, no deeper than a few placeholders down.
                for (Transform t = owner.transform; t != null; t = t.parent)
                {
                    Component found = t.gameObject.FindComponentOf(ft);
                    if (found != null) return found;
                }
                int depth = 0;
                for (Transform t = owner.transform; t != null && t.gameObject.m_Placeholder; t = t.parent) depth++;
                if (depth >= MaxDepth || ft.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null) return null;
                return Child(owner, name).AddComponent(ft);
            }
            if (typeof(Object).IsAssignableFrom(ft))
            {
                if (!IsStandIn(ft) || ft.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null) return null;
                Object asset = (Object)Activator.CreateInstance(ft, true);
                asset.name = name;
                return asset;
            }
            if (!ft.IsValueType && !IsStandIn(ft) && ft.Assembly != typeof(object).Assembly && (ft.Attributes & TypeAttributes.Serializable) != 0
                && ft.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                return Activator.CreateInstance(ft, true);
            return null;
        }

        private static GameObject Child(Component owner, string name)
        {
            GameObject go = new GameObject(name);
            go.m_Placeholder = true;
            go.transform.SetParent(owner.transform, false);
            return go;
        }
    }
}
