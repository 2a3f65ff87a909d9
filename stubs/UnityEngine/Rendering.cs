// Stand-in for the Unity engine (UnityEngine): cameras, animators, renderers, particle systems and lights keep
// their state; nothing is rendered or drawn (the Animator is in Animator.cs).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public sealed class Camera : Behaviour
    {
        public static Camera main { get { return GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>(); } }

        public float orthographicSize { get; set; } = 5f;
        public bool orthographic { get; set; } = true;
        public float aspect { get { return (float)Screen.width / Screen.height; } }
        public Color backgroundColor { get; set; }
        public int cullingMask { get; set; } = -1;
        public float depth { get; set; }
        public int pixelWidth { get { return Screen.width; } }
        public int pixelHeight { get { return Screen.height; } }

        private Vector3 Half { get { return new Vector3(orthographicSize * aspect, orthographicSize, 0f); } }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 d = position - transform.position;
            return new Vector3(d.x / (2f * Half.x) + 0.5f, d.y / (2f * Half.y) + 0.5f, d.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            return transform.position + new Vector3((position.x - 0.5f) * 2f * Half.x, (position.y - 0.5f) * 2f * Half.y, position.z);
        }

        public Vector3 ViewportToScreenPoint(Vector3 position) { return new Vector3(position.x * Screen.width, position.y * Screen.height, position.z); }
        public Vector3 ScreenToViewportPoint(Vector3 position) { return new Vector3(position.x / Screen.width, position.y / Screen.height, position.z); }
        public Vector3 WorldToScreenPoint(Vector3 position) { return ViewportToScreenPoint(WorldToViewportPoint(position)); }
        public Vector3 ScreenToWorldPoint(Vector3 position) { return ViewportToWorldPoint(ScreenToViewportPoint(position)); }
    }

    public class AnimationEvent
    {
        public string functionName { get; set; }
        public float time { get; set; }
        public int intParameter { get; set; }
        public float floatParameter { get; set; }
        public string stringParameter { get; set; }
    }

    public class AnimationClip : Object
    {
        private readonly List<AnimationEvent> clipEvents = new List<AnimationEvent>();
        public float length { get; set; }
        public float frameRate { get; set; } = 60f;
        public bool legacy { get; set; }
        public WrapMode wrapMode { get; set; }
        public AnimationEvent[] events { get { return clipEvents.ToArray(); } set { clipEvents.Clear(); clipEvents.AddRange(value); } }
        public void AddEvent(AnimationEvent evt) { clipEvents.Add(evt); }
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
    }

    public class Renderer : Behaviour
    {
        private Material assigned;
        [System.NonSerialized] private Material instance;

        /// <summary>The renderer's own material, made on first use from the one it was given (a copy makes its own).</summary>
        public Material material { get { return instance ?? (instance = assigned != null ? new Material(assigned) : new Material((Shader)null)); } set { assigned = instance = value; } }
        public Material[] materials { get { return new[] { material }; } set { assigned = instance = value.Length > 0 ? value[0] : null; } }
        public int sortingOrder { get; set; }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class MeshRenderer : Renderer { }

    public class ParticleSystemRenderer : Renderer { }

    public class ParticleSystem : Component
    {
        private Color startColor = Color.white;
        private bool loop = true;
        private float simulationSpeed = 1f;
        private float duration = 5f;

        public MainModule main { get { return new MainModule(this); } }

        /// <summary>A view on its system's values (writes go to the system).</summary>
        public struct MainModule
        {
            private readonly ParticleSystem system;

            internal MainModule(ParticleSystem system) { this.system = system; }

            public Color startColor { get { return system.startColor; } set { system.startColor = value; } }
            public bool loop { get { return system.loop; } set { system.loop = value; } }
            public float simulationSpeed { get { return system.simulationSpeed; } set { system.simulationSpeed = value; } }
            public float duration { get { return system.duration; } }
        }
    }

    public sealed class Light : Behaviour
    {
        public float intensity { get; set; } = 1f;
    }

    public class RenderTexture : Texture { }

    public static class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest, Material mat) { }
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawSphere(Vector3 center, float radius) { }
    }

    /// <summary>No layer is set up in the project's settings beyond Unity's built-in ones.</summary>
    public struct LayerMask
    {
        private static readonly string[] builtIn = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };

        public static int NameToLayer(string layerName) { return string.IsNullOrEmpty(layerName) ? -1 : System.Array.IndexOf(builtIn, layerName); }
    }
}
