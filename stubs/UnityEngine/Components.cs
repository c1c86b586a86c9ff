// Stand-in for UnityEngine (Unity's engine API): plain-state components and assets (camera, animator, audio, particles, renderers, physics as box hit tests, GUI, Android).
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60, nearClipPlane = 0.3f;
        public Color backgroundColor;
        public int cullingMask = -1;

        // The first enabled camera tagged "MainCamera", else the first enabled camera.
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (Object o in Engine.FindObjects(typeof(Camera)))
                {
                    var c = (Camera)o;
                    if (!c.enabled) continue;
                    if (c.CompareTag("MainCamera")) return c;
                    if (first == null) first = c;
                }
                return first;
            }
        }

        // A plain perspective: world units per pixel at distance z in front of the camera.
        float UnitsPerPixel(float z) => 2 * z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) / Screen.height;

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float k = UnitsPerPixel(p.z);
            return transform.position + transform.rotation * new Vector3((p.x - Screen.width * 0.5f) * k, (p.y - Screen.height * 0.5f) * k, p.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float k = UnitsPerPixel(local.z);
            if (k == 0) return new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, local.z);
            return new Vector3(local.x / k + Screen.width * 0.5f, local.y / k + Screen.height * 0.5f, local.z);
        }
        public Ray ScreenPointToRay(Vector3 p)
        {
            Vector3 near = ScreenToWorldPoint(new Vector3(p.x, p.y, nearClipPlane));
            return new Ray(near, ScreenToWorldPoint(new Vector3(p.x, p.y, nearClipPlane + 1)) - near);
        }
    }

    public struct Ray
    {
        public Vector3 origin { get; }
        public Vector3 direction { get; }
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct AnimatorStateInfo
    {
        public float length { get; internal set; }
        public float normalizedTime { get; internal set; }
    }

    // Keeps the state last played; its time runs from Play.
    public class Animator : Behaviour
    {
        float playTime;
        public float speed = 1;
        public string state { get; private set; }
        public void Play(string stateName) { state = stateName; playTime = Time.time; }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) =>
            new AnimatorStateInfo { length = 1, normalizedTime = (Time.time - playTime) * speed };
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1, pitch = 1;
        public bool mute, loop;
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void Pause() { isPlaying = false; }
    }

    public class ParticleSystem : Component
    {
        public Color startColor = Color.white;
        public float startLifetime = 5, duration = 5;
        public bool isPlaying { get; private set; }
        public void Play() => Play(true);
        public void Play(bool withChildren) { foreach (var p in Family(withChildren)) p.isPlaying = true; }
        public void Stop() { foreach (var p in Family(true)) p.isPlaying = false; }
        public void Emit(int count) { }
        public void Clear(bool withChildren) { }
        ParticleSystem[] Family(bool withChildren) => withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
    }

    public class Texture : Object { }
    public class Texture2D : Texture { }
    public class Sprite : Object { }
    public class Material : Object { }

    public class Renderer : Component
    {
        public Material sharedMaterial;
        public Material material { get => sharedMaterial; set => sharedMaterial = value; }
    }
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Light : Behaviour
    {
        public Color color = Color.white;
        public float intensity = 1;
    }

    public static class RenderSettings
    {
        public static bool fog;
        public static Color fogColor;
        public static float fogEndDistance = 300;
    }

    public class Canvas : Behaviour
    {
        public Camera worldCamera;
        public float planeDistance = 100;
        public int sortingOrder;
    }
    public class CanvasGroup : Component
    {
        public float alpha = 1;
    }

    public struct LayerMask
    {
        static readonly System.Collections.Generic.List<string> names = new System.Collections.Generic.List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
        int mask;
        public static implicit operator int(LayerMask m) => m.mask;
        public static implicit operator LayerMask(int i) => new LayerMask { mask = i };
        // A fixed table: Unity's built-in layers, then each new name in order of first use.
        public static int NameToLayer(string layerName)
        {
            int i = names.IndexOf(layerName);
            if (i >= 0) return i;
            names.Add(layerName);
            return names.Count - 1;
        }
    }

    public class Collider : Component { public bool enabled = true; }
    public class BoxCollider : Collider { }
    public class Collider2D : Behaviour { }
    public class BoxCollider2D : Collider2D { }

    public struct RaycastHit
    {
        public Collider collider { get; set; }
        public Transform transform => collider?.transform;
    }
    public struct RaycastHit2D
    {
        public Collider2D collider { get; set; }
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    // A plain hit test against the active, enabled colliders of the loaded scenes: each is its transform's box
    // (a unit cube placed, turned and scaled as the transform is); a 2-D collider is that box's x-y face.
    public static class Physics
    {
        // The nearest collider the ray enters within maxDistance (not one it starts inside).
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            float nearest = maxDistance;
            foreach (Object o in Engine.FindObjects(typeof(Collider)))
            {
                var c = (Collider)o;
                float d = Enter(c.transform, ray.origin, ray.direction, 3);
                if (c.enabled && d >= 0 && d <= nearest) { nearest = d; hitInfo.collider = c; }
            }
            return hitInfo.collider != null;
        }

        // How far along the direction the line from origin enters the transform's box, over its first `axes` axes:
        // negative when origin is inside, infinity when the box is missed or lies behind.
        internal static float Enter(Transform t, Vector3 origin, Vector3 direction, int axes)
        {
            Vector3 scale = t.lossyScale;
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            for (int i = 0; i < axes; i++)
            {
                Vector3 axis = t.rotation * (i == 0 ? Vector3.right : i == 1 ? Vector3.up : Vector3.forward);
                float half = Math.Abs(i == 0 ? scale.x : i == 1 ? scale.y : scale.z) / 2;
                float o = Vector3.Dot(origin - t.position, axis), d = Vector3.Dot(direction, axis);
                if (half == 0 || (d == 0 && Math.Abs(o) > half)) return float.PositiveInfinity;
                if (d == 0) continue;
                near = Math.Max(near, Math.Min((-half - o) / d, (half - o) / d));
                far = Math.Min(far, Math.Max((-half - o) / d, (half - o) / d));
            }
            return near <= far && far >= 0 ? near : float.PositiveInfinity;
        }
    }
    public static class Physics2D
    {
        // The collider that holds origin, else the first one the ray meets.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            var hit = new RaycastHit2D();
            float nearest = float.PositiveInfinity;
            foreach (Object o in Engine.FindObjects(typeof(Collider2D)))
            {
                var c = (Collider2D)o;
                float d = Math.Max(Physics.Enter(c.transform, origin, direction, 2), 0);
                if (c.enabled && d < nearest) { nearest = d; hit.collider = c; }
            }
            return hit;
        }
    }

    public static class GUI
    {
        public static Color color = Color.white;
        public static int depth;
        public static void DrawTexture(Rect position, Texture image) { }
    }

    // There is no Android here: a plain phone. An object asked for is an empty Java object; the UI mode is
    // Android's normal one (Configuration.UI_MODE_TYPE_NORMAL 1, not UI_MODE_TYPE_TELEVISION 4); anything else is the default.
    public class AndroidJavaObject
    {
        public AndroidJavaObject(string className, params object[] args) { }
        public T GetStatic<T>(string fieldName) => Answer<T>(fieldName);
        public T Call<T>(string methodName, params object[] args) => Answer<T>(methodName);

        static T Answer<T>(string name)
        {
            if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(name);
            if (typeof(T) == typeof(int) && name == "UI_MODE_TYPE_TELEVISION") return (T)(object)4;
            if (typeof(T) == typeof(int) && name == "getCurrentModeType") return (T)(object)1;
            return default;
        }
    }
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    public class TextAsset : Object
    {
        public string text { get; }
        public TextAsset(string text) { this.text = text; }
    }
}
