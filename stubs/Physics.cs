/* A stand-in for the Unity engine's physics: enough for dice that are tossed, come to rest and are read with a ray. */
using System;

namespace UnityEngine
{
    public enum ForceMode
    {
        Force, Acceleration, Impulse, VelocityChange
    }

    public struct LayerMask
    {
        private int mask;

        public static implicit operator LayerMask(int mask)
        {
            LayerMask layerMask = new LayerMask();
            layerMask.mask = mask;
            return layerMask;
        }

        public static implicit operator int(LayerMask layerMask)
        {
            return layerMask.mask;
        }
    }

    public class Rigidbody : Component
    {
        /* frames a tossed body takes to come to rest */
        private const int ROLL_FRAMES = 30;
        private int framesToRest;

        public void AddForce(Vector3 force, ForceMode mode)
        {
            // Force and mode are ignored: the body does not move and only starts its countdown to
            // rest, unlike Unity, which accelerates it.
            this.framesToRest = ROLL_FRAMES;
        }

        /* the body ends up turned by the torque in whole quarter turns */
        public void AddTorque(Vector3 torque, ForceMode mode)
        {
            Vector3 quarterTurns = new Vector3(Mathf.RoundToInt(torque.x), Mathf.RoundToInt(torque.y), Mathf.RoundToInt(torque.z));
            this.transform.rotation = Quaternion.Euler(quarterTurns * 90) * this.transform.rotation;
            this.framesToRest = ROLL_FRAMES;
        }

        public bool IsSleeping()
        {
            return this.framesToRest == 0;
        }

        internal void Step()
        {
            if (this.framesToRest == 0 || --this.framesToRest > 0)
            {
                return;
            }
            /* the engine would have bounced two bodies apart */
            while (this.OnRestingBody())
            {
                this.transform.position = this.transform.position + new Vector3(1, 0, 0);
            }
        }

        bool OnRestingBody()
        {
            foreach (Rigidbody body in PlayerLoop.Active<Rigidbody>())
            {
                Vector3 apart = body.transform.position - this.transform.position;
                if (body != this && body.IsSleeping() && Vector3.Dot(apart, apart) < 0.5f)
                {
                    return true;
                }
            }
            return false;
        }
    }

    public class Collider : Component
    {
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
    }

    public static class Physics
    {
        /* finds the nearest active collider in the mask that the ray meets */
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            Vector3 along = direction.normalized;
            // Only sphere colliders are tested; Unity's Raycast tests every collider shape.
            foreach (SphereCollider sphere in PlayerLoop.Active<SphereCollider>())
            {
                Vector3 fromCenter = origin - sphere.transform.position;
                float b = Vector3.Dot(fromCenter, along);
                float c = Vector3.Dot(fromCenter, fromCenter) - sphere.radius * sphere.radius;
                float distance = b * b - c < 0 ? -1 : -b - (float)Math.Sqrt(b * b - c);
                if ((layerMask & (1 << sphere.gameObject.layer)) != 0 && (c <= 0 || distance >= 0) && distance <= maxDistance)
                {
                    maxDistance = Math.Max(distance, 0);
                    hitInfo.collider = sphere;
                }
            }
            return hitInfo.collider != null;
        }
    }
}
