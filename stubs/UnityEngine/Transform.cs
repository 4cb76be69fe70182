// Stand-in for Unity: Transform and RectTransform; a plain parent/child tree with local position, rotation and scale, world values computed through the parents.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform parentT;
        [NonSerialized] internal List<Transform> children = new List<Transform>();
        Vector3 localPos = Vector3.zero;
        Quaternion localRot = Quaternion.identity;
        Vector3 localScl = Vector3.one;

        public Vector3 localPosition { get => localPos; set => localPos = value; }
        public Quaternion localRotation { get => localRot; set => localRot = value; }
        public Vector3 localScale { get => localScl; set => localScl = value; }

        Vector3 ToParent(Vector3 p) => localPos + localRot * Vector3.Scale(localScl, p);
        Vector3 FromParent(Vector3 p)
        {
            Vector3 q = Quaternion.Inverse(localRot) * (p - localPos);
            return new Vector3(Div(q.x, localScl.x), Div(q.y, localScl.y), Div(q.z, localScl.z));
        }
        static float Div(float a, float b) => b == 0 ? 0 : a / b;

        internal Vector3 TransformPoint(Vector3 p) => parentT is null ? ToParent(p) : parentT.TransformPoint(ToParent(p));
        internal Vector3 InverseTransformPoint(Vector3 p) => FromParent(parentT is null ? p : parentT.InverseTransformPoint(p));

        public Vector3 position
        {
            get => parentT is null ? localPos : parentT.TransformPoint(localPos);
            set => localPos = parentT is null ? value : parentT.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => parentT is null ? localRot : parentT.rotation * localRot;
            set => localRot = parentT is null ? value : Quaternion.Inverse(parentT.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        internal Vector3 lossyScale => parentT is null ? localScl : Vector3.Scale(parentT.lossyScale, localScl);

        // Setting the parent keeps the world pose.
        public Transform parent { get => parentT; set => SetParent(value); }
        public int childCount => children.Count;
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        void SetParent(Transform newParent)
        {
            if (ReferenceEquals(newParent, parentT)) return;
            for (Transform t = newParent; t != null; t = t.parentT)
                if (ReferenceEquals(t, this)) throw new InvalidOperationException("A transform cannot be its own ancestor.");
            Vector3 p = position, s = lossyScale; Quaternion r = rotation;
            bool wasActive = gameObject.activeInHierarchy;
            Attach(newParent);
            position = p; rotation = r;
            Vector3 ps = newParent is null ? Vector3.one : newParent.lossyScale;
            localScl = new Vector3(Div(s.x, ps.x), Div(s.y, ps.y), Div(s.z, ps.z));
            if (gameObject.live && wasActive != gameObject.activeInHierarchy)
                foreach (GameObject g in GameObject.Subtree(gameObject, false))
                {
                    foreach (Component c in g.components.ToArray()) c.Refresh();
                    if (!g.activeInHierarchy) Loop.StopCoroutinesOf(g);
                }
        }

        // Moves this node under newParent without touching the local values.
        internal void Attach(Transform newParent)
        {
            parentT?.children.Remove(this);
            parentT = newParent;
            newParent?.children.Add(this);
        }

        // Puts another transform (a RectTransform) in this one's place on the same GameObject.
        internal void ReplaceWith(Transform t)
        {
            t.gameObject = gameObject;
            t.localPos = localPos; t.localRot = localRot; t.localScl = localScl;
            t.parentT = parentT;
            if (parentT != null) parentT.children[parentT.children.IndexOf(this)] = t;
            t.children = children;
            foreach (Transform c in children) c.parentT = t;
            gameObject.components[0] = t;
            destroyed = true;
        }

        // Rotates in local space.
        public void Rotate(Vector3 eulers) => localRot = localRot * Quaternion.Euler(eulers);
        public void LookAt(Transform target)
        {
            if (target == null) return;
            Vector3 d = target.position - position;
            if (d.sqrMagnitude > 1e-12f) rotation = Quaternion.LookRotation(d, Vector3.up);
        }
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
    }
}
