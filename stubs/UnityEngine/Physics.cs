// Stands in for the Unity engine's physics: gravity, and a sphere cast against sphere colliders
// that a caller places in Physics.colliders.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        public static readonly List<Collider> colliders = new List<Collider>();

        /// <summary>
        /// Moves a sphere of radius from origin along direction (a unit vector) for at most
        /// maxDistance, and gives the nearest collider on a layer in layerMask that it touches.
        /// Colliders that the sphere already overlaps at origin are not hit.
        /// </summary>
        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            float nearest = float.PositiveInfinity;
            foreach (Collider collider in colliders)
            {
                if ((layerMask & (1 << collider.gameObject.layer)) == 0)
                    continue;
                Vector3 m = origin - collider.gameObject.transform.position;
                float reach = radius + collider.radius;
                float c = m.sqrMagnitude - reach * reach;
                if (c <= 0)
                    continue;
                // Smallest t with |m + t·direction| = reach.
                float b = m.x * direction.x + m.y * direction.y + m.z * direction.z;
                float discriminant = b * b - c;
                if (discriminant < 0)
                    continue;
                float t = -b - MathF.Sqrt(discriminant);
                if (t >= 0 && t <= maxDistance && t < nearest)
                {
                    nearest = t;
                    hitInfo.collider = collider;
                }
            }
            return hitInfo.collider != null;
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
    }

    /// <summary>A sphere collider: its centre is gameObject.transform.position.</summary>
    public class Collider
    {
        public GameObject gameObject;
        public float radius;
    }

    public class GameObject
    {
        public Transform transform = new Transform();
        public int layer;
    }

    public class Transform
    {
        public Vector3 position;
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }
}
