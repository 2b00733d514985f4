// Stand-in for the Unity engine: values, assets, audio and resources, kept as plain data.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
        public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }

        public static float Distance(Vector3 a, Vector3 b)
        {
            Vector3 d = a - b;
            return (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }
    }

    public class Texture : Object { }

    public class Shader : Object { }

    public class Material : Object
    {
        private readonly Dictionary<string, object> _properties = new Dictionary<string, object>();
        public Shader shader;

        public Material(Shader shader) { this.shader = shader; }

        public void SetTexture(string propertyName, Texture value) { _properties[propertyName] = value; }
        public Texture GetTexture(string propertyName) { return _properties.ContainsKey(propertyName) ? (Texture)_properties[propertyName] : null; }
        public void SetColor(string propertyName, Color value) { _properties[propertyName] = value; }
    }

    public class SkinnedMeshRenderer : Component
    {
        public Material material;
    }

    public class AudioClip : Object { }

    // The speaker: one console line each time playback starts, pauses or stops.
    public class AudioSource : Component
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;

        public void Play() { Speak("play"); }
        public void Pause() { Speak("pause"); }
        public void Stop() { Speak("stop"); }

        private void Speak(string action)
        {
            Console.WriteLine("[speaker] " + action + " " + (clip == null ? "no clip" : clip.name) + " volume " + volume + " pitch " + pitch);
        }
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public static class Resources
    {
        // Resources/<path>.<any extension> under the program's output folder, as a TextAsset.
        public static Object Load(string path)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            string folder = Path.GetDirectoryName(file);
            if (!Directory.Exists(folder)) { return null; }
            string found = Directory.GetFiles(folder, Path.GetFileName(file) + ".*").FirstOrDefault();
            if (found == null) { return null; }
            TextAsset asset = new TextAsset();
            asset.name = Path.GetFileName(file);
            asset.text = File.ReadAllText(found);
            return asset;
        }
    }
}
