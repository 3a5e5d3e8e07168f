// Stand-in for Unity's Camera and the little of Physics the game uses (Unity engine, not available here):
// a plain perspective or orthographic projection for the point conversions, and Physics.Raycast against
// the world boxes of active, enabled BoxColliders. Trigger and collision messages come from the host.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public bool orthographic;
        public float orthographicSize = 5f;
        public float nearClipPlane = 0.3f;

        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));

        /// <summary>
        /// Read-only here and always the full screen's width over height. Unity's aspect can also
        /// be set and follows the camera's viewport rect.
        /// </summary>
        public float aspect => (float)Screen.width / Screen.height;

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 p = transform.InverseTransformPoint(position);
            Vector3 s = transform.lossyScale;
            p = new Vector3(p.x * s.x, p.y * s.y, p.z * s.z);
            if (orthographic)
                return new Vector3(0.5f + p.x / (2f * orthographicSize * aspect), 0.5f + p.y / (2f * orthographicSize), p.z);
            float h = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad * 0.5f);
            float z = p.z == 0f ? 1e-6f : p.z;
            return new Vector3(0.5f + p.x / (2f * h * aspect * z), 0.5f + p.y / (2f * h * z), p.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            float hx, hy;
            if (orthographic) { hy = orthographicSize; hx = hy * aspect; }
            else
            {
                float h = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad * 0.5f) * v.z;
                hy = h; hx = h * aspect;
            }
            var local = new Vector3((v.x - 0.5f) * 2f * hx, (v.y - 0.5f) * 2f * hy, v.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 ScreenToWorldPoint(Vector3 p) => ViewportToWorldPoint(new Vector3(p.x / Screen.width, p.y / Screen.height, p.z));

        public Ray ScreenPointToRay(Vector3 p)
        {
            if (orthographic)
                return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, nearClipPlane)), transform.forward);
            Vector3 far = ScreenToWorldPoint(new Vector3(p.x, p.y, 1f));
            // The perspective ray starts at the camera position here, whereas Unity starts it on
            // the near plane. The direction is the same.
            return new Ray(transform.position, far - transform.position);
        }
    }

    public struct Ray
    {
        public Vector3 origin { get; }
        public Vector3 direction { get; }

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }

        public Vector3 GetPoint(float distance) => origin + direction * distance;
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform => collider?.transform;
    }

    public class Collider : Component
    {
        internal bool m_Enabled = true;
        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
        public bool isTrigger { get; set; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;
    }

    // No physics simulation here: a body holds its velocities and the forces added to it.
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public bool isKinematic;

        /// <summary>
        /// Adds the force straight to velocity, ignoring mass and the time step, unlike Unity's
        /// default force mode.
        /// </summary>
        public void AddForce(float x, float y, float z) => velocity += new Vector3(x, y, z);
    }

    public class Collision
    {
        public Collision(Collider collider) { this.collider = collider; }
        public Collider collider { get; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }

    public struct LayerMask
    {
        static readonly string[] s_Names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Wall", "Cloud" };

        public static int NameToLayer(string layerName) => Array.IndexOf(s_Names, layerName);
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) => Raycast(ray, out hitInfo, Mathf.Infinity, ~(1 << 2));

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            float best = maxDistance;
            bool hit = false;
            // Only box colliders are tested here; Unity tests every collider shape.
            foreach (var box in Object.FindObjectsOfType<BoxCollider>())
            {
                if (!box.enabled || (layerMask & (1 << box.gameObject.layer)) == 0) continue;
                // the ray in the box's local space, against the box [center - size/2, center + size/2]
                Transform t = box.transform;
                Vector3 o = t.InverseTransformPoint(ray.origin);
                Vector3 d = t.InverseTransformPoint(ray.origin + ray.direction) - o;
                // tMin starts at 0, so a ray whose origin lies inside a box hits it at distance
                // zero. Unity ignores colliders that the origin lies inside.
                float tMin = 0f, tMax = float.MaxValue;
                bool miss = false;
                for (int i = 0; i < 3 && !miss; i++)
                {
                    float min = box.center[i] - box.size[i] * 0.5f, max = box.center[i] + box.size[i] * 0.5f;
                    if (Math.Abs(d[i]) < 1e-9f) { if (o[i] < min || o[i] > max) miss = true; continue; }
                    float t1 = (min - o[i]) / d[i], t2 = (max - o[i]) / d[i];
                    tMin = Math.Max(tMin, Math.Min(t1, t2));
                    tMax = Math.Min(tMax, Math.Max(t1, t2));
                    if (tMin > tMax) miss = true;
                }
                if (miss) continue;
                Vector3 point = t.TransformPoint(o + d * tMin);
                float dist = Vector3.Distance(ray.origin, point);
                if (dist > best) continue;
                best = dist;
                hit = true;
                hitInfo = new RaycastHit { collider = box, point = point, distance = dist };
            }
            return hit;
        }
    }
}
