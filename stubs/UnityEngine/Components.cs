// A plain stand-in for the Unity engine's components, UI and events, not Unity itself: it renders, plays
// and draws nothing, and keeps the values the game's scripts set and read.
using System.Linq;

namespace UnityEngine
{
    // Orthographic, looking along +z.
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public float aspect = 16f / 9;

        /// <summary>
        /// Unity's Camera.main is the first enabled camera tagged MainCamera. This stub returns the
        /// first Camera of any object in the list, ignoring tags, active state and enabled.
        /// </summary>
        public static Camera main => Engine.objects.SelectMany(o => o.components).OfType<Camera>().FirstOrDefault();

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 p = transform.position;
            return new Vector3((position.x - p.x) / (2 * orthographicSize * aspect) + 0.5f, (position.y - p.y) / (2 * orthographicSize) + 0.5f, position.z - p.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Vector3 p = transform.position;
            return new Vector3(p.x + (position.x - 0.5f) * (2 * orthographicSize * aspect), p.y + (position.y - 0.5f) * (2 * orthographicSize), p.z + position.z);
        }
    }

    public struct GradientColorKey
    {
        public Color color;
        public float time;

        public GradientColorKey(Color col, float time) { color = col; this.time = time; }
    }

    public struct GradientAlphaKey
    {
        public float alpha, time;

        public GradientAlphaKey(float alpha, float time) { this.alpha = alpha; this.time = time; }
    }

    public class Gradient
    {
        public GradientColorKey[] colorKeys;
        public GradientAlphaKey[] alphaKeys;

        public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys)
        {
            this.colorKeys = colorKeys;
            this.alphaKeys = alphaKeys;
        }
    }

    public class LineRenderer : Component
    {
        public Gradient colorGradient;
    }

    public class Mesh : Object
    {
        public Vector3[] vertices, normals;
        public int[] triangles;
        public Vector2[] uv;
        public Color[] colors;
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class ParticleSystem : Component
    {
        public Color startColor;
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
            => new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1;
        public bool isPlaying { get; private set; }

        /// <summary>
        /// In Unity, isPlaying turns false by itself when a non-looping clip reaches its end. Here
        /// it changes only through Play and Stop, and no time passes in the clip.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Text : Behaviour
    {
        public string text;
        public Color color = new Color(1, 1, 1, 1);
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent<T0>
    {
        UnityAction<T0> calls;

        public void AddListener(UnityAction<T0> call) => calls += call;
        public void Invoke(T0 arg0) => calls?.Invoke(arg0);
    }
}
