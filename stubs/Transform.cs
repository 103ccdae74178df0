// Stand-in for Unity's Transform and RectTransform: the hierarchy and local/world position, rotation, scale.
// World values compose parent position + rotation * (parent scale * local position); no skew is modelled.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 lp, ls = Vector3.one;
        internal Quaternion lr = Quaternion.identity;

        public Transform parent { get => parentT; set => SetParent(value, true); }
        public Transform root { get { var t = this; while (t.parentT != null) t = t.parentT; return t; } }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (IsNull(p)) p = null;
            if (ReferenceEquals(p, parentT)) return;
            for (var a = p; a != null; a = a.parentT) if (a == this) return;
            bool wasInScene = go.InScene;
            Vector3 wp = position, ws = lossyScale; Quaternion wr = rotation;
            if (parentT != null) Engine.RemoveRef(parentT.children, this);
            parentT = p;
            p?.children.Add(this);
            if (p == null) go.isPrefab = !wasInScene;
            if (worldPositionStays)
            {
                position = wp; rotation = wr;
                ls = p == null ? ws : Div(ws, p.lossyScale);
            }
            Engine.Refresh(go);
        }

        static Vector3 Div(Vector3 a, Vector3 b) => new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);

        public Vector3 localPosition { get => lp; set => lp = value; }
        public Quaternion localRotation { get => lr; set => lr = value.Normalized(); }
        public Vector3 localScale { get => ls; set => ls = value; }
        public Vector3 localEulerAngles { get => lr.eulerAngles; set => lr = Quaternion.Euler(value); }
        public Vector3 lossyScale => parentT == null ? ls : Vector3.Scale(parentT.lossyScale, ls);
        public Vector3 position
        {
            get => parentT == null ? lp : parentT.TransformPoint(lp);
            set => lp = parentT == null ? value : parentT.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => parentT == null ? lr : parentT.rotation * lr;
            set => lr = (parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value).Normalized();
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;

        public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);
        public Vector3 InverseTransformPoint(Vector3 p) => Div(Quaternion.Inverse(rotation) * (p - position), lossyScale);
        public void LookAt(Transform target) => LookAt(target.position, Vector3.up);
        public void LookAt(Vector3 worldPosition) => LookAt(worldPosition, Vector3.up);
        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            var d = worldPosition - position;
            if (d.sqrMagnitude > 1e-12f) rotation = Quaternion.LookRotation(d, worldUp);
        }
        public void Translate(Vector3 translation) => position += rotation * translation;
    }

    public sealed class RectTransform : Transform
    {
        Rect rectField = new Rect(0, 0, 100, 100);
        public Rect rect { get => rectField; set => rectField = value; }
        /// <summary>
        /// sizeDelta is always read and written as the rect's width and height, and the rect's x
        /// and y stay as they were. In Unity, sizeDelta equals the rect's size only when the
        /// anchors meet at one point.
        /// </summary>
        public Vector2 sizeDelta { get => new Vector2(rectField.width, rectField.height); set { rectField.width = value.x; rectField.height = value.y; } }
    }
}
