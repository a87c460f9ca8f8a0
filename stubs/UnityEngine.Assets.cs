// Stand-in for the Unity engine's assets: Resources (assets as JSON and blank placeholder PNGs under the
// program's Resources folder), JsonUtility, Sprite, Texture2D (with real blank PNG/JPG encoding) and
// UnityWebRequestTexture on local files.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public class Texture2D : Object
    {
        public int width, height;

        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        // A real PNG of the texture's size, blank (white).
        public byte[] EncodeToPNG()
        {
            var raw = new MemoryStream();
            using (var z = new ZLibStream(raw, CompressionLevel.Optimal, true))
            {
                var row = new byte[1 + width * 3];
                for (int i = 1; i < row.Length; i++) row[i] = 255;
                for (int y = 0; y < height; y++) z.Write(row, 0, row.Length);
            }
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            var ihdr = new byte[13];
            BE(ihdr, 0, width); BE(ihdr, 4, height);
            ihdr[8] = 8; ihdr[9] = 2;
            Chunk(png, "IHDR", ihdr);
            Chunk(png, "IDAT", raw.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        // A real baseline JPEG of the texture's size, blank (mid grey): every 8x8 block has DC difference 0 and no AC.
        public byte[] EncodeToJPG()
        {
            var j = new MemoryStream();
            void Seg(int marker, params byte[] body)
            {
                j.Write(new byte[] { 0xFF, (byte)marker, (byte)((body.Length + 2) >> 8), (byte)(body.Length + 2) });
                j.Write(body);
            }
            j.Write(new byte[] { 0xFF, 0xD8 });
            Seg(0xDB, new byte[] { 0 }.Concat(Enumerable.Repeat((byte)1, 64)).ToArray());
            Seg(0xC0, 8, (byte)(height >> 8), (byte)height, (byte)(width >> 8), (byte)width, 1, 1, 0x11, 0);
            var oneCode = new byte[] { 1 }.Concat(new byte[15]).Concat(new byte[] { 0 }).ToArray();
            Seg(0xC4, new byte[] { 0x00 }.Concat(oneCode).ToArray());
            Seg(0xC4, new byte[] { 0x10 }.Concat(oneCode).ToArray());
            Seg(0xDA, 1, 1, 0x00, 0, 63, 0);
            int blocks = ((width + 7) / 8) * ((height + 7) / 8);
            // Two zero bits a block (DC category 0, then end of block), padded with one bits.
            var data = new byte[(blocks * 2 + 7) / 8];
            int pad = data.Length * 8 - blocks * 2;
            if (pad > 0) data[data.Length - 1] = (byte)((1 << pad) - 1);
            j.Write(data);
            j.Write(new byte[] { 0xFF, 0xD9 });
            return j.ToArray();
        }

        static void BE(byte[] b, int at, int v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }

        static void Chunk(Stream s, string type, byte[] data)
        {
            var head = new byte[8];
            BE(head, 0, data.Length);
            for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
            s.Write(head);
            s.Write(data);
            uint crc = 0xFFFFFFFF;
            foreach (var b in head.Skip(4).Concat(data))
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            var c = new byte[4];
            BE(c, 0, (int)~crc);
            s.Write(c);
        }

        // The size of a PNG or JPEG image, or null when the bytes are neither.
        internal static Texture2D FromImage(byte[] b, string name)
        {
            int w = 0, h = 0;
            if (b.Length >= 24 && b[0] == 137 && b[1] == 80)
            {
                w = b[16] << 24 | b[17] << 16 | b[18] << 8 | b[19];
                h = b[20] << 24 | b[21] << 16 | b[22] << 8 | b[23];
            }
            else if (b.Length > 4 && b[0] == 0xFF && b[1] == 0xD8)
            {
                for (int i = 2; i + 9 < b.Length;)
                {
                    int marker = b[i + 1], len = b[i + 2] << 8 | b[i + 3];
                    if (marker >= 0xC0 && marker <= 0xC2) { h = b[i + 5] << 8 | b[i + 6]; w = b[i + 7] << 8 | b[i + 8]; break; }
                    i += 2 + len;
                }
            }
            if (w <= 0 || h <= 0) return null;
            return new Texture2D(w, h) { name = name };
        }
    }

    public class Sprite : Object { }

    public static class Resources
    {
        internal static readonly Dictionary<string, List<Object>> cache = new Dictionary<string, List<Object>>();
        static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
        public static Object Load(string path, Type type)
        {
            if (!cache.TryGetValue(path, out var hits)) cache[path] = hits = new List<Object>();
            var o = hits.FirstOrDefault(h => h && type.IsInstanceOfType(h));
            if (o) return o;
            o = Read(Path.Combine(Root, path), type);
            if (o) hits.Add(o);
            return o;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            var dir = Path.Combine(Root, path);
            if (!Directory.Exists(dir)) return new T[0];
            return Directory.GetFiles(dir).Select(f => Path.GetFileNameWithoutExtension(f)).Distinct()
                .OrderBy(n => n, StringComparer.Ordinal).Select(n => Load(path + "/" + n, typeof(T))).OfType<T>().ToArray();
        }

        static Object Read(string file, Type type)
        {
            string name = Path.GetFileName(file);
            if (typeof(Texture2D).IsAssignableFrom(type) || typeof(Sprite).IsAssignableFrom(type))
            {
                // Only a .png file is looked for, and any valid PNG gives a Sprite, whereas
                // Unity's Resources also loads textures imported from other image formats and
                // gives a Sprite only for a texture imported as one.
                if (!File.Exists(file + ".png")) return null;
                var tex = Texture2D.FromImage(File.ReadAllBytes(file + ".png"), name);
                if (tex == null || type == typeof(Texture2D)) return tex;
                return new Sprite { name = name };
            }
            // Only a ScriptableObject stored as .json loads here; any other asset type, such as a
            // prefab, audio clip or TextAsset, gives null, though Unity's Resources would load it.
            if (!File.Exists(file + ".json") || !typeof(ScriptableObject).IsAssignableFrom(type)) return null;
            var so = (ScriptableObject)UnityJson.CreateFrom(JObject.Parse(File.ReadAllText(file + ".json")), type);
            if (so == null) return null;
            so.name = name;
            return so;
        }
    }

    public static class JsonUtility
    {
        /// <summary>
        /// Unlike Unity's JsonUtility, a "$type" property picks the class here, and a "$type" that
        /// is unknown or does not derive from T gives null.
        /// </summary>
        public static T FromJson<T>(string json) => string.IsNullOrEmpty(json) ? default : (T)UnityJson.CreateFrom(JObject.Parse(json), typeof(T));
        public static string ToJson(object obj) => UnityJson.ToJson(obj);
    }

    // Newtonsoft with Unity's serialization rules: fields only (public or [SerializeField], inherited too);
    // "$type" names a concrete class by its short name; a string in a UnityEngine.Object field is a resource path.
    static class UnityJson
    {
        internal static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            ContractResolver = new FieldResolver(),
            Converters = { new ObjectConverter() },
            ObjectCreationHandling = ObjectCreationHandling.Replace,
        };
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        internal static Type FindType(string name)
        {
            lock (types)
            {
                if (!types.TryGetValue(name, out var t))
                    types[name] = t = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(x => x != null); } })
                        .FirstOrDefault(x => x.Name == name || x.FullName == name);
                return t;
            }
        }

        internal static string ToJson(object obj)
        {
            if (obj == null) return "";
            var sw = new StringWriter();
            var writer = new JsonTextWriter(sw);
            WriteFields(writer, obj, JsonSerializer.Create(Settings));
            return sw.ToString();
        }

        static void WriteFields(JsonWriter writer, object value, JsonSerializer serializer)
        {
            writer.WriteStartObject();
            foreach (var f in UnityFields.Fields(value.GetType()).Where(f => f.DeclaringType.Assembly != typeof(Engine).Assembly || f.IsPublic))
            {
                writer.WritePropertyName(f.Name);
                serializer.Serialize(writer, f.GetValue(value));
            }
            writer.WriteEndObject();
        }

        // Creates the object a JSON object describes (its "$type" or the declared type) and fills it.
        internal static object CreateFrom(JObject jo, Type declared)
        {
            var type = declared;
            if (jo["$type"] is JValue tv)
            {
                type = FindType((string)tv);
                if (type == null || !declared.IsAssignableFrom(type)) return null;
                jo = (JObject)jo.DeepClone();
                jo.Remove("$type");
            }
            if (type.IsAbstract || type.IsInterface) return null;
            var serializer = JsonSerializer.Create(Settings);
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                var so = ScriptableObject.Create(type);
                serializer.Populate(jo.CreateReader(), so);
                ScriptableObject.Awaken(so);
                return so;
            }
            if (type.IsValueType) return jo.ToObject(type, serializer);
            var o = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(type, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
            serializer.Populate(jo.CreateReader(), o);
            return o;
        }

        class FieldResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType) =>
                UnityFields.Fields(objectType).Where(f => f.DeclaringType.Assembly != typeof(Engine).Assembly || f.IsPublic)
                    .Cast<MemberInfo>().ToList();

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var p = base.CreateProperty(member, memberSerialization);
                p.Readable = p.Writable = true;
                return p;
            }
        }

        // Objects that carry "$type", and UnityEngine.Object references (a string is a resource path).
        class ObjectConverter : JsonConverter
        {
            public override bool CanWrite => true;
            public override bool CanConvert(Type t) => typeof(Object).IsAssignableFrom(t) ||
                t.IsClass && t != typeof(string) && t != typeof(object) && !typeof(System.Collections.IEnumerable).IsAssignableFrom(t) && t.Assembly != typeof(JToken).Assembly;

            public override object ReadJson(JsonReader reader, Type objectType, object existing, JsonSerializer serializer)
            {
                var token = JToken.Load(reader);
                if (token.Type == JTokenType.Null) return null;
                if (token is JValue v && v.Type == JTokenType.String && typeof(Object).IsAssignableFrom(objectType))
                    return Resources.Load((string)v, objectType);
                if (token is JObject jo) return CreateFrom(jo, objectType);
                return token.ToObject(objectType);
            }

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                // An engine object is written as its name, where Unity's JsonUtility writes an
                // instanceID; ReadJson later treats such a string as a Resources path.
                if (value is Object o) writer.WriteValue(o ? o.name : null);
                else WriteFields(writer, value, serializer);
            }
        }
    }
}

