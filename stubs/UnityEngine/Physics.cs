// Stand-in for the Unity engine: bodies, colliders, cameras and sound. Nothing is simulated:
// hosts set velocities and wheel rpm and deliver collisions and triggers with SendMessage.
using System;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 centerOfMass;
    }

    public class Collider : Component { }

    public class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1, 1, 1);
    }

    public struct WheelFrictionCurve
    {
        public float extremumSlip, extremumValue, asymptoteSlip, asymptoteValue, stiffness;
    }

    public class WheelCollider : Collider
    {
        public float steerAngle, motorTorque, brakeTorque;
        public float radius = 0.4f;
        /// <summary>
        /// A plain field that hosts set; in Unity rpm is read-only and comes from the wheel's
        /// simulation.
        /// </summary>
        public float rpm;
        public WheelFrictionCurve forwardFriction, sidewaysFriction;
    }

    public struct ContactPoint
    {
        public Vector3 point;
    }

    public class Collision
    {
        public Vector3 relativeVelocity;
        public ContactPoint[] contacts = new ContactPoint[0];
        public Collider collider;
    }

    public struct RaycastHit
    {
        public float distance;
        public Collider collider;
    }

    public static class Physics
    {
        /// <summary>The nearest active box collider along the ray, leaving out any box the ray starts in.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
        {
            hitInfo = default;
            bool found = false;
            // Only BoxColliders are ever hit, whereas Unity's raycast also hits other kinds such
            // as sphere and mesh colliders.
            foreach (GameObject gameObject in Engine.objects)
                if (gameObject.activeInHierarchy && gameObject.GetComponent<BoxCollider>() is BoxCollider box)
                {
                    Vector3 o = box.transform.InverseTransformPoint(origin), d = box.transform.InverseTransformDirection(direction);
                    float[] from = { o.x, o.y, o.z }, along = { d.x, d.y, d.z }, half = { box.size.x / 2, box.size.y / 2, box.size.z / 2 };
                    float near = 0, far = float.MaxValue;
                    bool inside = true;
                    for (int i = 0; i < 3; i++)
                    {
                        inside &= Math.Abs(from[i]) <= half[i];
                        if (along[i] == 0)
                        {
                            if (Math.Abs(from[i]) > half[i])
                                far = -1;
                            continue;
                        }
                        float t1 = (-half[i] - from[i]) / along[i], t2 = (half[i] - from[i]) / along[i];
                        near = Math.Max(near, Math.Min(t1, t2));
                        far = Math.Min(far, Math.Max(t1, t2));
                    }
                    float distance = near * direction.magnitude;
                    if (!inside && near <= far && (!found || distance < hitInfo.distance))
                    {
                        found = true;
                        hitInfo = new RaycastHit { distance = distance, collider = box };
                    }
                }
            return found;
        }
    }

    public class Camera : Component
    {
        public float farClipPlane = 1000;
    }

    public class AudioClip : Object
    {
        public float length;
    }

    /// <summary>Plays nothing; a clip counts as playing until its length has passed.</summary>
    public class AudioSource : Component
    {
        private float startTime = float.NegativeInfinity;

        public AudioClip clip;
        public float pitch = 1;

        public bool isPlaying => clip != null && Time.time - startTime < clip.length;

        public void Play() => startTime = Time.time;
    }
}
