// Stand-in for the game engine's physics (no physics engine is rebuilt): Rigidbody integrates its
// forces into velocity, angular velocity about y, position and rotation; colliders are tested as
// bounding spheres, and pairs that start or stop overlapping raise trigger and collision messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode
    {
        Force,
        Acceleration,
        Impulse,
        VelocityChange
    }

    public class Rigidbody : Component
    {
        public float mass = 1f;
        public float drag;
        public float angularDrag = 0.05f;
        public float maxAngularVelocity = 7f;
        public Vector3 velocity;
        public Vector3 angularVelocity;
        private Vector3 acceleration;
        private Vector3 angularAcceleration;

        public void AddForce(Vector3 force, ForceMode mode)
        {
            switch (mode)
            {
                case ForceMode.Force: acceleration += force / mass; break;
                case ForceMode.Acceleration: acceleration += force; break;
                case ForceMode.Impulse: velocity += force / mass; break;
                case ForceMode.VelocityChange: velocity += force; break;
            }
        }

        public void AddTorque(Vector3 torque, ForceMode mode)
        {
            switch (mode)
            {
                // Dividing torque by mass stands in for the inertia tensor that Unity divides by,
                // so in this stub a body's shape and size don't change how it spins.
                case ForceMode.Force: angularAcceleration += torque / mass; break;
                case ForceMode.Acceleration: angularAcceleration += torque; break;
                case ForceMode.Impulse: angularVelocity += torque / mass; break;
                case ForceMode.VelocityChange: angularVelocity += torque; break;
            }
        }

        /// <summary>Pushes away from position, the force falling to zero at radius; upwardsModifier lowers the centre.</summary>
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier, ForceMode mode)
        {
            Vector3 centre = explosionPosition - Vector3.up * upwardsModifier;
            Vector3 away = transform.position - centre;
            float distance = away.magnitude;
            if (distance > explosionRadius)
            {
                return;
            }
            float falloff = explosionRadius > 0 ? 1 - distance / explosionRadius : 1;
            AddForce(away.normalized * explosionForce * falloff, mode);
        }

        internal void Integrate(float dt)
        {
            velocity += acceleration * dt;
            angularVelocity += angularAcceleration * dt;
            acceleration = Vector3.zero;
            angularAcceleration = Vector3.zero;
            velocity = velocity * Math.Max(0f, 1 - drag * dt);
            angularVelocity = angularVelocity * Math.Max(0f, 1 - angularDrag * dt);
            if (angularVelocity.magnitude > maxAngularVelocity)
            {
                angularVelocity = angularVelocity.normalized * maxAngularVelocity;
            }
            transform.position = transform.position + velocity * dt;
            // Only the y component of angular velocity turns the body in this stub, while Unity
            // rotates about all three axes.
            transform.rotation = Quaternion.Euler(0, angularVelocity.y * dt * Mathf.Rad2Deg, 0) * transform.rotation;
        }
    }

    public class Collider : Behaviour
    {
        public bool isTrigger;
        public Vector3 center;

        public Rigidbody attachedRigidbody
        {
            get { return GetComponentInParent<Rigidbody>(); }
        }

        internal Vector3 WorldCenter
        {
            get { return transform.TransformPoint(center); }
        }

        internal virtual float Radius
        {
            // Colliders of other types have no extent in this stub, so they touch another collider
            // only when their centre lies inside that collider's bounding sphere.
            get { return 0f; }
        }

        protected float LargestScale
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;

        internal override float Radius
        {
            get { return Vector3.Scale(size, transform.lossyScale).magnitude / 2; }
        }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;

        internal override float Radius
        {
            get { return radius * LargestScale; }
        }
    }

    public struct ContactPoint
    {
        public Vector3 point;
    }

    public class Collision
    {
        public Rigidbody rigidbody;
        public Collider collider;
        public Vector3 impulse;
        public ContactPoint[] contacts;
    }

    public struct RaycastHit
    {
        public Collider collider;

        public Rigidbody rigidbody
        {
            get { return collider.attachedRigidbody; }
        }

        public Transform transform
        {
            get { return rigidbody != null ? rigidbody.transform : collider.transform; }
        }
    }

    public static class Physics
    {
        private static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        private static List<Collider> ActiveColliders()
        {
            List<Collider> result = new List<Collider>();
            foreach (Component c in Engine.live)
            {
                Collider collider = c as Collider;
                if (collider != null && !collider.destroyed && collider.enabled && collider.go.activeInHierarchy)
                {
                    result.Add(collider);
                }
            }
            return result;
        }

        /// <summary>FixedUpdate has run; moves the bodies, then raises the messages of pairs that met or parted.</summary>
        internal static void Step(float dt)
        {
            foreach (Component c in Engine.live.ToArray())
            {
                Rigidbody body = c as Rigidbody;
                if (body != null && !body.destroyed && body.go.activeInHierarchy)
                {
                    body.Integrate(dt);
                }
            }
            List<Collider> colliders = ActiveColliders();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            List<(Collider, Collider)> entered = new List<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    if ((ra == null && rb == null) || ra == rb)
                    {
                        continue;
                    }
                    // Overlap is tested between bounding spheres, while Unity tests the colliders'
                    // real shapes, so boxes here touch before their faces meet.
                    if (Vector3.Distance(a.WorldCenter, b.WorldCenter) < a.Radius + b.Radius)
                    {
                        now.Add((a, b));
                        if (!touching.Contains((a, b)))
                        {
                            entered.Add((a, b));
                        }
                    }
                }
            }
            List<(Collider, Collider)> parted = new List<(Collider, Collider)>();
            foreach (var pair in touching)
            {
                if (!now.Contains(pair) && colliders.Contains(pair.Item1) && colliders.Contains(pair.Item2))
                {
                    parted.Add(pair);
                }
            }
            touching = now;
            foreach (var pair in entered)
            {
                if (pair.Item1.isTrigger || pair.Item2.isTrigger)
                {
                    Notify(pair.Item1, "OnTriggerEnter", pair.Item2);
                    Notify(pair.Item2, "OnTriggerEnter", pair.Item1);
                }
                else
                {
                    Collide(pair.Item1, pair.Item2);
                }
            }
            // Only trigger pairs get an exit message here, and no Stay message is sent for any
            // pair. Solid pairs that part raise no OnCollisionExit, unlike Unity.
            foreach (var pair in parted)
            {
                if (pair.Item1.isTrigger || pair.Item2.isTrigger)
                {
                    Notify(pair.Item1, "OnTriggerExit", pair.Item2);
                    Notify(pair.Item2, "OnTriggerExit", pair.Item1);
                }
            }
        }

        /// <summary>Sends to the collider's object and, when it differs, to its rigidbody's object.</summary>
        private static void Notify(Collider self, string message, object argument)
        {
            if (self.destroyed || !self.go.activeInHierarchy)
            {
                return;
            }
            Rigidbody body = self.attachedRigidbody;
            self.go.SendMessage(message, argument);
            if (body != null && body.go != self.go)
            {
                body.go.SendMessage(message, argument);
            }
        }

        /// <summary>An inelastic push along the line between the centres, shared by the masses.</summary>
        private static void Collide(Collider a, Collider b)
        {
            Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
            Vector3 ca = a.WorldCenter, cb = b.WorldCenter;
            Vector3 normal = (cb - ca).normalized;
            if (normal.sqrMagnitude == 0)
            {
                normal = Vector3.forward;
            }
            Vector3 va = ra != null ? ra.velocity : Vector3.zero;
            Vector3 vb = rb != null ? rb.velocity : Vector3.zero;
            Vector3 relative = vb - va;
            float approach = -Vector3.Dot(relative, normal);
            float effectiveMass = ra != null && rb != null ? ra.mass * rb.mass / (ra.mass + rb.mass) : (ra != null ? ra.mass : rb.mass);
            // This impulse only changes velocities, so overlapping bodies are not pushed apart as
            // Unity's solver does. A pair that stays overlapped gets no further impulse, since
            // Collide runs only for pairs that have just met.
            float impulse = approach > 0 ? approach * effectiveMass : 0f;
            if (ra != null)
            {
                ra.velocity -= normal * (impulse / ra.mass);
            }
            if (rb != null)
            {
                rb.velocity += normal * (impulse / rb.mass);
            }
            Vector3 point = ca + (cb - ca) * (a.Radius / (a.Radius + b.Radius));
            Notify(a, "OnCollisionEnter", new Collision { rigidbody = rb, collider = b, impulse = normal * impulse, contacts = new[] { new ContactPoint { point = point } } });
            Notify(b, "OnCollisionEnter", new Collision { rigidbody = ra, collider = a, impulse = -normal * impulse, contacts = new[] { new ContactPoint { point = point } } });
        }

        /// <summary>Every collider whose bounding sphere reaches the sphere at origin.</summary>
        public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (Collider collider in ActiveColliders())
            {
                // The direction argument is ignored, so only colliders that overlap the sphere at
                // origin count, while Unity sweeps the sphere along the direction.
                if (Vector3.Distance(origin, collider.WorldCenter) < radius + collider.Radius)
                {
                    hits.Add(new RaycastHit { collider = collider });
                }
            }
            return hits.ToArray();
        }
    }
}
