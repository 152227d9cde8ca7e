// Stand-in for Unity's rendering side (Canvas, CanvasGroup, Camera, RenderTexture, the renderers,
// TextMesh, ParticleSystem, GL, Graphics) and the geometry that goes with it (Plane, Ray,
// GeometryUtility, RectTransformUtility, LayerMask). Nothing is drawn: the components hold their
// values, while a camera's mapping between world, viewport and screen is computed as Unity does it,
// so the game's conversions of touch positions give real answers.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay = 0, ScreenSpaceCamera = 1, WorldSpace = 2 }
    public enum AdditionalCanvasShaderChannels { None = 0, TexCoord1 = 1, TexCoord2 = 2, TexCoord3 = 4, Normal = 8, Tangent = 16 }

    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
        public delegate void WillRenderCanvases();
        public static event WillRenderCanvases willRenderCanvases;

        public RenderMode renderMode { get; set; }
        public Camera worldCamera { get; set; }
        public float planeDistance { get; set; } = 100f;
        public bool overrideSorting { get; set; }
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public int sortingLayerID { get; set; }
        public bool pixelPerfect { get; set; }
        public float referencePixelsPerUnit { get; set; } = 100f;
        public int targetDisplay { get; set; }
        public AdditionalCanvasShaderChannels additionalShaderChannels { get; set; }
        public int renderOrder { get { return 0; } }
        /// <summary>The CanvasScaler's scale on a root canvas, else the value set (1 by default).</summary>
        public float scaleFactor
        {
            get { var s = GetComponent<UI.CanvasScaler>(); return isRootCanvas && s != null ? s.ComputeScaleFactor() : _scale; }
            set { _scale = value; }
        }
        float _scale = 1f;
        public bool isRootCanvas { get { return transform.parent == null || transform.parent.GetComponentInParent<Canvas>() == null; } }
        public Canvas rootCanvas
        {
            get
            {
                Canvas root = this;
                for (var t = transform.parent; t != null; t = t.parent) { var c = t.GetComponent<Canvas>(); if (c != null) root = c; }
                return root;
            }
        }
        public Rect pixelRect { get { return new Rect(0, 0, Screen.width, Screen.height); } }

        /// <summary>Tells those waiting for the canvases to render (layout rebuilds have already run when asked for).</summary>
        public static void ForceUpdateCanvases() { willRenderCanvases?.Invoke(); }
    }

    /// <summary>Holds the group's alpha, interactable and blocksRaycasts, which the UI below it obeys.</summary>
    public partial class CanvasGroup : UI.ICanvasRaycastFilter
    {
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
        public bool ignoreParentGroups { get; set; }
        public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera) { return blocksRaycasts; }
    }

    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

    /// <summary>
    /// Maps between world, viewport and screen as Unity's camera does: the camera looks along its
    /// local +z; an orthographic one sees orthographicSize world units from the centre to the top
    /// edge, a perspective one fieldOfView degrees top to bottom. The screen is the target texture's
    /// size, or Screen's. Render draws nothing and counts the renders.
    /// </summary>
    public sealed class Camera : Behaviour
    {
        public static Camera current { get; private set; }
        /// <summary>The first enabled camera tagged "MainCamera", or null, as in Unity.</summary>
        public static Camera main { get { return allCameras.FirstOrDefault(c => c.CompareTag("MainCamera")); } }
        public static Camera[] allCameras { get { return FindObjectsOfType<Camera>().Where(c => c.enabled).OrderBy(c => c.depth).ToArray(); } }
        public static int allCamerasCount { get { return allCameras.Length; } }

        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public float depth { get; set; }
        public int cullingMask { get; set; } = -1;
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);
        public RenderTexture targetTexture { get; set; }
        public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
        public bool allowHDR { get; set; }
        public bool allowMSAA { get; set; }
        public bool useOcclusionCulling { get; set; } = true;
        public int targetDisplay { get; set; }
        public float aspect { get { return _aspect > 0 ? _aspect : (pixelHeight > 0 ? (float)pixelWidth / pixelHeight : 1f); } set { _aspect = value; } }
        float _aspect;
        public void ResetAspect() { _aspect = 0; }
        /// <summary>How many times Render has been called.</summary>
        public int renderCount { get; private set; }

        int TargetWidth { get { return targetTexture != null ? targetTexture.width : Screen.width; } }
        int TargetHeight { get { return targetTexture != null ? targetTexture.height : Screen.height; } }
        public Rect pixelRect
        {
            get { return new Rect(rect.x * TargetWidth, rect.y * TargetHeight, rect.width * TargetWidth, rect.height * TargetHeight); }
            set { rect = new Rect(value.x / TargetWidth, value.y / TargetHeight, value.width / TargetWidth, value.height / TargetHeight); }
        }
        public int pixelWidth { get { return (int)pixelRect.width; } }
        public int pixelHeight { get { return (int)pixelRect.height; } }
        public int scaledPixelWidth { get { return pixelWidth; } }
        public int scaledPixelHeight { get { return pixelHeight; } }

        public void Render() { renderCount++; }
        public void RenderDontRestore() { Render(); }
        public void CopyFrom(Camera other)
        {
            orthographic = other.orthographic; orthographicSize = other.orthographicSize; fieldOfView = other.fieldOfView;
            nearClipPlane = other.nearClipPlane; farClipPlane = other.farClipPlane; depth = other.depth; cullingMask = other.cullingMask;
            clearFlags = other.clearFlags; backgroundColor = other.backgroundColor; rect = other.rect; targetTexture = other.targetTexture;
            transform.position = other.transform.position; transform.rotation = other.transform.rotation;
        }

        // Half extents of the view, in world units, at distance z in front of the camera.
        Vector2 HalfExtents(float z)
        {
            float h = orthographic ? orthographicSize : (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * z;
            return new Vector2(h * aspect, h);
        }

        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            var half = HalfExtents(v.z);
            var local = new Vector3((v.x - 0.5f) * 2f * half.x, (v.y - 0.5f) * 2f * half.y, v.z);
            return transform.position + transform.rotation * local;
        }
        public Vector3 WorldToViewportPoint(Vector3 w)
        {
            var local = Quaternion.Inverse(transform.rotation) * (w - transform.position);
            var half = HalfExtents(local.z);
            float x = half.x == 0 ? 0.5f : local.x / (2f * half.x) + 0.5f;
            float y = half.y == 0 ? 0.5f : local.y / (2f * half.y) + 0.5f;
            return new Vector3(x, y, local.z);
        }
        public Vector3 ViewportToScreenPoint(Vector3 v)
        {
            var p = pixelRect;
            return new Vector3(p.x + v.x * p.width, p.y + v.y * p.height, v.z);
        }
        public Vector3 ScreenToViewportPoint(Vector3 s)
        {
            var p = pixelRect;
            return new Vector3(p.width == 0 ? 0 : (s.x - p.x) / p.width, p.height == 0 ? 0 : (s.y - p.y) / p.height, s.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 w) { return ViewportToScreenPoint(WorldToViewportPoint(w)); }
        public Vector3 ScreenToWorldPoint(Vector3 s) { return ViewportToWorldPoint(ScreenToViewportPoint(s)); }
        public Ray ViewportPointToRay(Vector3 v)
        {
            var origin = ViewportToWorldPoint(new Vector3(v.x, v.y, nearClipPlane));
            if (orthographic) return new Ray(origin, transform.forward);
            return new Ray(transform.position, origin - transform.position);
        }
        public Ray ScreenPointToRay(Vector3 s) { return ViewportPointToRay(ScreenToViewportPoint(s)); }
    }

    public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, ARGBHalf = 2, Default = 7, ARGBFloat = 11, RFloat = 14, DefaultHDR = 9 }

    public class RenderTexture : Texture
    {
        static readonly List<RenderTexture> temporaries = new List<RenderTexture>();

        /// <summary>The texture GL and ReadPixels work on; null is the screen.</summary>
        public static RenderTexture active { get; set; }

        public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default) { }
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            this.width = width; this.height = height; this.depth = depth; this.format = format;
        }
        public RenderTexture(RenderTexture other) : this(other.width, other.height, other.depth, other.format) { }

        public int depth { get; set; }
        public RenderTextureFormat format { get; set; }
        public int antiAliasing { get; set; } = 1;
        public bool useMipMap { get; set; }
        public bool created { get; private set; }
        public bool Create() { created = true; return true; }
        public void Release() { created = false; }
        public bool IsCreated() { return created; }
        public void DiscardContents() { }

        public static RenderTexture GetTemporary(int width, int height, int depthBuffer = 0, RenderTextureFormat format = RenderTextureFormat.Default)
        {
            var rt = new RenderTexture(width, height, depthBuffer, format) { name = "TempBuffer" };
            temporaries.Add(rt);
            return rt;
        }
        public static void ReleaseTemporary(RenderTexture temp) { if (temp != null) { temporaries.Remove(temp); temp.Release(); } }
    }

    /// <summary>Renderers hold their sorting and materials; their own enabled flag is not a Behaviour's.</summary>
    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public string sortingLayerName { get; set; } = "Default";
        public int sortingLayerID { get; set; }
        public int sortingOrder { get; set; }
        public Material sharedMaterial { get; set; }
        public Material material { get { return sharedMaterial ?? (sharedMaterial = new Material()); } set { sharedMaterial = value; } }
        public Material[] sharedMaterials
        {
            get { return sharedMaterial == null ? new Material[0] : new[] { sharedMaterial }; }
            set { sharedMaterial = value != null && value.Length > 0 ? value[0] : null; }
        }
        public Material[] materials { get { return new[] { material }; } set { sharedMaterials = value; } }
        public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
        public bool receiveShadows { get; set; }
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    public class MeshRenderer : Renderer { }

    public enum SpriteDrawMode { Simple, Sliced, Tiled }
    public enum SpriteMaskInteraction { None, VisibleInsideMask, VisibleOutsideMask }

    /// <summary>Holds the sprite, its tint colour (which DOColor tweens) and its sorting.</summary>
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
        public bool flipY { get; set; }
        public SpriteDrawMode drawMode { get; set; }
        public Vector2 size { get; set; } = Vector2.one;
        public SpriteMaskInteraction maskInteraction { get; set; }
        public override Bounds bounds
        {
            get
            {
                if (sprite == null) return base.bounds;
                var s = Vector3.Scale(sprite.bounds.size, transform.lossyScale);
                return new Bounds(transform.position, new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
            }
        }
    }

    public class ParticleSystemRenderer : Renderer { }

    public class TrailRenderer : Renderer
    {
        public float time { get; set; } = 5f;
        public bool emitting { get; set; } = true;
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
        public int positionCount { get; private set; }
        public void Clear() { positionCount = 0; }
    }

    [RequireComponent(typeof(MeshRenderer))]
    public class TextMesh : Component
    {
        public string text { get; set; } = "";
        public Font font { get; set; }
        public int fontSize { get; set; }
        public FontStyle fontStyle { get; set; }
        public float characterSize { get; set; } = 1f;
        public float lineSpacing { get; set; } = 1f;
        public float offsetZ { get; set; }
        public float tabSize { get; set; } = 4f;
        public bool richText { get; set; } = true;
        public TextAnchor anchor { get; set; }
        public TextAlignment alignment { get; set; }
        public Color color { get; set; } = Color.white;
        public override string ToString() { return name + " (TextMesh \"" + text + "\")"; }
    }

    public enum ParticleSystemStopBehavior { StopEmittingAndClear = 0, StopEmitting = 1 }
    public enum ParticleSystemCurveMode { Constant = 0, Curve = 1, TwoCurves = 2, TwoConstants = 3 }
    public enum ParticleSystemGradientMode { Color = 0, Gradient = 1, TwoColors = 2, TwoGradients = 3, RandomColor = 4 }
    public enum ParticleSystemSimulationSpace { Local = 0, World = 1, Custom = 2 }
    public enum ParticleSystemScalingMode { Hierarchy = 0, Local = 1, Shape = 2 }

    /// <summary>
    /// Play/Stop/Pause/Clear keep the state; a system plays for startDelay + duration (+ the
    /// particles' lifetime) of game time unless it loops. One never played nor stopped counts as
    /// playing while active when playOnAwake is set, as it would have started when shown.
    /// </summary>
    public sealed class ParticleSystem : Component
    {
        public struct MinMaxCurve
        {
            public ParticleSystemCurveMode mode;
            public float constantMin, constantMax, curveMultiplier;
            public MinMaxCurve(float constant) { mode = ParticleSystemCurveMode.Constant; constantMin = constantMax = constant; curveMultiplier = 1f; }
            public MinMaxCurve(float min, float max) { mode = ParticleSystemCurveMode.TwoConstants; constantMin = min; constantMax = max; curveMultiplier = 1f; }
            public float constant { get { return constantMax; } set { constantMax = value; } }
            public float Evaluate(float time) { return mode == ParticleSystemCurveMode.TwoConstants ? constantMin : constantMax; }
            public float Evaluate(float time, float lerpFactor) { return Mathf.Lerp(constantMin, constantMax, lerpFactor); }
            public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
        }

        public struct MinMaxGradient
        {
            public ParticleSystemGradientMode mode;
            public Color colorMin, colorMax;
            public MinMaxGradient(Color color) { mode = ParticleSystemGradientMode.Color; colorMin = colorMax = color; }
            public MinMaxGradient(Color min, Color max) { mode = ParticleSystemGradientMode.TwoColors; colorMin = min; colorMax = max; }
            public Color color { get { return colorMax; } set { colorMax = value; } }
            public Color Evaluate(float time) { return colorMax; }
            public static implicit operator MinMaxGradient(Color color) { return new MinMaxGradient(color); }
        }

        /// <summary>A view on the system's main settings, as Unity's module structs are.</summary>
        public struct MainModule
        {
            readonly ParticleSystem ps;
            internal MainModule(ParticleSystem ps) { this.ps = ps; }
            public float duration { get { return ps.m_duration; } set { ps.m_duration = value; } }
            public bool loop { get { return ps.m_loop; } set { ps.m_loop = value; } }
            public bool prewarm { get { return ps.m_prewarm; } set { ps.m_prewarm = value; } }
            public bool playOnAwake { get { return ps.m_playOnAwake; } set { ps.m_playOnAwake = value; } }
            public MinMaxCurve startDelay { get { return ps.m_startDelay; } set { ps.m_startDelay = value; } }
            public float startDelayMultiplier { get { return ps.m_startDelay.constant; } set { ps.m_startDelay.constant = value; } }
            public MinMaxCurve startLifetime { get { return ps.m_startLifetime; } set { ps.m_startLifetime = value; } }
            public float startLifetimeMultiplier { get { return ps.m_startLifetime.constant; } set { ps.m_startLifetime.constant = value; } }
            public MinMaxCurve startSpeed { get { return ps.m_startSpeed; } set { ps.m_startSpeed = value; } }
            public MinMaxCurve startSize { get { return ps.m_startSize; } set { ps.m_startSize = value; } }
            public MinMaxCurve startRotation { get { return ps.m_startRotation; } set { ps.m_startRotation = value; } }
            public MinMaxGradient startColor { get { return ps.m_startColor; } set { ps.m_startColor = value; } }
            public MinMaxCurve gravityModifier { get { return ps.m_gravity; } set { ps.m_gravity = value; } }
            public float simulationSpeed { get { return ps.m_simulationSpeed; } set { ps.m_simulationSpeed = value; } }
            public bool useUnscaledTime { get { return ps.m_unscaled; } set { ps.m_unscaled = value; } }
            public ParticleSystemSimulationSpace simulationSpace { get { return ps.m_space; } set { ps.m_space = value; } }
            public ParticleSystemScalingMode scalingMode { get { return ps.m_scaling; } set { ps.m_scaling = value; } }
            public int maxParticles { get { return ps.m_maxParticles; } set { ps.m_maxParticles = value; } }
        }

        public struct EmissionModule
        {
            readonly ParticleSystem ps;
            internal EmissionModule(ParticleSystem ps) { this.ps = ps; }
            public bool enabled { get { return ps.m_emission; } set { ps.m_emission = value; } }
            public MinMaxCurve rateOverTime { get { return ps.m_rate; } set { ps.m_rate = value; } }
        }

        float m_duration = 5f, m_simulationSpeed = 1f;
        bool m_loop = true, m_prewarm, m_playOnAwake = true, m_unscaled, m_emission = true;
        MinMaxCurve m_startDelay = 0f, m_startLifetime = 5f, m_startSpeed = 5f, m_startSize = 1f, m_startRotation = 0f, m_gravity = 0f, m_rate = 10f;
        MinMaxGradient m_startColor = Color.white;
        ParticleSystemSimulationSpace m_space;
        ParticleSystemScalingMode m_scaling = ParticleSystemScalingMode.Local;
        int m_maxParticles = 1000;

        enum State { Unset, Playing, Paused, Stopped }
        State state;
        float startedAt, pausedElapsed;
        int emitted;

        public MainModule main { get { return new MainModule(this); } }
        public EmissionModule emission { get { return new EmissionModule(this); } }

        public bool loop { get { return m_loop; } set { m_loop = value; } }
        public float duration { get { return m_duration; } }
        public bool playOnAwake { get { return m_playOnAwake; } set { m_playOnAwake = value; } }
        public float startDelay { get { return m_startDelay.constant; } set { m_startDelay = value; } }
        public float startLifetime { get { return m_startLifetime.constant; } set { m_startLifetime = value; } }
        public float playbackSpeed { get { return m_simulationSpeed; } set { m_simulationSpeed = value; } }

        float Now { get { return m_unscaled ? Time.unscaledTime : Time.time; } }
        float Elapsed { get { return state == State.Paused ? pausedElapsed : (Now - startedAt) * m_simulationSpeed; } }
        bool Within { get { return m_loop || Elapsed < m_startDelay.constant + m_duration + m_startLifetime.constant; } }

        public bool isPlaying
        {
            get
            {
                if (state == State.Unset) return m_playOnAwake && gameObject.activeInHierarchy;
                return state == State.Playing && Within;
            }
        }
        public bool isEmitting { get { return isPlaying && m_emission && (m_loop || Elapsed < m_startDelay.constant + m_duration); } }
        public bool isPaused { get { return state == State.Paused; } }
        public bool isStopped { get { return !isPlaying && !isPaused; } }
        public bool IsAlive() { return IsAlive(true); }
        public bool IsAlive(bool withChildren) { return isPlaying || (withChildren && Children().Any(c => c.isPlaying)); }
        public float time
        {
            get { return state == State.Unset || state == State.Stopped ? 0f : (m_loop && m_duration > 0 ? Math.Max(0, Elapsed - m_startDelay.constant) % m_duration : Math.Min(m_duration, Math.Max(0, Elapsed - m_startDelay.constant))); }
            set { startedAt = Now - (value + m_startDelay.constant) / Math.Max(m_simulationSpeed, 1e-5f); pausedElapsed = value + m_startDelay.constant; }
        }
        public int particleCount { get { return isPlaying ? Math.Min(emitted, m_maxParticles) : 0; } }

        IEnumerable<ParticleSystem> Children() { return GetComponentsInChildren<ParticleSystem>(true).Where(p => p != this); }
        void Each(bool withChildren, Action<ParticleSystem> a)
        {
            a(this);
            if (withChildren) foreach (var c in Children()) a(c);
        }

        public void Play() { Play(true); }
        public void Play(bool withChildren)
        {
            Each(withChildren, p =>
            {
                if (p.state == State.Paused) p.startedAt = p.Now - p.pausedElapsed / Math.Max(p.m_simulationSpeed, 1e-5f);
                else if (p.state != State.Playing || !p.Within) p.startedAt = p.Now;
                p.state = State.Playing;
            });
        }
        public void Stop() { Stop(true); }
        public void Stop(bool withChildren) { Stop(withChildren, ParticleSystemStopBehavior.StopEmitting); }
        public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior)
        {
            Each(withChildren, p => { p.state = State.Stopped; if (stopBehavior == ParticleSystemStopBehavior.StopEmittingAndClear) p.emitted = 0; });
        }
        public void Pause() { Pause(true); }
        public void Pause(bool withChildren) { Each(withChildren, p => { if (p.isPlaying) { p.pausedElapsed = p.Elapsed; p.state = State.Paused; } }); }
        public void Clear() { Clear(true); }
        public void Clear(bool withChildren) { Each(withChildren, p => p.emitted = 0); }
        public void Emit(int count) { emitted += count; if (state != State.Playing) { state = State.Playing; startedAt = Now; } }
        public void Simulate(float t) { Simulate(t, true, true); }
        public void Simulate(float t, bool withChildren) { Simulate(t, withChildren, true); }
        public void Simulate(float t, bool withChildren, bool restart)
        {
            Each(withChildren, p =>
            {
                float e = restart || p.state == State.Unset || p.state == State.Stopped ? t : p.Elapsed + t;
                p.pausedElapsed = e; p.state = State.Paused;
            });
        }
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; } = 1;
        public static int antiAliasing { get; set; }
        public static int GetQualityLevel() { return 0; }
        public static void SetQualityLevel(int index) { }
    }

    public static class GL
    {
        public static bool sRGBWrite { get; set; }
        public static void PushMatrix() { }
        public static void PopMatrix() { }
        public static void LoadOrtho() { }
        public static void LoadIdentity() { }
        public static void LoadPixelMatrix() { }
        public static void LoadPixelMatrix(float left, float right, float bottom, float top) { }
        public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor) { }
        public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor, float depth) { }
        public static void Flush() { }
    }

    public static class Graphics
    {
        public static void DrawTexture(Rect screenRect, Texture texture) { }
        public static void DrawTexture(Rect screenRect, Texture texture, Material mat) { }
        public static void Blit(Texture source, RenderTexture dest) { }
        public static void Blit(Texture source, RenderTexture dest, Material mat) { }
    }

    public struct Ray
    {
        Vector3 _direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; _direction = direction.normalized; }
        public Vector3 origin { get; set; }
        public Vector3 direction { get { return _direction; } set { _direction = value.normalized; } }
        public Vector3 GetPoint(float distance) { return origin + _direction * distance; }
        public override string ToString() { return "Origin: " + origin + ", Dir: " + direction; }
    }

    public struct Plane
    {
        Vector3 _normal;
        float _distance;
        public Plane(Vector3 inNormal, Vector3 inPoint) { _normal = inNormal.normalized; _distance = -Vector3.Dot(_normal, inPoint); }
        public Plane(Vector3 inNormal, float d) { _normal = inNormal.normalized; _distance = d; }
        public Plane(Vector3 a, Vector3 b, Vector3 c) : this(Vector3.Cross(b - a, c - a), a) { }
        public Vector3 normal { get { return _normal; } set { _normal = value; } }
        public float distance { get { return _distance; } set { _distance = value; } }
        public Plane flipped { get { return new Plane(-_normal, -_distance); } }
        public void SetNormalAndPosition(Vector3 inNormal, Vector3 inPoint) { this = new Plane(inNormal, inPoint); }
        public float GetDistanceToPoint(Vector3 point) { return Vector3.Dot(_normal, point) + _distance; }
        public bool GetSide(Vector3 point) { return GetDistanceToPoint(point) > 0f; }
        public bool SameSide(Vector3 a, Vector3 b) { return GetSide(a) == GetSide(b); }
        public Vector3 ClosestPointOnPlane(Vector3 point) { return point - _normal * GetDistanceToPoint(point); }
        public void Flip() { _normal = -_normal; _distance = -_distance; }
        /// <summary>Where the ray meets the plane; false (enter 0) when parallel, false (enter negative) when behind.</summary>
        public bool Raycast(Ray ray, out float enter)
        {
            float vdot = Vector3.Dot(ray.direction, _normal);
            float ndot = -Vector3.Dot(ray.origin, _normal) - _distance;
            if (Math.Abs(vdot) < 1e-6f) { enter = 0f; return false; }
            enter = ndot / vdot;
            return enter > 0f;
        }
    }

    public static class GeometryUtility
    {
        /// <summary>The six planes of the camera's view (left, right, bottom, top, near, far), normals inward.</summary>
        public static Plane[] CalculateFrustumPlanes(Camera camera)
        {
            float n = camera.nearClipPlane, f = camera.farClipPlane;
            Vector3 P(float x, float y, float z) { return camera.ViewportToWorldPoint(new Vector3(x, y, z)); }
            Vector3 nbl = P(0, 0, n), ntl = P(0, 1, n), ntr = P(1, 1, n), nbr = P(1, 0, n);
            Vector3 fbl = P(0, 0, f), ftl = P(0, 1, f), ftr = P(1, 1, f), fbr = P(1, 0, f);
            var inside = P(0.5f, 0.5f, (n + f) * 0.5f);
            Plane Inward(Vector3 a, Vector3 b, Vector3 c)
            {
                var p = new Plane(a, b, c);
                return p.GetSide(inside) ? p : p.flipped;
            }
            return new[]
            {
                Inward(nbl, fbl, ftl), Inward(nbr, ntr, ftr), Inward(nbl, nbr, fbr),
                Inward(ntl, ftl, ftr), Inward(nbl, ntl, ntr), Inward(fbl, fbr, ftr)
            };
        }

        /// <summary>False when the box lies wholly behind one of the planes.</summary>
        public static bool TestPlanesAABB(Plane[] planes, Bounds bounds)
        {
            var min = bounds.min; var max = bounds.max;
            foreach (var p in planes)
            {
                var n = p.normal;
                var far = new Vector3(n.x >= 0 ? max.x : min.x, n.y >= 0 ? max.y : min.y, n.z >= 0 ? max.z : min.z);
                if (p.GetDistanceToPoint(far) < 0f) return false;
            }
            return true;
        }
    }

    /// <summary>
    /// Screen points and UI rects, as Unity maps them: with no camera (an overlay canvas) a
    /// screen point is the world point itself, else the camera's ray meets the rect's plane.
    /// </summary>
    public static class RectTransformUtility
    {
        public static Ray ScreenPointToRay(Camera cam, Vector2 screenPos)
        {
            if (cam != null) return cam.ScreenPointToRay(screenPos);
            return new Ray(new Vector3(screenPos.x, screenPos.y, -100f), Vector3.forward);
        }
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            worldPoint = Vector2.zero;
            var ray = ScreenPointToRay(cam, screenPoint);
            var plane = new Plane(rect.rotation * Vector3.back, rect.position);
            float enter;
            if (!plane.Raycast(ray, out enter)) return false;
            worldPoint = ray.GetPoint(enter);
            return true;
        }
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = Vector2.zero;
            Vector3 world;
            if (!ScreenPointToWorldPointInRectangle(rect, screenPoint, cam, out world)) return false;
            localPoint = rect.InverseTransformPoint(world);
            return true;
        }
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint) { return RectangleContainsScreenPoint(rect, screenPoint, null); }
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
        {
            Vector2 local;
            return ScreenPointToLocalPointInRectangle(rect, screenPoint, cam, out local) && rect.rect.Contains(local);
        }
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
        {
            return cam == null ? new Vector2(worldPoint.x, worldPoint.y) : (Vector2)cam.WorldToScreenPoint(worldPoint);
        }
        public static Vector2 PixelAdjustPoint(Vector2 point, Transform elementTransform, Canvas canvas) { return point; }
        public static Rect PixelAdjustRect(RectTransform rectTransform, Canvas canvas) { return rectTransform.rect; }
        /// <summary>The child's rect corners, in root's local space.</summary>
        public static Bounds CalculateRelativeRectTransformBounds(Transform root, Transform child)
        {
            var rects = child.GetComponentsInChildren<RectTransform>();
            if (rects.Length == 0) return new Bounds(Vector3.zero, Vector3.zero);
            var corners = new Vector3[4];
            Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = -min;
            foreach (var r in rects)
            {
                r.GetWorldCorners(corners);
                foreach (var c in corners) { var l = root.InverseTransformPoint(c); min = Vector3.Min(min, l); max = Vector3.Max(max, l); }
            }
            return new Bounds((min + max) * 0.5f, max - min);
        }
        public static Bounds CalculateRelativeRectTransformBounds(Transform trans) { return CalculateRelativeRectTransformBounds(trans, trans); }
    }

    /// <summary>Unity's built-in layers; a name the project would have added reads as -1.</summary>
    public struct LayerMask
    {
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };
        public int value { get; set; }
        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int intVal) { return new LayerMask { value = intVal }; }
        public static int NameToLayer(string layerName) { return Array.IndexOf(names, layerName); }
        public static string LayerToName(int layer) { return layer >= 0 && layer < names.Length ? names[layer] ?? "" : ""; }
        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (var n in layerNames) { int l = NameToLayer(n); if (l >= 0) mask |= 1 << l; }
            return mask;
        }
    }
}
