// Stand-in for Unity's rendering side (Canvas, CanvasGroup, Camera, RenderTexture, the renderers,
// TextMesh, ParticleSystem, GL, Graphics, QualitySettings) and the geometry that goes with it
// (Plane, Ray, GeometryUtility, RectTransformUtility, LayerMask). Nothing is drawn: the components
// hold their values, while a camera's mapping between world, viewport and screen is computed as
// Unity does it, so the game's conversions of touch positions give real answers.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay = 0, ScreenSpaceCamera = 1, WorldSpace = 2 }

    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; }
        public Camera worldCamera { get; set; }
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        /// <summary>Layout rebuilds run when asked for, so there is nothing left to update.</summary>
        public static void ForceUpdateCanvases() { }
    }

    /// <summary>Holds the group's alpha (which DOFade tweens) and whether the UI below it can be used.</summary>
    public partial class CanvasGroup
    {
        public bool interactable { get; set; } = true;
    }

    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

    /// <summary>
    /// Maps between world, viewport and screen as Unity's camera does: the camera looks along its
    /// local +z; an orthographic one sees orthographicSize world units from the centre to the top
    /// edge, a perspective one fieldOfView degrees top to bottom; the screen is the target texture's
    /// size, or Screen's. Render draws nothing and counts the renders.
    /// </summary>
    public sealed class Camera : Behaviour
    {
        /// <summary>The first enabled camera tagged "MainCamera", or null, as in Unity.</summary>
        public static Camera main { get { return FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera")); } }

        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public int cullingMask { get; set; } = -1;
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public RenderTexture targetTexture { get; set; }
        /// <summary>How many times Render has been called.</summary>
        public int renderCount { get; private set; }
        public void Render() { renderCount++; }

        int Width { get { return targetTexture != null ? targetTexture.width : Screen.width; } }
        int Height { get { return targetTexture != null ? targetTexture.height : Screen.height; } }
        public float aspect { get { return Height > 0 ? (float)Width / Height : 1f; } }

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
        public Vector3 WorldToScreenPoint(Vector3 w) { var v = WorldToViewportPoint(w); return new Vector3(v.x * Width, v.y * Height, v.z); }
        public Vector3 ScreenToWorldPoint(Vector3 s) { return ViewportToWorldPoint(new Vector3(s.x / Width, s.y / Height, s.z)); }
        public Ray ScreenPointToRay(Vector3 s)
        {
            var origin = ScreenToWorldPoint(new Vector3(s.x, s.y, nearClipPlane));
            return orthographic ? new Ray(origin, transform.forward) : new Ray(transform.position, origin - transform.position);
        }
    }

    public class RenderTexture : Texture
    {
        /// <summary>The texture GL and ReadPixels work on; null is the screen.</summary>
        public static RenderTexture active { get; set; }
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; this.depth = depth; }
        public int depth { get; set; }
        public static RenderTexture GetTemporary(int width, int height) { return new RenderTexture(width, height, 0) { name = "TempBuffer" }; }
        public static void ReleaseTemporary(RenderTexture temp) { }
    }

    /// <summary>Renderers hold their sorting and material; their enabled flag is their own, not a Behaviour's.</summary>
    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public string sortingLayerName { get; set; } = "Default";
        public int sortingOrder { get; set; }
        public Material material { get; set; }
    }

    public class MeshRenderer : Renderer { }
    public class ParticleSystemRenderer : Renderer { }

    /// <summary>Holds the sprite, its tint colour (which DOColor tweens) and its sorting.</summary>
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class TrailRenderer : Renderer
    {
        public void Clear() { }
    }

    [RequireComponent(typeof(MeshRenderer))]
    public class TextMesh : Component
    {
        public string text { get; set; } = "";
        public float characterSize { get; set; } = 1f;
        public TextAnchor anchor { get; set; }
        public TextAlignment alignment { get; set; }
        public Color color { get; set; } = Color.white;
    }

    /// <summary>
    /// Keeps its play state: after Play it is playing for startDelay + duration of game time, or
    /// until Stop when it loops. Clear drops the particles, which are not simulated.
    /// </summary>
    public sealed class ParticleSystem : Component
    {
        public struct MinMaxCurve
        {
            public MinMaxCurve(float constant) { this.constant = constant; }
            public float constant { get; set; }
            public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
        }

        /// <summary>A view on the system's main settings, as Unity's module structs are.</summary>
        public struct MainModule
        {
            readonly ParticleSystem ps;
            internal MainModule(ParticleSystem ps) { this.ps = ps; }
            public float duration { get { return ps.m_duration; } set { ps.m_duration = value; } }
            public bool loop { get { return ps.m_loop; } set { ps.m_loop = value; } }
            public MinMaxCurve startDelay { get { return ps.m_startDelay; } set { ps.m_startDelay = value; } }
        }

        float m_duration = 5f;
        bool m_loop = true, playing;
        MinMaxCurve m_startDelay = 0f;
        float startedAt;

        public MainModule main { get { return new MainModule(this); } }
        public bool loop { get { return m_loop; } set { m_loop = value; } }
        public float duration { get { return m_duration; } }
        public bool isPlaying { get { return playing && (m_loop || Time.time < startedAt + m_startDelay.constant + m_duration); } }

        IEnumerable<ParticleSystem> Each(bool withChildren)
        {
            return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
        }
        public void Play() { Play(true); }
        public void Play(bool withChildren) { foreach (var p in Each(withChildren)) if (!p.isPlaying) { p.playing = true; p.startedAt = Time.time; } }
        public void Stop() { Stop(true); }
        public void Stop(bool withChildren) { foreach (var p in Each(withChildren)) p.playing = false; }
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; } = 1;
    }

    public static class GL
    {
        public static void PushMatrix() { }
        public static void PopMatrix() { }
        public static void LoadPixelMatrix(float left, float right, float bottom, float top) { }
        public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor) { }
    }

    public static class Graphics
    {
        public static void DrawTexture(Rect screenRect, Texture texture) { }
    }

    public struct Ray
    {
        Vector3 _direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; _direction = direction.normalized; }
        public Vector3 origin { get; set; }
        public Vector3 direction { get { return _direction; } set { _direction = value.normalized; } }
        public Vector3 GetPoint(float distance) { return origin + _direction * distance; }
    }

    public struct Plane
    {
        public Plane(Vector3 inNormal, Vector3 inPoint) { normal = inNormal.normalized; distance = -Vector3.Dot(normal, inPoint); }
        public Plane(Vector3 a, Vector3 b, Vector3 c) : this(Vector3.Cross(b - a, c - a), a) { }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public float GetDistanceToPoint(Vector3 point) { return Vector3.Dot(normal, point) + distance; }
        public bool GetSide(Vector3 point) { return GetDistanceToPoint(point) > 0f; }
        /// <summary>Where the ray meets the plane: false (enter 0) when parallel, false (enter negative) when behind the ray.</summary>
        public bool Raycast(Ray ray, out float enter)
        {
            float vdot = Vector3.Dot(ray.direction, normal);
            float ndot = -Vector3.Dot(ray.origin, normal) - distance;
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
                return p.GetSide(inside) ? p : new Plane(-p.normal, a);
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
                var nn = p.normal;
                var far = new Vector3(nn.x >= 0 ? max.x : min.x, nn.y >= 0 ? max.y : min.y, nn.z >= 0 ? max.z : min.z);
                if (p.GetDistanceToPoint(far) < 0f) return false;
            }
            return true;
        }
    }

    /// <summary>
    /// Screen points and UI rects, as Unity maps them: with no camera (an overlay canvas) a screen
    /// point is the world point itself, else the camera's ray meets the rect's plane.
    /// </summary>
    public static class RectTransformUtility
    {
        static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            worldPoint = Vector2.zero;
            var ray = cam != null ? cam.ScreenPointToRay(screenPoint) : new Ray(new Vector3(screenPoint.x, screenPoint.y, -100f), Vector3.forward);
            var plane = new Plane(rect.rotation * Vector3.back, rect.position);
            if (!plane.Raycast(ray, out float enter)) return false;
            worldPoint = ray.GetPoint(enter);
            return true;
        }
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = Vector2.zero;
            if (!ScreenPointToWorldPointInRectangle(rect, screenPoint, cam, out var world)) return false;
            localPoint = rect.InverseTransformPoint(world);
            return true;
        }
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
        {
            return ScreenPointToLocalPointInRectangle(rect, screenPoint, cam, out var local) && rect.rect.Contains(local);
        }
    }

    /// <summary>Unity's built-in layers; a name the project would have added reads as -1.</summary>
    public struct LayerMask
    {
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };
        public int value { get; set; }
        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int intVal) { return new LayerMask { value = intVal }; }
        public static int NameToLayer(string layerName) { return layerName == null ? -1 : Array.IndexOf(names, layerName); }
    }
}
