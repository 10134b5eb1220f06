// Engine stand-in (plain stand-in): Resources (files under the program's Resources/ folder; a prefab is built from
// its plain view "<path>.prefab.json" where one ships, else, like a missing texture, a blank placeholder), async loads, WWW over file:// and http (HttpClient), asset bundles and Caching.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction, IWaitable
    {
        public bool isDone { get; internal set; } = true;
        /// <summary>
        /// Here progress is only ever 0 or 1, following isDone; Unity reports fractional progress
        /// while an operation runs.
        /// </summary>
        public float progress { get { return isDone ? 1f : 0f; } }

        bool IWaitable.IsDone { get { return isDone; } }
    }

    public sealed class ResourceRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    public static class Resources
    {
        private static readonly string[] s_Extensions = { "", ".txt", ".json", ".bytes", ".xml" };
        private static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();  // placeholders, one per path and type

        /// <summary>AppContext.BaseDirectory + "Resources".</summary>
        internal static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            Object file = LoadFile(path, systemTypeInstance);
            if (file != null)
                return file;
            string key = systemTypeInstance.FullName + ":" + path;
            lock (s_Cache)
            {
                if (s_Cache.TryGetValue(key, out Object cached) && !cached.m_Destroyed)
                    return cached;
                // A path with no file gives a blank object of the asked type here, where Unity
                // returns null for a missing resource; only a type with no placeholder gives null.
                Object obj = Placeholder(path, systemTypeInstance);
                if (obj != null)
                    s_Cache[key] = obj;
                return obj;
            }
        }

        private static Object LoadFile(string path, Type type)
        {
            // Only text-like files are read from disk here; Unity loads any asset type stored
            // under Resources.
            if (!type.IsAssignableFrom(typeof(TextAsset)))
                return null;
            foreach (string ext in s_Extensions)
            {
                string file = Path.Combine(Root, path + ext);
                if (File.Exists(file))
                    return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileNameWithoutExtension(path) };
            }
            return null;
        }

        private static Object Placeholder(string path, Type type)
        {
            string name = Path.GetFileName(path);
            if (type == typeof(GameObject))
            {
                // A prefab's plain view, where the program ships one: its objects and their components by type name.
                string view = Path.Combine(Root, path + ".prefab.json");
                return File.Exists(view) ? BuildView(JsonDocument.Parse(File.ReadAllText(view)).RootElement, name, null) : new GameObject(name, true);
            }
            if (type == typeof(Texture2D) || type == typeof(Texture) || type == typeof(Object))
                return new Texture2D(2, 2) { name = name };
            if (type == typeof(Sprite))  // its bounds those of its 2x2 texture at the engine's default 100 pixels a unit
                return new Sprite { name = name, texture = new Texture2D(2, 2) { name = name }, bounds = new Bounds(Vector3.zero, new Vector3(0.02f, 0.02f, 0f)) };
            if (type == typeof(Material))
                return new Material() { name = name };
            if (type == typeof(AudioClip))
                return new AudioClip { name = name };
            if (type == typeof(Font))
                return new Font { name = name };
            return null;
        }

        /// <summary>{"components": ["UIPanel", …], "fields": {"UIPanel.depth": 2, "Control.m_Label": "@content/label", …},
        /// "children": {"content": {…}, …}}; every part may be left out. A field's value is set as the prefab's editor
        /// sets it: a plain value, or "@path" for the object at that path below the view's root ("@" the root itself),
        /// given to the field as the GameObject, its Transform or its component of the field's type, or another asset
        /// by its resource path (as Resources.Load gives it); a list takes many, a serializable class its fields.</summary>
        private static GameObject BuildView(JsonElement view, string name, Transform parent)
        {
            List<KeyValuePair<GameObject, JsonElement>> fields = new List<KeyValuePair<GameObject, JsonElement>>();
            GameObject root = BuildView(view, name, parent, fields);
            foreach (KeyValuePair<GameObject, JsonElement> pair in fields)
            {
                foreach (JsonProperty field in pair.Value.EnumerateObject())
                {
                    int dot = field.Name.LastIndexOf('.');
                    string typeName = field.Name.Substring(0, dot), member = field.Name.Substring(dot + 1);
                    Component target = Array.Find(pair.Key.GetComponents<Component>(), c => c.GetType().Name == typeName || c.GetType().FullName == typeName)
                        ?? throw new InvalidOperationException("No component " + typeName + " on " + pair.Key.name);
                    SetMember(target, member, field.Value, root);
                }
            }
            return root;
        }

        private static GameObject BuildView(JsonElement view, string name, Transform parent, List<KeyValuePair<GameObject, JsonElement>> fields)
        {
            GameObject go = new GameObject(name, true);
            go.transform.parent = parent;
            if (view.TryGetProperty("components", out JsonElement components))
                foreach (JsonElement component in components.EnumerateArray())
                    go.AddComponent(FindType(component.GetString()));
            if (view.TryGetProperty("fields", out JsonElement values))
                fields.Add(new KeyValuePair<GameObject, JsonElement>(go, values));
            if (view.TryGetProperty("children", out JsonElement children))
                foreach (JsonProperty child in children.EnumerateObject())
                    BuildView(child.Value, child.Name, go.transform, fields);
            return go;
        }

        private const System.Reflection.BindingFlags Members = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic;
        private static readonly JsonSerializerOptions s_Values = new JsonSerializerOptions { IncludeFields = true, Converters = { new System.Text.Json.Serialization.JsonStringEnumConverter() } };

        private static void SetMember(Component target, string member, JsonElement value, GameObject root)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                System.Reflection.FieldInfo field = t.GetField(member, Members | System.Reflection.BindingFlags.DeclaredOnly);
                if (field != null)
                {
                    field.SetValue(target, ViewValue(value, field.FieldType, root));
                    return;
                }
                System.Reflection.PropertyInfo property = t.GetProperty(member, Members | System.Reflection.BindingFlags.DeclaredOnly);
                if (property != null && property.CanWrite)
                {
                    property.SetValue(target, ViewValue(value, property.PropertyType, root));
                    return;
                }
            }
            throw new InvalidOperationException("No field " + member + " on " + target.GetType().Name);
        }

        private static object ViewValue(JsonElement value, Type type, GameObject root)
        {
            if (value.ValueKind == JsonValueKind.Array && type != typeof(string))
            {
                bool isArray = type.IsArray;
                Type item = isArray ? type.GetElementType() : type.GetGenericArguments()[0];
                System.Collections.IList list = (System.Collections.IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(item));
                foreach (JsonElement element in value.EnumerateArray())
                    list.Add(ViewValue(element, item, root));
                if (!isArray)
                    return list;
                Array array = Array.CreateInstance(item, list.Count);
                list.CopyTo(array, 0);
                return array;
            }
            if (value.ValueKind == JsonValueKind.String && typeof(Object).IsAssignableFrom(type) && value.GetString().StartsWith("@"))
            {
                string path = value.GetString().Substring(1);
                Transform at = path.Length == 0 ? root.transform : root.transform.Find(path);
                if ((object)at == null)
                    throw new InvalidOperationException("No object " + path + " in " + root.name);
                if (type == typeof(GameObject))
                    return at.gameObject;
                return at.GetComponent(type) ?? throw new InvalidOperationException("No " + type.Name + " on " + path);
            }
            if (value.ValueKind == JsonValueKind.String && typeof(Object).IsAssignableFrom(type))
                return Load(value.GetString(), type);  // an asset (a material, another prefab) by its resource path
            if (value.ValueKind == JsonValueKind.Object && type.IsClass && !typeof(Object).IsAssignableFrom(type))
            {
                // A serializable class held in the field: each of its members set the same way.
                object instance = Activator.CreateInstance(type, true);
                foreach (JsonProperty member in value.EnumerateObject())
                {
                    System.Reflection.FieldInfo field = type.GetField(member.Name, Members);
                    field.SetValue(instance, ViewValue(member.Value, field.FieldType, root));
                }
                return instance;
            }
            return JsonSerializer.Deserialize(value.GetRawText(), type, s_Values);
        }

        private static Type FindType(string name)
        {
            foreach (System.Reflection.Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type type = assembly.GetType(name);
                if (type != null)
                    return type;
            }
            throw new InvalidOperationException("No component type " + name);
        }

        /// <summary>The files of the folder Resources/path; a sprite sheet that has no folder is three blank sprites "name_0".."name_2".</summary>
        public static T[] LoadAll<T>(string path) where T : Object
        {
            List<T> list = new List<T>();
            string dir = Path.Combine(Root, path);
            if (Directory.Exists(dir))
            {
                foreach (string file in Directory.GetFiles(dir))
                {
                    T item = Load<T>(path + "/" + Path.GetFileNameWithoutExtension(file));
                    if ((object)item != null)
                        list.Add(item);
                }
            }
            else if (typeof(T) == typeof(Sprite))
            {
                for (int i = 0; i < 3; i++)
                    list.Add((T)Placeholder(path + "_" + i, typeof(T)));
            }
            return list.ToArray();
        }

        public static ResourceRequest LoadAsync<T>(string path) where T : Object
        {
            // The load is done at once, so the request is already complete when returned; Unity
            // loads in the background.
            return new ResourceRequest { asset = Load<T>(path) };
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            // Frees nothing and is complete at once, unlike Unity, which unloads assets no longer
            // referenced.
            return new AsyncOperation();
        }
    }

    /// <summary>A download of a file:// path or an http address, done on a background task; polled by isDone.</summary>
    public sealed class WWW : IDisposable, IWaitable
    {
        private static readonly HttpClient s_Http = new HttpClient(new HttpClientHandler { UseProxy = false });
        private readonly Task m_Task;
        private byte[] m_Bytes;
        private string m_Error;

        public WWW(string url)
        {
            this.url = url;
            m_Task = Task.Run(() => Fetch(url));
        }

        private async Task Fetch(string address)
        {
            try
            {
                if (address.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
                {
                    m_Bytes = await File.ReadAllBytesAsync(new Uri(address).LocalPath);
                }
                else
                {
                    using (HttpResponseMessage response = await s_Http.GetAsync(address))
                    {
                        m_Bytes = await response.Content.ReadAsByteArrayAsync();
                        if (!response.IsSuccessStatusCode)
                            m_Error = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
            }
            catch (Exception e)
            {
                m_Error = e.Message;
                m_Bytes = new byte[0];
            }
        }

        public static WWW LoadFromCacheOrDownload(string url, int version)
        {
            // The version is ignored and nothing is cached; Unity keeps the download in its cache
            // by version.
            return new WWW(url);
        }

        public string url { get; private set; }
        public bool isDone { get { return m_Task.IsCompleted; } }
        public float progress { get { return isDone ? 1f : 0f; } }

        public string error
        {
            get
            {
                m_Task.Wait();
                return m_Error;
            }
        }

        public byte[] bytes
        {
            get
            {
                m_Task.Wait();
                return m_Bytes;
            }
        }

        public string text
        {
            get { return System.Text.Encoding.UTF8.GetString(bytes); }
        }

        public Texture2D texture
        {
            get
            {
                Texture2D t = new Texture2D(2, 2);
                t.LoadImage(bytes);
                return t;
            }
        }

        public AssetBundle assetBundle
        {
            // A new empty bundle on each read, built from none of the downloaded bytes, unlike
            // Unity.
            get { return new AssetBundle(); }
        }

        bool IWaitable.IsDone { get { return isDone; } }

        /// <summary>
        /// Does nothing here, unlike Unity, which aborts a running download and frees it.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public sealed class AssetBundle : Object
    {
        /// <summary>
        /// Always null in this stub, whatever the bundle was made from.
        /// </summary>
        public Object mainAsset { get { return null; } }

        public static AssetBundle CreateFromMemoryImmediate(byte[] binary)
        {
            // The bytes are ignored; Unity builds the bundle from them.
            return new AssetBundle();
        }

        public Object[] LoadAll()
        {
            // Always empty in this stub; Unity returns the bundle's assets.
            return new Object[0];
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
        }
    }

    public static class Caching
    {
        /// <summary>
        /// Always reports unlimited free space; Unity reports the cache's actual free space.
        /// </summary>
        public static long spaceFree { get { return long.MaxValue; } }

        public static bool CleanCache()
        {
            return true;
        }

        public static bool IsVersionCached(string url, int version)
        {
            // Always false here, so no URL ever counts as cached.
            return false;
        }
    }
}
