// Stands in for Unity's Resources (text prefabs, text assets, placeholder sprites read from
// Resources/ beside the program) and PlayerPrefs (kept in playerprefs.json in the working folder).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        public static T Load<T>(string path) where T : Object
        {
            string key = typeof(T).Name + ":" + path;
            if (!cache.TryGetValue(key, out Object asset))
            {
                string name = path.Substring(path.LastIndexOf('/') + 1);
                if (typeof(T) == typeof(Sprite))
                {
                    // Sprites are never read from disk: any path gives a new Sprite with only its
                    // name set, where Unity returns null for a missing asset.
                    asset = new Sprite { name = name };
                }
                else
                {
                    string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
                    string file = Directory.Exists(dir) ? Directory.GetFiles(dir, name + ".*").FirstOrDefault() : null;
                    if (file == null)
                    {
                        return null;
                    }
                    asset = typeof(T) == typeof(GameObject) ? Prefab(name, file) : new TextAsset(File.ReadAllText(file)) { name = name };
                }
                cache[key] = asset;
            }
            return asset as T;
        }

        // One line an object: "path Component ... key=value ..."; "." is the root.
        static GameObject Prefab(string rootName, string file)
        {
            Dictionary<string, GameObject> objects = new Dictionary<string, GameObject>();
            foreach (string raw in File.ReadAllLines(file))
            {
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                {
                    continue;
                }
                string[] parts = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                string path = parts[0];
                int slash = path.LastIndexOf('/');
                GameObject go = new GameObject(path == "." ? rootName : path.Substring(slash + 1), typeof(RectTransform));
                if (path == ".")
                {
                    go.template = true;
                    Engine.roots.Remove(go);
                }
                else
                {
                    go.transform.SetParent(objects[slash < 0 ? "." : path.Substring(0, slash)].transform, false);
                }
                objects[path] = go;
                foreach (string part in parts.Skip(1))
                {
                    int eq = part.IndexOf('=');
                    if (eq < 0)
                    {
                        go.AddComponent(FindType(part));
                        continue;
                    }
                    string value = part.Substring(eq + 1);
                    Func<float[]> n = () => value.Split(',').Select(v => float.Parse(v, CultureInfo.InvariantCulture)).ToArray();
                    switch (part.Substring(0, eq))
                    {
                        case "pos": go.transform.localPosition = Vector(n(), 0); break;
                        case "scale": go.transform.localScale = Vector(n(), 1); break;
                        case "size": ((RectTransform)go.transform).sizeDelta = Vector(n(), 0); break;
                        case "tag": go.tag = value; break;
                        case "layer": go.layer = LayerMask.NameToLayer(value); break;
                        case "active": go.SetActive(value == "true"); break;
                        default: throw new FormatException(file + ": unknown key in '" + line + "'");
                    }
                }
            }
            return objects["."];
        }

        static Vector3 Vector(float[] n, float z)
        {
            return new Vector3(n[0], n[1], n.Length > 2 ? n[2] : z);
        }

        static Type FindType(string name)
        {
            if (!types.TryGetValue(name, out Type type))
            {
                Assembly own = typeof(Object).Assembly;
                type = own.GetType("UnityEngine." + name) ?? own.GetType("UnityEngine.UI." + name) ?? own.GetType("UnityEngine.EventSystems." + name);
                foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                {
                    if (type != null)
                    {
                        break;
                    }
                    Type[] all;
                    try
                    {
                        all = a.GetTypes();
                    }
                    catch (ReflectionTypeLoadException e)
                    {
                        all = e.Types;
                    }
                    type = all.FirstOrDefault(t => t != null && t.Name == name && typeof(Component).IsAssignableFrom(t));
                }
                if (type == null)
                {
                    throw new TypeLoadException("No component class " + name);
                }
                types[name] = type;
            }
            return type;
        }
    }

    public static class PlayerPrefs
    {
        const string File = "playerprefs.json";
        static Dictionary<string, object> prefs;

        static Dictionary<string, object> Prefs
        {
            get
            {
                if (prefs == null)
                {
                    prefs = System.IO.File.Exists(File) ? JsonConvert.DeserializeObject<Dictionary<string, object>>(System.IO.File.ReadAllText(File)) : new Dictionary<string, object>();
                }
                return prefs;
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Prefs.TryGetValue(key, out object v) && (v is long || v is int) ? Convert.ToInt32(v) : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Prefs[key] = value;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Prefs.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Prefs[key] = value;
        }

        public static bool HasKey(string key)
        {
            return Prefs.ContainsKey(key);
        }

        public static void DeleteAll()
        {
            Prefs.Clear();
            Save();
        }

        public static void Save()
        {
            // Only Save and DeleteAll write the file, so unsaved values are lost when the program
            // ends; Unity also saves them when the application quits.
            System.IO.File.WriteAllText(File, JsonConvert.SerializeObject(Prefs, Formatting.Indented));
        }
    }
}
