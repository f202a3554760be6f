// Stand-in for the data Unity deserializes into a prefab: prefabs are not written, but the few
// component values a script reads from its prefab (the parameter components that name other
// prefabs) are listed in Resources/Prefabs.json by node name, and a prefab node of that name gets
// them when it is made. A value "@path" is Resources.Load(path) of the field's type ("@AudioClip:path"
// names the type where the field is a plain Object). An entry { "child": "name" } gives the node a
// child of that name (or the descendants of a path "a/b"), for the children that scripts list rather
// than find by name.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    internal static class PrefabData
    {
        private static Dictionary<string, List<Dictionary<string, JsonElement>>> _nodes;

        static PrefabData()
        {
            EngineLoop.OnReset += () => _nodes = null;
        }

        private static Dictionary<string, List<Dictionary<string, JsonElement>>> Nodes
        {
            get
            {
                if (_nodes == null)
                {
                    string file = Path.Combine(Resources.RootPath, "Prefabs.json");
                    _nodes = File.Exists(file)
                        ? JsonSerializer.Deserialize<Dictionary<string, List<Dictionary<string, JsonElement>>>>(File.ReadAllText(file))
                        : new Dictionary<string, List<Dictionary<string, JsonElement>>>();
                }
                return _nodes;
            }
        }

        internal static void Apply(GameObject go)
        {
            if (go.name == null || !Nodes.TryGetValue(go.name, out List<Dictionary<string, JsonElement>> components)) return;
            foreach (Dictionary<string, JsonElement> values in components)
            {
                if (values.TryGetValue("child", out JsonElement child))
                {
                    go.transform.Find(child.GetString());
                    continue;
                }
                Type type = FindType(values["type"].GetString());
                go.AddComponent(type, c =>
                {
                    foreach (KeyValuePair<string, JsonElement> pair in values)
                    {
                        if (pair.Key != "type") Set(c, pair.Key, pair.Value);
                    }
                });
            }
        }

        private static Type FindType(string name)
        {
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type t = assembly.GetType(name);
                if (t != null) return t;
            }
            throw new InvalidOperationException("Prefabs.json names a missing component type " + name);
        }

        private static void Set(Component c, string member, JsonElement value)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            FieldInfo field = c.GetType().GetField(member, flags);
            if (field != null)
            {
                field.SetValue(c, Convert(value, field.FieldType));
                return;
            }
            PropertyInfo property = c.GetType().GetProperty(member, flags);
            property.SetValue(c, Convert(value, property.PropertyType));
        }

        /// <summary>"@path" or "@Type:path" loads an asset; arrays fill lists; objects fill the fields of a new instance.</summary>
        private static object Convert(JsonElement value, Type type)
        {
            if (value.ValueKind == JsonValueKind.String && value.GetString().StartsWith("@"))
            {
                string path = value.GetString().Substring(1);
                Type assetType = type == typeof(Object) ? typeof(GameObject) : type;
                int colon = path.IndexOf(':');
                if (colon > 0)
                {
                    assetType = typeof(Object).Assembly.GetType("UnityEngine." + path.Substring(0, colon));
                    path = path.Substring(colon + 1);
                }
                return Resources.Load(path, assetType);
            }
            if (value.ValueKind == JsonValueKind.Array && typeof(System.Collections.IList).IsAssignableFrom(type) && type.IsGenericType)
            {
                var list = (System.Collections.IList)Activator.CreateInstance(type);
                foreach (JsonElement item in value.EnumerateArray()) list.Add(Convert(item, type.GetGenericArguments()[0]));
                return list;
            }
            if (value.ValueKind == JsonValueKind.Object && type.IsClass && type != typeof(string))
            {
                object instance = Activator.CreateInstance(type, true);
                foreach (JsonProperty p in value.EnumerateObject())
                {
                    FieldInfo f = type.GetField(p.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                    f.SetValue(instance, Convert(p.Value, f.FieldType));
                }
                return instance;
            }
            return JsonSerializer.Deserialize(value.GetRawText(), type);
        }
    }
}
