// Engine stand-in (plain stand-in): cameras, renderers, colliders, physics, audio, animation, particles and the platform
// bridge exist as far as callers need and do nothing (queries hit nothing; camera projections are plain orthographic or perspective).
using System;

namespace UnityEngine
{
    /// <summary>Projections are orthographic around the camera's position (orthographicSize is half the screen height in world
    /// units), or for a perspective camera from its position through its fieldOfView.</summary>
    public sealed class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                foreach (Component c in Live.AllComponents(typeof(Camera), false))
                    if (c.gameObject.tag == "MainCamera")
                        return (Camera)c;
                return null;
            }
        }

        public float orthographicSize { get; set; } = 5f;
        public bool orthographic { get; set; } = true;
        public TransparencySortMode transparencySortMode { get; set; }
        public float fieldOfView { get; set; } = 60f;
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
        /// <summary>
        /// Aspect is always the full screen's width over height, ignoring rect, while Unity derives
        /// the default aspect from the camera's viewport.
        /// </summary>
        internal float aspect { get { return (float)Screen.width / Screen.height; } }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = transform.InverseTransformPoint(position);
            if (!orthographic)
            {
                float h = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
                return new Vector3(local.x / (local.z * h * aspect) * 0.5f + 0.5f, local.y / (local.z * h) * 0.5f + 0.5f, local.z);
            }
            return new Vector3(local.x / (2f * orthographicSize * aspect) + 0.5f, local.y / (2f * orthographicSize) + 0.5f, local.z);
        }

        /// <summary>
        /// This always maps as an orthographic camera, even when orthographic is false, while Unity
        /// projects perspective cameras using z as the distance from the camera.
        /// </summary>
        internal Vector3 ViewportToWorldPoint(Vector3 position)
        {
            return transform.TransformPoint(new Vector3((position.x - 0.5f) * 2f * orthographicSize * aspect, (position.y - 0.5f) * 2f * orthographicSize, position.z));
        }

        public Vector3 ViewportToScreenPoint(Vector3 position)
        {
            return new Vector3(position.x * Screen.width, position.y * Screen.height, position.z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            return new Vector3(position.x / Screen.width, position.y / Screen.height, position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            return ViewportToScreenPoint(WorldToViewportPoint(position));
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return ViewportToWorldPoint(ScreenToViewportPoint(position));
        }

        public Ray ViewportPointToRay(Vector3 position)
        {
            if (!orthographic)
            {
                float h = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
                return new Ray(transform.position, transform.rotation * new Vector3((position.x - 0.5f) * 2f * h * aspect, (position.y - 0.5f) * 2f * h, 1f));
            }
            return new Ray(ViewportToWorldPoint(new Vector3(position.x, position.y, 0f)), transform.forward);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return ViewportPointToRay(ScreenToViewportPoint(position));
        }
    }

    /// <summary>Has a blank shared material until one is set; material is the renderer's own copy of it, made on first use.</summary>
    public class Renderer : Component
    {
        private Material m_Shared;
        private Material m_Instance;

        public bool enabled { get; set; } = true;

        public Material sharedMaterial
        {
            get { return m_Shared ?? (m_Shared = new Material() { name = "Default-Material" }); }
            set { m_Shared = value; m_Instance = null; }
        }

        public Material material
        {
            get { return m_Instance ?? (m_Instance = new Material(sharedMaterial) { name = sharedMaterial.name + " (Instance)" }); }
            set { m_Shared = value; m_Instance = value; }
        }

        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        /// <summary>
        /// This is always false in this stub, unlike Unity, where it is true while any camera
        /// renders the renderer.
        /// </summary>
        public bool isVisible { get { return false; } }
        /// <summary>
        /// Bounds here are a zero-size box at the transform's position, while Unity gives the
        /// world-space box enclosing the rendered geometry.
        /// </summary>
        public Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
        public Matrix4x4 worldToLocalMatrix { get { return transform.worldToLocalMatrix; } }
    }

    public sealed class MeshRenderer : Renderer
    {
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        /// <summary>
        /// Bounds here are a zero-size box at the transform's position, while Unity gives the
        /// world-space box enclosing the collider's shape.
        /// </summary>
        public Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    public sealed class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; }
    }

    public enum TransparencySortMode
    {
        Default = 0,
        Orthographic = 2
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    public sealed class ParticleSystem : Component
    {
    }

    public sealed class Animation : Behaviour
    {
        public bool Play()
        {
            return false;
        }
    }

    public sealed class Animator : Behaviour
    {
        /// <summary>
        /// The call does nothing in this stub, while Unity switches the Animator to the named
        /// state.
        /// </summary>
        public void Play(string stateName)
        {
        }
    }

    public sealed class Light : Behaviour
    {
    }

    public sealed class AudioListener : Behaviour
    {
    }

    public sealed class Rigidbody : Component
    {
        public bool detectCollisions { get; set; } = true;
    }

    public class Collider2D : Behaviour
    {
    }

    public sealed class PolygonCollider2D : Collider2D
    {
    }

    public struct Ray
    {
        private Vector3 m_Origin;
        private Vector3 m_Direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            m_Origin = origin;
            m_Direction = direction.normalized;
        }

        public Vector3 origin { get { return m_Origin; } set { m_Origin = value; } }
        public Vector3 direction { get { return m_Direction; } set { m_Direction = value.normalized; } }

        public Vector3 GetPoint(float distance)
        {
            return m_Origin + m_Direction * distance;
        }
    }

    public struct Plane
    {
        private Vector3 m_Normal;
        private float m_Distance;

        public Plane(Vector3 inNormal, float d)
        {
            m_Normal = inNormal.normalized;
            m_Distance = d;
        }

        public bool Raycast(Ray ray, out float enter)
        {
            float vdot = Vector3.Dot(ray.direction, m_Normal);
            float ndot = -Vector3.Dot(ray.origin, m_Normal) - m_Distance;
            if (Mathf.Approximately(vdot, 0f))
            {
                enter = 0f;
                return false;
            }
            enter = ndot / vdot;
            return enter > 0f;
        }
    }

    public struct RaycastHit
    {
        public Collider collider { get { return null; } }
        public Rigidbody rigidbody { get { return null; } }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get { return null; } }
    }

    public static class Physics
    {
        /// <summary>
        /// Nothing is ever hit in this stub, so the result is always false and hitInfo is empty,
        /// unlike Unity, which tests against the scene's colliders.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            return false;
        }

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance)
        {
            return new RaycastHit[0];
        }
    }

    public static class Physics2D
    {
        /// <summary>
        /// This always gives null, while Unity returns a 2D collider that overlaps the circle, if
        /// there is one.
        /// </summary>
        public static Collider2D OverlapCircle(Vector2 point, float radius)
        {
            return null;
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            return new RaycastHit2D();
        }
    }

    public sealed class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args)
        {
        }

        public T Call<T>(string methodName, params object[] args)
        {
            return AndroidJavaClass.Blank<T>();
        }

        public void Call(string methodName, params object[] args)
        {
        }

        public T GetStatic<T>(string fieldName)
        {
            return AndroidJavaClass.Blank<T>();
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            return AndroidJavaClass.Blank<T>();
        }

        public IntPtr GetRawObject()
        {
            return IntPtr.Zero;
        }

        public void Dispose()
        {
        }
    }

    public sealed class AndroidJavaClass : IDisposable
    {
        public AndroidJavaClass(string className)
        {
        }

        internal static T Blank<T>()
        {
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject("") : default(T);
        }

        public T GetStatic<T>(string fieldName)
        {
            return Blank<T>();
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            return Blank<T>();
        }

        public void CallStatic(string methodName, params object[] args)
        {
        }

        public void Dispose()
        {
        }
    }

    public static class AndroidJNIHelper
    {
        public static ArrayType ConvertFromJNIArray<ArrayType>(IntPtr array)
        {
            return (ArrayType)(object)Array.CreateInstance(typeof(ArrayType).GetElementType(), 0);
        }
    }
}
