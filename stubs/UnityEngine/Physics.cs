// Stand-in for Unity's physics types: data holders and a flat ground at y = 0, no physics simulation.
namespace UnityEngine
{
    public struct Bounds
    {
        public Vector3 center, size;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);
        public override Bounds bounds => new Bounds(transform.TransformPoint(center), size);
    }

    public class Rigidbody : Component { public bool isKinematic; }

    public struct ContactPoint { public Vector3 point; }

    public class Collision
    {
        public ContactPoint[] contacts = new ContactPoint[0];
        public Vector3 relativeVelocity;
    }

    public enum ConfigurableJointMotion { Locked, Limited, Free }
    public struct JointDrive { public float positionSpring, positionDamper, maximumForce; }
    public struct SoftJointLimit { public float limit; }

    public class ConfigurableJoint : Component
    {
        public Rigidbody connectedBody;
        public ConfigurableJointMotion xMotion, yMotion, zMotion, angularXMotion, angularYMotion, angularZMotion;
        public Vector3 axis = Vector3.right, secondaryAxis = Vector3.up, anchor, connectedAnchor;
        public bool autoConfigureConnectedAnchor = true, enablePreprocessing = true;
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

    public struct RaycastHit { public Vector3 point, normal; public float distance; public Collider collider; }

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