namespace UnityEngine.Networking
{
    public class DownloadHandler { }

    public class DownloadHandlerTexture : DownloadHandler
    {
        public Texture2D texture { get; internal set; }
    }

    public class UnityWebRequestAsyncOperation : YieldInstruction { }

    // Only local files can be had: a file:// URL or a path. Anything else fails as having no connection.
    public class UnityWebRequest
    {
        public string url { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public bool isNetworkError { get; private set; }
        public bool isHttpError { get; private set; }
        public string error { get; private set; }

        /// <summary>
        /// The request finishes before this returns, with its error fields already set, whereas
        /// Unity's request completes over later frames.
        /// </summary>
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            string path = url ?? "";
            if (path.StartsWith("file://")) path = new Uri(path).LocalPath;
            else if (path.Contains("://")) path = null;
            if (path == null || !File.Exists(path))
            {
                isNetworkError = true;
                error = path == null ? "Cannot connect to destination host" : "Cannot open file: " + path;
            }
            else
            {
                var bytes = File.ReadAllBytes(path);
                if (downloadHandler is DownloadHandlerTexture dt)
                {
                    dt.texture = Texture2D.FromImage(bytes, Path.GetFileNameWithoutExtension(path));
                    if (dt.texture == null) { isHttpError = true; error = "Failed to decode texture"; }
                }
            }
            return new UnityWebRequestAsyncOperation();
        }

        public void Dispose()
        {
            downloadHandler = null;
        }
    }

    public static class UnityWebRequestTexture
    {
        public static UnityWebRequest GetTexture(string uri) => new UnityWebRequest { url = uri, downloadHandler = new DownloadHandlerTexture() };
    }
}
