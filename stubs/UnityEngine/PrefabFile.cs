// Stand-in of the Unity engine for running the game's scripts outside the engine: a prefab saved as a file.
// The engine deserializes a prefab into a tree of GameObjects with their components; here a ".prefab" file
// under Resources is a small JSON tree of the same:
//   { "name": "Panel", "active": true, "components": { "UIButton": {}, "UILabel": { "text": "..." } },
//     "children": [ { "name": "Child", ... } ] }
// The art is not there: the objects stay blank placeholders, so a component asked for and not listed is
// added blank, as for any other placeholder.
using System;
using System.IO;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    internal static class PrefabFile
    {
        internal static bool IsPrefab(string file) { return file != null && file.EndsWith(".prefab", StringComparison.OrdinalIgnoreCase); }

        internal static GameObject Load(string file)
        {
            return Build(JObject.Parse(File.ReadAllText(file)), null, Path.GetFileNameWithoutExtension(file));
        }

        private static GameObject Build(JObject node, GameObject parent, string defaultName)
        {
            GameObject go = GameObject.CreateAsset((string)node["name"] ?? defaultName);
            go.m_ActiveSelf = (bool?)node["active"] ?? true;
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
                    JObject values = p.Value as JObject;
                    if (values != null) SetValues(c, values);
                }
            }
            JArray children = node["children"] as JArray;
            if (children != null)
                foreach (JObject child in children) Build(child, go, "GameObject");
            return go;
        }

        // The serialized values of a component: its public fields and properties by name.
        private static void SetValues(Component c, JObject values)
        {
            foreach (JProperty v in values.Properties())
            {
                System.Reflection.FieldInfo f = c.GetType().GetField(v.Name);
                if (f != null) { f.SetValue(c, v.Value.ToObject(f.FieldType)); continue; }
                System.Reflection.PropertyInfo pi = c.GetType().GetProperty(v.Name);
                if (pi == null || !pi.CanWrite) throw new InvalidDataException("Prefab: " + c.GetType().Name + " has no member " + v.Name);
                pi.SetValue(c, v.Value.ToObject(pi.PropertyType));
            }
        }
    }
}
