// Stand-in for the Unity engine's built-in components and assets: cameras, renderers, colliders and audio
// sources keep the state that scripts set and read; nothing is drawn or heard.
namespace UnityEngine
{
    public enum DepthTextureMode { None = 0, Depth = 1 }

    public sealed class Camera : Behaviour
    {
        public DepthTextureMode depthTextureMode { get; set; }
        public float fieldOfView { get; set; }
        public float aspect { get; set; }

        public static Camera main
        {
            get
            {
                foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
                {
                    Camera cam = go.GetComponent<Camera>();
                    if (cam != null && cam.enabled) { return cam; }
                }
                return null;
            }
        }

        /// <summary>A plain linear mapping: the point relative to the camera.</summary>
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            // Unity instead returns normalized viewport coordinates, 0 to 1 across the view, with
            // z as the distance from the camera. Values here stay in world units and ignore field
            // of view and aspect.
            return position - this.transform.position;
        }
    }

    public class Renderer : Component
    {
        public string sortingLayerName { get; set; }
        public int sortingOrder { get; set; }
    }

    public sealed class SpriteRenderer : Renderer
    {
        private Color _color = Color.white;

        public Color color { get { return this._color; } set { this._color = value; } }
    }

    public class Collider2D : Behaviour { }
    public sealed class BoxCollider2D : Collider2D { }

    public sealed class AudioSource : Behaviour
    {
        private float _volume = 1f;
        private float _pitch = 1f;

        public float volume { get { return this._volume; } set { this._volume = value; } }
        public float pitch { get { return this._pitch; } set { this._pitch = value; } }
        public bool loop { get; set; }

        public void Play() { }

        public void Stop() { }
    }

    public class Font : Object { }
    public sealed class Sprite : Object { }
    public sealed class Texture2D : Object { }

    public sealed class TextAsset : Object
    {
        private readonly string _text;

        public TextAsset(string text)
        {
            this._text = text;
        }

        public string text { get { return this._text; } }
    }
}
