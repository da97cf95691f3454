// Stand-in for the Unity engine's Transform and RectTransform (not the real engine): parent chain, no scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parent_;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 localPos = Vector3.zero;
        Quaternion localRot = Quaternion.identity;

        static Quaternion Fix(Quaternion q) { return q.x == 0 && q.y == 0 && q.z == 0 && q.w == 0 ? Quaternion.identity : q; }

        public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
        public Quaternion localRotation { get { return localRot; } set { localRot = Fix(value); } }
        public Vector3 position
        {
            get { return parent_ == null ? localPos : parent_.position + parent_.rotation * localPos; }
            set { localPos = parent_ == null ? value : Quaternion.Inverse(parent_.rotation) * (value - parent_.position); }
        }
        public Quaternion rotation
        {
            get { return parent_ == null ? localRot : parent_.rotation * localRot; }
            set { localRot = parent_ == null ? Fix(value) : Quaternion.Inverse(parent_.rotation) * Fix(value); }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }

        public Transform parent { get { return parent_; } set { SetParent(value, true); } }
        public Transform root { get { return parent_ == null ? this : parent_.root; } }
        public int childCount { get { return children.Count; } }
        public IEnumerator GetEnumerator() { return new List<Transform>(children).GetEnumerator(); }

        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position; Quaternion rot = rotation;
            if (parent_ != null) parent_.children.Remove(this);
            parent_ = p;
            if (p != null) p.children.Add(this);
            if (worldPositionStays) { position = pos; rotation = rot; }
        }

        public void Translate(Vector3 v) { position = position + rotation * v; }
        public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }
        public void Rotate(Vector3 euler) { localRotation = localRot * Quaternion.Euler(euler); }
        public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }
        public void LookAt(Vector3 target) { if (target != position) rotation = Quaternion.LookRotation(target - position); }
        public void LookAt(Transform target) { LookAt(target.position); }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
        public Vector2 sizeDelta = new Vector2(100f, 100f);
    }

    public static class RectTransformUtility
    {
        // Screen points are pixels; a rectangle's centre on screen is its world x and y.
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            Vector3 centre = rect.position;
            localPoint = new Vector2(screenPoint.x - centre.x, screenPoint.y - centre.y);
            // Here the camera argument is ignored and the call always returns true; Unity's
            // version maps the point through the camera (or as a screen overlay when the camera is
            // null) and returns false when the point misses the rectangle's plane.
            return true;
        }
    }
}
