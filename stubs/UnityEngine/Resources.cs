// Stand-in for UnityEngine.Resources (Unity engine): loads prefabs (plain text form), text, PNG and WAV from UnityHost.ResourcesPath.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly string[] Extensions = { ".prefab", ".json", ".txt", ".bytes", ".png", ".wav" };
        private static readonly Dictionary<string, Object> Cache = new Dictionary<string, Object>();
        private static readonly Dictionary<string, Type> Types = new Dictionary<string, Type>();

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        // The same asset object each time; a prefab is a GameObject outside the scene until instantiated.
        public static Object Load(string path, Type systemTypeInstance)
        {
            // Extensions are tried in this order and the first asset of the asked type is
            // returned: with x.json and x.png present, Load("x") gives the TextAsset and
            // Load<Texture2D>("x") the texture; Unity finds names among assets built from
            // Resources folders.
            foreach (string ext in Extensions)
            {
                string file = Path.Combine(UnityHost.ResourcesPath, path + ext);
                if (!File.Exists(file))
                {
                    continue;
                }
                if (!Cache.TryGetValue(file, out Object o) || o == null)
                {
                    Cache[file] = o = LoadFile(file, ext);
                }
                if (systemTypeInstance.IsInstanceOfType(o))
                {
                    return o;
                }
            }
            return null;
        }

        // Drops the loader's hold on its assets; those the game still references stay alive, the rest are collected.
        public static AsyncOperation UnloadUnusedAssets()
        {
            ClearCache();
            return new AsyncOperation();
        }

        internal static void ClearCache()
        {
            Cache.Clear();
        }

        private static Object LoadFile(string file, string ext)
        {
            string name = Path.GetFileNameWithoutExtension(file);
            byte[] bytes = ext == ".prefab" ? null : File.ReadAllBytes(file);
            Object o = ext == ".prefab" ? ParsePrefab(file)
                : ext == ".png" ? Texture2D.FromPng(bytes)
                : ext == ".wav" ? AudioClip.FromWav(name, bytes)
                : new TextAsset(bytes);
            if (o != null)
            {
                o.name = name;
            }
            return o;
        }

        // One line per object: <path> [!inactive] [@x,y[,z]] [Type[{field=value;...}] ...]; the first line is the root.
        internal static GameObject ParsePrefab(string file)
        {
            var byPath = new Dictionary<string, GameObject>();
            GameObject root = null;
            string[] lines = File.ReadAllLines(file);
            for (int n = 0; n < lines.Length; n++)
            {
                string line = lines[n].Trim();
                if (line.Length == 0 || line[0] == '#')
                {
                    continue;
                }
                try
                {
                    List<string> tokens = Tokens(line);
                    string path = tokens[0];
                    int slash = path.LastIndexOf('/');
                    var go = new GameObject(path.Substring(slash + 1));
                    if (root == null)
                    {
                        root = go;
                        go.asset = true;
                    }
                    else
                    {
                        // Unity keeps prefabs as serialized assets; here a child's path leaves out
                        // the root's name (a under the root, a/b under a), and the line for a must
                        // come before a/b, or the lookup throws and is reported as file:line.
                        go.transform.SetParent((slash < 0 ? root : byPath[path.Substring(0, slash)]).transform, false);
                        byPath[path] = go;
                    }
                    foreach (string token in tokens.Skip(1))
                    {
                        AddToken(go, token);
                    }
                }
                catch (Exception e)
                {
                    throw new FormatException(file + ":" + (n + 1) + ": " + e.Message, e);
                }
            }
            return root;
        }

        private static List<string> Tokens(string line)
        {
            var tokens = new List<string>();
            var sb = new StringBuilder();
            bool inBraces = false;
            foreach (char ch in line + " ")
            {
                if (char.IsWhiteSpace(ch) && !inBraces)
                {
                    if (sb.Length > 0)
                    {
                        tokens.Add(sb.ToString());
                        sb.Clear();
                    }
                    continue;
                }
                // Spaces inside braces stay in the token, so T{text=a b} is one token; braces do
                // not nest, and the first closing brace ends the group.
                inBraces = ch == '{' || (inBraces && ch != '}');
                sb.Append(ch);
            }
            return tokens;
        }

        private static void AddToken(GameObject go, string token)
        {
            if (token == "!inactive")
            {
                go.activeSelf = false;
                return;
            }
            if (token[0] == '@')
            {
                go.transform.localPosition = (Vector3)Convert(token.Substring(1), typeof(Vector3));
                return;
            }
            int brace = token.IndexOf('{');
            string typeName = brace < 0 ? token : token.Substring(0, brace);
            Type type = FindType(typeName) ?? throw new TypeLoadException("unknown component type " + typeName);
            Component c = go.AddComponent(type);
            if (brace < 0)
            {
                return;
            }
            foreach (string pair in token.Substring(brace + 1).TrimEnd('}').Split(';'))
            {
                int eq = pair.IndexOf('=');
                if (eq > 0)
                {
                    SetMember(c, pair.Substring(0, eq).Trim(), pair.Substring(eq + 1).Trim());
                }
            }
        }

        /// <summary>
        /// Any field, private or public, or else a writable property is set, checking each class
        /// from the most derived up; Unity's prefabs fill only serialized fields.
        /// </summary>
        private static void SetMember(object target, string name, string value)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, flags);
                if (f != null)
                {
                    f.SetValue(target, Convert(value, f.FieldType));
                    return;
                }
                PropertyInfo p = t.GetProperty(name, flags);
                if (p != null && p.CanWrite)
                {
                    p.SetValue(target, Convert(value, p.PropertyType));
                    return;
                }
            }
            throw new MissingMemberException(target.GetType().Name, name);
        }

        private static object Convert(string s, Type type)
        {
            if (type == typeof(string))
            {
                return s;
            }
            if (type.IsEnum)
            {
                return Enum.Parse(type, s, true);
            }
            if (type == typeof(Vector2) || type == typeof(Vector3) || type == typeof(Color))
            {
                // Missing parts default to 0 and a missing alpha to 1, so @1,2 gives the position
                // (1, 2, 0).
                float[] v = s.Split(',').Select(x => float.Parse(x, CultureInfo.InvariantCulture)).ToArray();
                float At(int i, float d) { return i < v.Length ? v[i] : d; }
                return type == typeof(Vector2) ? new Vector2(At(0, 0), At(1, 0))
                    : type == typeof(Vector3) ? new Vector3(At(0, 0), At(1, 0), At(2, 0))
                    : (object)new Color(At(0, 0), At(1, 0), At(2, 0), At(3, 1));
            }
            return System.Convert.ChangeType(s, type, CultureInfo.InvariantCulture);
        }

        // Game, then Stubs, then any loaded assembly: global namespace, then UnityEngine, then any namespace.
        private static Type FindType(string name)
        {
            if (Types.TryGetValue(name, out Type found))
            {
                return found;
            }
            var assemblies = new List<Assembly>();
            try
            {
                assemblies.Add(Assembly.Load("Game"));
            }
            catch (Exception)
            {
            }
            assemblies.Add(typeof(Object).Assembly);
            assemblies.AddRange(AppDomain.CurrentDomain.GetAssemblies());
            Func<Type, bool> isComponent = t => t != null && typeof(Component).IsAssignableFrom(t);
            found = assemblies.Select(a => a.GetType(name)).FirstOrDefault(isComponent)
                ?? assemblies.Select(a => a.GetType("UnityEngine." + name)).FirstOrDefault(isComponent)
                ?? assemblies.SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types; } })
                    .FirstOrDefault(t => isComponent(t) && t.Name == name);
            if (found != null)
            {
                Types[name] = found;
            }
            return found;
        }
    }
}
