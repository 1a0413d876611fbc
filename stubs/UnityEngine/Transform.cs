// Stand-in for the Unity engine: Transform (hierarchy, local and world placement).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Transform : Component
    {
        Transform _parent;
        internal readonly List<Transform> kids = new List<Transform>();
        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        /// <summary>
        /// The parents' local scales are multiplied axis by axis and their rotations are ignored,
        /// so under a rotated, non-uniformly scaled parent this can differ from Unity, which
        /// derives lossyScale from the world matrix.
        /// </summary>
        public Vector3 lossyScale => _parent is null ? localScale : Vector3.Scale(_parent.lossyScale, localScale);
        public Vector3 position
        {
            get => _parent is null ? localPosition : _parent.TransformPoint(localPosition);
            set => localPosition = _parent is null ? value : _parent.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => _parent is null ? localRotation : _parent.rotation * localRotation;
            set => localRotation = _parent is null ? value : Quaternion.Inverse(_parent.rotation) * value;
        }
        public Vector3 forward => rotation * Vector3.forward;

        public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 v = Quaternion.Inverse(rotation) * (p - position), s = lossyScale;
            return new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z);
        }
        public void Translate(float x, float y, float z, Transform relativeTo) =>
            position += relativeTo is null ? new Vector3(x, y, z) : relativeTo.rotation * new Vector3(x, y, z);

        public Transform parent => _parent;
        public Transform root => _parent is null ? this : _parent.root;
        public Transform GetChild(int index) => kids[index];

        public void SetParent(Transform p)
        {
            if (ReferenceEquals(p, _parent)) return;
            Vector3 pos = position; Quaternion rot = rotation;
            bool was = gameObject.activeInHierarchy;
            Detach();
            if (!(p is null)) Attach(p);
            position = pos; rotation = rot;
            gameObject.Switched(was);
        }
        internal void Attach(Transform p) { _parent = p; p.kids.Add(this); }
        internal void Detach() { _parent?.kids.Remove(this); _parent = null; }

        public Transform Find(string path)
        {
            var t = this;
            foreach (var n in path.Split('/')) if ((t = t.kids.FirstOrDefault(k => k.name == n)) is null) return null;
            return t;
        }
    }
}
