// Stand-in for the Unity engine's camera, audio, renderer and asset types: an orthographic camera's
// projection, audio sources that keep their state (no sound), blank clips, sprites and materials.
namespace UnityEngine
{
    /// <summary>Projects orthographically along its forward axis.</summary>
    public sealed class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5;

        /// <summary>The active camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in PlayerLoop.objects)
                {
                    if (go.tag != "MainCamera" || !go.activeInHierarchy) continue;
                    Camera c = go.GetComponent<Camera>();
                    if (c != null && c.enabled) return c;
                }
                return null;
            }
        }

        float PixelsPerUnit => Screen.height / (2 * orthographicSize);

        /// <summary>
        /// This projection is always orthographic, whatever the orthographic field says, and the
        /// screen's height always spans twice orthographicSize. Unity uses a perspective projection
        /// when orthographic is false.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3(Screen.width / 2f + l.x * PixelsPerUnit, Screen.height / 2f + l.y * PixelsPerUnit, l.z);
        }

        public Ray ScreenPointToRay(Vector3 pos)
        {
            Vector3 l = new Vector3((pos.x - Screen.width / 2f) / PixelsPerUnit, (pos.y - Screen.height / 2f) / PixelsPerUnit, 0);
            return new Ray(transform.position + transform.rotation * l, transform.forward);
        }
    }

    public sealed class AudioClip : Object { }
    public sealed class Sprite : Object { }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1;
        public bool mute;
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Pause() { isPlaying = false; }
    }

    public sealed class Material : Object
    {
        public Vector2 mainTextureOffset { get; set; }
    }

    public class Renderer : Component
    {
        [System.NonSerialized] Material own;
        public Material material => own ??= new Material { name = name + " (Instance)" };
    }

    public sealed class MeshRenderer : Renderer { }

    public sealed class Canvas : Behaviour { }
}
