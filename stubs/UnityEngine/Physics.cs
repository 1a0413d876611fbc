// Stand-in for Unity's physics types: data holders and a flat ground at y = 0, no physics simulation.
namespace UnityEngine
{
    public struct Bounds
    {
        public Vector3 center;
        public Bounds(Vector3 center) { this.center = center; }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        /// <summary>
        /// Bounds here is a point at the transform's position with no size, ignoring BoxCollider
        /// center and size, unlike Unity, whose bounds enclose the collider in world space.
        /// </summary>
        public Bounds bounds => new Bounds(transform.position);
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);
    }

    public class Rigidbody : Component { public bool isKinematic; }

    public struct ContactPoint { }

    public class Collision
    {
        public ContactPoint[] contacts;
        public Vector3 relativeVelocity;
    }

    public enum ConfigurableJointMotion { Locked, Limited, Free }
    public struct JointDrive { public float positionSpring, positionDamper; }
    public struct SoftJointLimit { public float limit; }

    public class ConfigurableJoint : Component
    {
        public Rigidbody connectedBody;
        public ConfigurableJointMotion xMotion, yMotion, zMotion, angularXMotion, angularYMotion, angularZMotion;
        public Vector3 axis, secondaryAxis, anchor, connectedAnchor;
        public bool autoConfigureConnectedAnchor, enablePreprocessing;
        public JointDrive yDrive;
        public SoftJointLimit lowAngularXLimit, highAngularXLimit, angularYLimit, angularZLimit;
    }

    public class CharacterController : Collider
    {
        public bool isGrounded { get; private set; }

        // Moves by motion; the ground is the plane y = 0.
        public void Move(Vector3 motion)
        {
            Vector3 p = transform.position + motion;
            isGrounded = p.y <= 0;
            if (p.y < 0) p.y = 0;
            transform.position = p;
        }
    }

    public struct RaycastHit { }

    public static class Physics
    {
        // No physics world: nothing is hit.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance)
        {
            hit = default;
            return false;
        }
    }
}
