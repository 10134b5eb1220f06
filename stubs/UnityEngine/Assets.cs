// Engine stand-in (plain stand-in): asset types (textures, sprites, materials, shaders, text, audio, fonts, meshes,
// curves, ScriptableObject); they keep the values set on them and draw nothing.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public sealed class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>
        /// Any nonempty bytes succeed without being decoded and the size stays as constructed;
        /// Unity decodes PNG or JPG data, resizes the texture to the image and fails on data it
        /// cannot decode.
        /// </summary>
        public bool LoadImage(byte[] data)
        {
            return data != null && data.Length > 0;
        }

        public void Apply()
        {
        }
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; internal set; }
        public Rect rect { get; internal set; }
        public Bounds bounds { get; internal set; }
    }

    public sealed class Shader : Object
    {
        public static Shader Find(string name)
        {
            // Never null here; Unity's Find returns null for a shader it cannot find.
            return new Shader { name = name };
        }

        public static int PropertyToID(string name)
        {
            return name.GetHashCode();
        }
    }

    /// <summary>Keeps its shader, texture and the values set on it.</summary>
    public class Material : Object
    {
        private readonly Dictionary<string, float> m_Floats = new Dictionary<string, float>();
        private readonly Dictionary<string, Vector4> m_Vectors = new Dictionary<string, Vector4>();

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Material(Material source)
        {
            shader = source.shader;
            CopyPropertiesFromMaterial(source);
        }

        internal Material()
        {
        }

        public Shader shader { get; set; }
        public Texture mainTexture { get; set; }
        public Vector2 mainTextureOffset { get; set; }
        public Vector2 mainTextureScale { get; set; } = Vector2.one;
        public int renderQueue { get; set; } = 2000;
        public Color color { get; set; } = Color.white;

        public void SetFloat(string name, float value)
        {
            m_Floats[name] = value;
        }

        public void SetFloat(int nameID, float value)
        {
            // Values set by ID are kept apart from values set by name, so GetFloat(name) misses a
            // SetFloat(PropertyToID(name)) value; in Unity both forms reach the same property.
            m_Floats["#" + nameID] = value;
        }

        public float GetFloat(string name)
        {
            return m_Floats.TryGetValue(name, out float v) ? v : 0f;
        }

        public float GetFloat(int nameID)
        {
            return m_Floats.TryGetValue("#" + nameID, out float v) ? v : 0f;
        }

        public void SetVector(string name, Vector4 value)
        {
            m_Vectors[name] = value;
        }

        /// <summary>
        /// The matrix is dropped, unlike Unity, which stores it on the material.
        /// </summary>
        public void SetMatrix(string name, Matrix4x4 value)
        {
        }

        public Vector4 GetVector(string name)
        {
            return m_Vectors.TryGetValue(name, out Vector4 v) ? v : Vector4.zero;
        }

        public void CopyPropertiesFromMaterial(Material mat)
        {
            mainTexture = mat.mainTexture;
            mainTextureOffset = mat.mainTextureOffset;
            mainTextureScale = mat.mainTextureScale;
            renderQueue = mat.renderQueue;
            color = mat.color;
            foreach (KeyValuePair<string, float> pair in mat.m_Floats)
                m_Floats[pair.Key] = pair.Value;
            foreach (KeyValuePair<string, Vector4> pair in mat.m_Vectors)
                m_Vectors[pair.Key] = pair.Value;
        }
    }

    public sealed class TextAsset : Object
    {
        private readonly byte[] m_Bytes;

        public TextAsset()
        {
            m_Bytes = new byte[0];
        }

        internal TextAsset(byte[] bytes)
        {
            m_Bytes = bytes;
        }

        public string text { get { return Encoding.UTF8.GetString(m_Bytes); } }
        public byte[] bytes { get { return m_Bytes; } }

        public override string ToString()
        {
            return text;
        }
    }

    public sealed class AudioClip : Object
    {
        /// <summary>
        /// Always 0 here; Unity gives the clip's length in seconds.
        /// </summary>
        public float length { get { return 0f; } }
    }

    public sealed class Font : Object
    {
        public void RequestCharactersInTexture(string characters)
        {
        }
    }

    public enum FontStyle
    {
        Normal = 0,
        Bold = 1
    }

    public sealed class Mesh : Object
    {
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }

        public static ScriptableObject CreateInstance(Type type)
        {
            return (ScriptableObject)Activator.CreateInstance(type, true);
        }
    }

    public struct Keyframe
    {
        public float time;
        public float value;
        public float inTangent;
        public float outTangent;

        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            this.time = time;
            this.value = value;
            this.inTangent = inTangent;
            this.outTangent = outTangent;
        }
    }

    /// <summary>A curve of keys, evaluated by cubic Hermite interpolation between neighbour keys.</summary>
    public sealed class AnimationCurve
    {
        public Keyframe[] keys;

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = keys;
        }

        public float Evaluate(float time)
        {
            if (keys == null || keys.Length == 0)
                return 0f;
            if (time <= keys[0].time)
                return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
            {
                Keyframe a = keys[i - 1], b = keys[i];
                if (time > b.time)
                    continue;
                float dt = b.time - a.time;
                if (dt <= 0f)
                    return b.value;
                float t = (time - a.time) / dt, t2 = t * t, t3 = t2 * t;
                return (2f * t3 - 3f * t2 + 1f) * a.value + (t3 - 2f * t2 + t) * dt * a.outTangent + (-2f * t3 + 3f * t2) * b.value + (t3 - t2) * dt * b.inTangent;
            }
            return keys[keys.Length - 1].value;
        }
    }
}
