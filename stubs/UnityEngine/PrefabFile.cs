// Stand-in of the Unity engine for running the game's scripts outside the engine: a prefab saved as a file.
// The engine deserializes a prefab into a tree of GameObjects with their components; here a ".prefab" file
// under Resources is a small JSON tree of the same:
//   { "name": "Panel", "active": true, "layer": "UI", "components": { "UIButton": {}, "UILabel": { "text": "..." } },
//     "children": [ { "name": "Child", ... } ] }
// A value "@Child/Label" refers to the object at that path below the root (its component of the field's type),
// a list [ "@A", "@B" ] to those objects; another name given to an asset field (a material, a sprite) is the
// asset at that Resources path, and a material { "shader": "Sprites/Default" } a new one with that shader.
// The art is not there (sprites, materials are blank), but the components are those listed, no other, as
// in the engine (GameObject.m_FromFile); the fields the file leaves empty are wired blank, those it sets to null stay empty.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    internal static class PrefabFile
    {
        internal static bool IsPrefab(string file) { return file != null && file.EndsWith(".prefab", StringComparison.OrdinalIgnoreCase); }

        internal static GameObject Load(string file)
        {
            List<KeyValuePair<Component, JObject>> values = new List<KeyValuePair<Component, JObject>>();
            GameObject root = Build(JObject.Parse(File.ReadAllText(file)), null, Path.GetFileNameWithoutExtension(file), values);
            foreach (KeyValuePair<Component, JObject> v in values) SetValues(v.Key, v.Value, root);
            // The fields the file leaves empty are wired blank, as for any placeholder; a field it sets to null stays empty.
            foreach (Component c in root.GetComponentsInChildren<Component>(true))
            {
                JObject v = values.Find(p => p.Key == c).Value;
                BlankWiring.Wire(c, v == null ? null : v.Properties().Where(p => p.Value.Type == JTokenType.Null).Select(p => p.Name).ToList());
            }
            return root;
        }

        private static GameObject Build(JObject node, GameObject parent, string defaultName, List<KeyValuePair<Component, JObject>> values)
        {
            GameObject go = GameObject.CreateAsset((string)node["name"] ?? defaultName);
            go.m_Placeholder = false;
            go.m_FromFile = true;
            go.m_ActiveSelf = (bool?)node["active"] ?? true;
            if (node["layer"] != null) go.layer = LayerMask.NameToLayer((string)node["layer"]);
            if (parent != null)
            {
                go.transform.m_Parent = parent.transform;
                parent.transform.m_Children.Add(go.transform);
            }
            JObject components = node["components"] as JObject;
            if (components != null)
            {
                foreach (JProperty p in components.Properties())
                {
                    Type type = GameObject.TypeNamed(p.Name);
                    if (type == null) throw new InvalidDataException("Prefab " + go.name + ": no component type " + p.Name);
                    Component c = go.AddComponent(type);
                    JObject v = p.Value as JObject;
                    if (v != null) values.Add(new KeyValuePair<Component, JObject>(c, v));
                }
            }
            JArray children = node["children"] as JArray;
            if (children != null)
                foreach (JObject child in children) Build(child, go, "GameObject", values);
            go.m_Placeholder = true;
            return go;
        }

        private static object Refer(GameObject root, string text, Type type)
        {
            Transform t = text == "@" ? root.transform : root.transform.Find(text.Substring(1));
            if (t == null) throw new InvalidDataException("Prefab " + root.name + ": nothing at " + text);
            return type == typeof(GameObject) ? t.gameObject : type == typeof(Transform) ? (object)t : t.gameObject.GetComponent(type);
        }

        // The serialized values of a component: its public fields and properties by name; "@a/b" is a
        // reference to the object at that path below the prefab's root (or its component of the type).
        private static void SetValues(Component c, JObject values, GameObject root)
        {
            foreach (JProperty v in values.Properties())
            {
                System.Reflection.FieldInfo f = c.GetType().GetField(v.Name);
                System.Reflection.PropertyInfo pi = f == null ? c.GetType().GetProperty(v.Name) : null;
                if (f == null && (pi == null || !pi.CanWrite)) throw new InvalidDataException("Prefab: " + c.GetType().Name + " has no member " + v.Name);
                Type type = f != null ? f.FieldType : pi.PropertyType;
                string text = v.Value.Type == JTokenType.String ? (string)v.Value : null;
                object value;
                if (text != null && text.StartsWith("@") && typeof(Object).IsAssignableFrom(type)) value = Refer(root, text, type);
                // A material written as { "shader": "name" }: a new one with that shader.
                else if (v.Value.Type == JTokenType.Object && type == typeof(Material)) value = new Material(Shader.Find((string)v.Value["shader"]));
                // A list of references, as ["@a", "@b"] (a List<T> or T[] of objects below the root), or of assets by name.
                else if (v.Value.Type == JTokenType.Array && (type.IsArray || type.IsGenericType) && typeof(Object).IsAssignableFrom(type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0]))
                {
                    Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                    System.Collections.IList list = (System.Collections.IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(element));
                    foreach (JToken item in (JArray)v.Value) list.Add(((string)item).StartsWith("@") ? Refer(root, (string)item, element) : Resources.Load((string)item, element));
                    if (type.IsArray) { Array array = Array.CreateInstance(element, list.Count); list.CopyTo(array, 0); value = array; } else value = list;
                }
                // Any other name of an asset (a material, a sprite) loads it, blank when it has no file.
                else if (text != null && typeof(Object).IsAssignableFrom(type)) value = Resources.Load(text, type);
                // An event list as the editor wires it: [ { "target": "@path", "method": "Name" } ], the method of a script there.
                else if (type == typeof(List<EventDelegate>)) value = Delegates((JArray)v.Value, root);
                else value = v.Value.ToObject(type);
                if (f != null) f.SetValue(c, value); else pi.SetValue(c, value);
            }
        }

        private static List<EventDelegate> Delegates(JArray entries, GameObject root)
        {
            List<EventDelegate> list = new List<EventDelegate>();
            foreach (JObject e in entries)
            {
                string path = (string)e["target"], method = (string)e["method"];
                Transform t = path == "@" ? root.transform : root.transform.Find(path.Substring(1));
                MonoBehaviour target = t == null ? null : System.Array.Find(t.GetComponents<MonoBehaviour>(), m => m.GetType().GetMethod(method) != null);
                if (target == null) throw new InvalidDataException("Prefab " + root.name + ": no method " + method + " at " + path);
                list.Add(new EventDelegate(target, method));
            }
            return list;
        }
    }
}
