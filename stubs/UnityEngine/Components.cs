// Stand-in for the Unity components and assets the game's scripts touch: camera, animation,
// renderers, physics bodies and colliders, audio, textures and sprites, Android's Java bridge.
// Only what lets the scripts run: nothing is drawn, and sound, like other outward effects, is printed.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public Color backgroundColor;
    }

    public class Animation : Behaviour
    {
        public bool Play() => true;
    }

    public class Material : Object
    {
        public Color color = Color.white;
    }

    public class Renderer : Component
    {
        /// <summary>Each renderer's own material.</summary>
        public Material material = new Material();
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
    }

    public enum RigidbodyConstraints
    {
        None = 0,
        FreezeAll = 126
    }

    /// <summary>Unit mass, no gravity.</summary>
    public class Rigidbody : Component
    {
        internal Vector3 velocity;

        public RigidbodyConstraints constraints;
        public bool freezeRotation;

        public void AddForce(Vector3 force) => velocity += force * Time.deltaTime;
    }

    public class FixedJoint : Component
    {
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        internal virtual float reach => 0;

        internal Rigidbody attachedRigidbody
        {
            get
            {
                for (var t = transform; t != null; t = t.parent)
                {
                    var body = t.GetComponent<Rigidbody>();
                    if (body != null) return body;
                }
                return null;
            }
        }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;

        internal override float reach => radius;
    }

    /// <summary>Taken as a sphere of its radius.</summary>
    public class CapsuleCollider : Collider
    {
        public float radius = 0.5f;

        internal override float reach => radius;
    }

    public class Collision
    {
        public GameObject gameObject { get; internal set; }
    }

    public class AudioClip : Object
    {
    }

    /// <summary>Prints the clip it plays.</summary>
    public class AudioSource : Behaviour
    {
        private bool _paused;

        public float volume = 1;

        public void PlayOneShot(AudioClip clip)
        {
            if (clip == null) Debug.LogError("PlayOneShot was called with a null AudioClip.");
            else if (!_paused) Console.WriteLine("[sound] " + clip.name);
        }

        public void Pause() => _paused = true;

        public void UnPause() => _paused = false;
    }

    public class Texture2D : Object
    {
        private readonly Color[] _pixels;
        private bool _readable = true;

        public int width { get; }
        public int height { get; }

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            _pixels = new Color[width * height];
        }

        public void SetPixel(int x, int y, Color color) => _pixels[Index(x, y)] = color;

        /// <summary>Throws once the texture is no longer readable.</summary>
        public Color GetPixel(int x, int y)
        {
            if (!_readable) throw new UnityException($"Texture '{name}' is not readable.");
            return _pixels[Index(x, y)];
        }

        public void Apply(bool updateMipmaps, bool makeNoLongerReadable) => _readable &= !makeNoLongerReadable;

        private int Index(int x, int y) => Math.Clamp(y, 0, height - 1) * width + Math.Clamp(x, 0, width - 1);
    }

    public enum SpriteMeshType
    {
        FullRect,
        Tight
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect textureRect { get; private set; }
        public Vector4 border { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, SpriteMeshType meshType, Vector4 border) =>
            new Sprite { texture = texture, textureRect = rect, border = border };
    }

    public interface ICanvasRaycastFilter
    {
        bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
    }

    /// <summary>A screen-space canvas: screen points are world points.</summary>
    public static class RectTransformUtility
    {
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = Quaternion.Inverse(rect.rotation) * ((Vector3)screenPoint - rect.position);
            return true;
        }
    }

    /// <summary>Records what is set on it; starting an activity prints it.</summary>
    public class AndroidJavaObject
    {
        private readonly string _className;
        private readonly List<string> _calls = new List<string>();

        public AndroidJavaObject(string className, params object[] args)
        {
            _className = className;
        }

        public T GetStatic<T>(string fieldName) =>
            typeof(T) == typeof(string) ? (T)(object)fieldName : (T)(object)new AndroidJavaObject(_className + "." + fieldName);

        public T Call<T>(string methodName, params object[] args)
        {
            _calls.Add(methodName + "(" + string.Join(", ", args) + ")");
            return this is T self ? self : default;
        }

        public void Call(string methodName, params object[] args) =>
            Console.WriteLine("[android] " + _className + "." + methodName + "(" + string.Join(", ", args) + ")");

        public override string ToString() => _className + string.Concat(_calls.Select(c => "." + c));
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}

namespace UnityEngine.Advertisements
{
    /// <summary>Stand-in for video ads: ready once initialized; showing one prints it.</summary>
    public static class Advertisement
    {
        private static bool _initialized;

        public static void Initialize(string gameId, bool testMode)
        {
            _initialized = true;
            Console.WriteLine("[video ads] initialized");
        }

        public static bool isReady() => _initialized;

        public static void Show() => Console.WriteLine("[video ads] video shown");
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = string.Empty;
    }

    public class Button : MonoBehaviour
    {
    }

    public class Image : MonoBehaviour
    {
        public enum Type
        {
            Simple,
            Sliced,
            Tiled,
            Filled
        }

        private float _fillAmount = 1;

        public Sprite sprite;
        public Type type;
        public Color color = Color.white;

        /// <summary>Clamped to 0..1.</summary>
        public float fillAmount { get => _fillAmount; set => _fillAmount = Math.Clamp(value, 0, 1); }

        public RectTransform rectTransform => transform as RectTransform;
    }
}

namespace UnityEngine.EventSystems
{
    /// <summary>The host fires it when a tap reaches its object and it is enabled.</summary>
    public class EventTrigger : MonoBehaviour
    {
    }
}
