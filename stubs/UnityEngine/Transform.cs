// Stand-in for the Unity engine (UnityEngine): Transform and RectTransform keep the hierarchy and their
// positions as plain values (a child's position is its parent's plus its own local one); Instantiate's copier.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Quaternion localRotation { get; set; } = Quaternion.identity;

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        public Quaternion rotation { get { return localRotation; } set { localRotation = value; } }
        public Vector3 eulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
        public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
        public Vector3 lossyScale { get { return localScale; } }
        public Vector3 forward { get { return Vector3.forward; } }
        public Vector3 right { get { return Vector3.right; } }
        public Vector3 up { get { return Vector3.up; } }

        public Transform parent { get { return parentTransform; } set { SetParent(value, true); } }
        public Transform root { get { Transform t = this; while (t.parentTransform != null) t = t.parentTransform; return t; } }
        public int childCount { get { return children.Count; } }

        public void SetParent(Transform p) { SetParent(p, true); }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == parentTransform) return;
            Vector3 world = position;
            bool before = gameObject.activeInHierarchy;
            if (parentTransform != null) parentTransform.children.Remove(this);
            parentTransform = p;
            if (p != null)
            {
                p.children.Add(this);
                gameObject.sceneName = p.root.gameObject.sceneName;
            }
            if (worldPositionStays) position = world;
            if (before != gameObject.activeInHierarchy) Life.HierarchyActiveChanged(gameObject, !before);
        }

        public Transform GetChild(int index) { return children[index]; }

        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }

        public Transform FindChild(string n) { return Find(n); }

        public int GetSiblingIndex() { return parentTransform == null ? 0 : parentTransform.children.IndexOf(this); }

        public void SetSiblingIndex(int index)
        {
            if (parentTransform == null) return;
            List<Transform> list = parentTransform.children;
            list.Remove(this);
            list.Insert(Math.Max(0, Math.Min(index, list.Count)), this);
        }

        public void SetAsFirstSibling() { SetSiblingIndex(0); }
        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

        public bool IsChildOf(Transform p)
        {
            for (Transform t = this; t != null; t = t.parentTransform) if (t == p) return true;
            return false;
        }

        public void DetachChildren() { foreach (Transform c in children.ToArray()) c.SetParent(null); }

        public Vector3 TransformPoint(Vector3 p) { return position + p; }
        public Vector3 InverseTransformPoint(Vector3 p) { return p - position; }
        public Vector3 TransformDirection(Vector3 d) { return d; }
        public void Translate(Vector3 translation) { localPosition += translation; }
        public void Translate(float x, float y, float z) { localPosition += new Vector3(x, y, z); }
        public void Rotate(Vector3 eulers) { localRotation = Quaternion.Euler(localRotation.eulerAngles + eulers); }
        public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }
        public void Rotate(Vector3 axis, float angle) { Rotate(axis * angle); }
        public void Rotate(Vector3 eulers, Space relativeTo) { Rotate(eulers); }
        public void LookAt(Transform target) { }
        public void LookAt(Vector3 worldPosition) { }

        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
    }

    public class RectTransform : Transform
    {
        public enum Axis { Horizontal, Vertical }
        public enum Edge { Left, Right, Top, Bottom }

        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);

        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        public Vector3 anchoredPosition3D { get { return localPosition; } set { localPosition = value; } }

        public Vector2 offsetMin
        {
            get { return anchoredPosition - Vector2.Scale(sizeDelta, pivot); }
            set { Vector2 max = offsetMax; sizeDelta = max - value; anchoredPosition = value + Vector2.Scale(sizeDelta, pivot); }
        }

        public Vector2 offsetMax
        {
            get { return anchoredPosition + Vector2.Scale(sizeDelta, Vector2.one - pivot); }
            set { Vector2 min = offsetMin; sizeDelta = value - min; anchoredPosition = min + Vector2.Scale(sizeDelta, pivot); }
        }

        public Rect rect { get { return new Rect(-sizeDelta.x * pivot.x, -sizeDelta.y * pivot.y, sizeDelta.x, sizeDelta.y); } }

        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            Rect r = rect;
            Vector3 p = position;
            fourCornersArray[0] = p + new Vector3(r.xMin, r.yMin, 0f);
            fourCornersArray[1] = p + new Vector3(r.xMin, r.yMax, 0f);
            fourCornersArray[2] = p + new Vector3(r.xMax, r.yMax, 0f);
            fourCornersArray[3] = p + new Vector3(r.xMax, r.yMin, 0f);
        }

        public void GetLocalCorners(Vector3[] fourCornersArray)
        {
            GetWorldCorners(fourCornersArray);
            for (int i = 0; i < 4; i++) fourCornersArray[i] -= position;
        }

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            sizeDelta = axis == Axis.Horizontal ? new Vector2(size, sizeDelta.y) : new Vector2(sizeDelta.x, size);
        }

        public void SetInsetAndSizeFromParentEdge(Edge edge, float inset, float size)
        {
            SetSizeWithCurrentAnchors(edge == Edge.Left || edge == Edge.Right ? Axis.Horizontal : Axis.Vertical, size);
        }

        public void ForceUpdateRectTransforms() { }
    }

    /// <summary>Instantiate: copies an object, or a whole object hierarchy with its components, and points the
    /// copies' references to objects inside the copied hierarchy at their copies, as Unity does.</summary>
    internal static class Cloner
    {
        internal static Object Clone(Object original, Transform parent)
        {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject sourceRoot = original as GameObject ?? (original as Component)?.gameObject;
            if (sourceRoot == null)
            {
                Object copy = original.Copy();
                copy.name = original.name + "(Clone)";
                return copy;
            }

            var map = new Dictionary<Object, Object>(ReferenceComparer.Instance);
            GameObject root = CopyHierarchy(sourceRoot, map);
            root.name = sourceRoot.name + "(Clone)";
            foreach (Object copy in map.Values.ToList()) if (copy is Component c) Remap(c, map);
            root.transform.parentTransform = null;
            root.keptOnLoad = false;
            if (parent != null) { root.transform.parentTransform = parent; parent.children.Add(root.transform); }
            foreach (GameObject g in map.Values.OfType<GameObject>()) g.sceneName = parent != null ? parent.root.gameObject.sceneName : SceneManagement.SceneManager.activeSceneName;
            if (root.activeInHierarchy) Life.HierarchyActiveChanged(root, true);
            return map[original];
        }

        private static GameObject CopyHierarchy(GameObject source, Dictionary<Object, Object> map)
        {
            var go = (GameObject)source.Copy();
            go.isPrefab = false;
            map[source] = go;
            go.components = new List<Component>();
            foreach (Component c in source.components)
            {
                var copy = (Component)c.Copy();
                copy.owner = go;
                if (copy is Behaviour b) { b.awoken = false; b.started = false; }
                if (copy is MonoBehaviour mb) mb.running = new List<Coroutine>();
                go.components.Add(copy);
                map[c] = copy;
            }
            go.transform.children = new List<Transform>();
            GameObject.live.Add(go);
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CopyHierarchy(child.gameObject, map);
                childCopy.transform.parentTransform = go.transform;
                go.transform.children.Add(childCopy.transform);
            }
            return go;
        }

        private static void Remap(Component copy, Dictionary<Object, Object> map)
        {
            for (Type t = copy.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.DeclaringType.Assembly == typeof(Object).Assembly && f.DeclaringType.Namespace == "UnityEngine") continue;
                    object value = f.GetValue(copy);
                    if (value == null || f.IsInitOnly) continue;
                    if (value is Object o) { if (map.TryGetValue(o, out Object m)) f.SetValue(copy, m); }
                    else if (value is Events.UnityEventBase ev) f.SetValue(copy, ev.Clone());
                    else if (typeof(Delegate).IsAssignableFrom(f.FieldType)) f.SetValue(copy, null);
                    else if (value is Array array && !f.FieldType.GetElementType().IsPrimitive)
                    {
                        var newArray = (Array)array.Clone();
                        for (int i = 0; i < newArray.Length; i++)
                            if (newArray.GetValue(i) is Object e && map.TryGetValue(e, out Object m)) newArray.SetValue(m, i);
                        f.SetValue(copy, newArray);
                    }
                    else if (value is IList list && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
                    {
                        var newList = (IList)Activator.CreateInstance(value.GetType());
                        foreach (object e in list) newList.Add(e is Object eo && map.TryGetValue(eo, out Object m) ? m : e);
                        f.SetValue(copy, newList);
                    }
                }
            }
        }

        internal sealed class ReferenceComparer : IEqualityComparer<Object>
        {
            internal static readonly ReferenceComparer Instance = new ReferenceComparer();
            public bool Equals(Object x, Object y) { return ReferenceEquals(x, y); }
            public int GetHashCode(Object o) { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(o); }
        }
    }
}
