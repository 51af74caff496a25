// Stand-in for Unity's UnityEngine.Resources and TextAsset: loads the game's assets from the plain files under
// Resources/ beside the program: `<path>.prefab.json` prefabs (see PrefabLoader), text and JSON as TextAsset,
// PNG images as Texture2D or Sprite, WAV as AudioClip, `.mat.json` as Material. A missing asset is null.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] m_Bytes;
        public TextAsset() : this("") { }
        public TextAsset(string text) { m_Bytes = Encoding.UTF8.GetBytes(text); }
        internal TextAsset(byte[] bytes) { m_Bytes = bytes; }
        public byte[] bytes => m_Bytes;
        public string text => Encoding.UTF8.GetString(m_Bytes).TrimStart('\uFEFF');
        public override string ToString() => text;
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();
        static readonly string[] s_TextExtensions = { ".json", ".txt", ".bytes", ".xml", ".csv" };

        // The folder that holds the assets: Resources/ beside the program.
        static readonly string RootPath = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path, Type systemTypeInstance)
        {
            string key = systemTypeInstance.Name + ":" + path;
            if (s_Cache.TryGetValue(key, out Object cached) && cached != null) return cached;
            Object asset = Find(path, systemTypeInstance);
            if (asset != null) { asset.name = Path.GetFileName(path); s_Cache[key] = asset; }
            return asset;
        }

        static Object Find(string path, Type type)
        {
            string file = Path.Combine(RootPath, path);
            bool any = type == typeof(Object);
            if ((any || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type)) && File.Exists(file + ".prefab.json"))
            {
                GameObject prefab = PrefabLoader.Load(file + ".prefab.json");
                return type == typeof(GameObject) || any ? prefab : prefab.GetComponent(type);
            }
            if (any || type == typeof(TextAsset))
                foreach (string ext in s_TextExtensions)
                    if (File.Exists(file + ext)) return new TextAsset(File.ReadAllBytes(file + ext));
            if ((any || typeof(Texture).IsAssignableFrom(type) || type == typeof(Sprite)) && File.Exists(file + ".png"))
            {
                Texture2D tex = LoadPng(file + ".png");
                if (type == typeof(Sprite)) return Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
                return tex;
            }
            if ((any || type == typeof(AudioClip)) && File.Exists(file + ".wav")) return LoadWav(file + ".wav");
            // A material is a blank placeholder `<path>.mat.json`: only its name (the file's) is used headless.
            if ((any || type == typeof(Material)) && File.Exists(file + ".mat.json")) return new Material();
            return null;
        }

        /// <summary>Reads a PCM WAV's format and length into an AudioClip (its samples are not played headless).</summary>
        static AudioClip LoadWav(string file)
        {
            byte[] b = File.ReadAllBytes(file);
            int channels = BitConverter.ToInt16(b, 22), rate = BitConverter.ToInt32(b, 24), bits = BitConverter.ToInt16(b, 34);
            int pos = 12, dataBytes = 0;
            while (pos + 8 <= b.Length)
            {
                int size = BitConverter.ToInt32(b, pos + 4);
                if (Encoding.ASCII.GetString(b, pos, 4) == "data") { dataBytes = size; break; }
                pos += 8 + size;
            }
            return AudioClip.Create(Path.GetFileNameWithoutExtension(file), dataBytes / (channels * bits / 8), channels, rate, false);
        }

        /// <summary>Decodes a PNG into a Texture2D; Unity's pixel rows run bottom-up.</summary>
        internal static Texture2D LoadPng(string file)
        {
            var img = StbImageSharp.ImageResult.FromMemory(File.ReadAllBytes(file), StbImageSharp.ColorComponents.RedGreenBlueAlpha);
            var pixels = new Color32[img.Width * img.Height];
            for (int y = 0; y < img.Height; y++)
                for (int x = 0; x < img.Width; x++)
                {
                    int s = ((img.Height - 1 - y) * img.Width + x) * 4;
                    pixels[y * img.Width + x] = new Color32(img.Data[s], img.Data[s + 1], img.Data[s + 2], img.Data[s + 3]);
                }
            var tex = new Texture2D(img.Width, img.Height);
            tex.SetPixels32(pixels);
            tex.Apply();
            return tex;
        }
    }
}
