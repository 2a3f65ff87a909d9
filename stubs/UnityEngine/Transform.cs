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

    /// <summary>Instantiate: copies an object, or a whole object hierarchy with its components, as Unity does: a
    /// component's serialized fields (public or [SerializeField] in the game's code, every field of the stand-ins' own
    /// but [NonSerialized]) are copied, plain [Serializable] values, arrays and lists by value, and references to objects
    /// inside the copied hierarchy point at their copies, persistent calls included; every other field keeps the value
    /// a new component starts with, so copies share no run-time state.</summary>
    internal static class Cloner
    {
        private const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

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
            var copies = new List<KeyValuePair<Component, Component>>();
            GameObject root = CopyHierarchy(sourceRoot, map, copies);
            root.name = sourceRoot.name + "(Clone)";
            foreach (KeyValuePair<Component, Component> pair in copies) CopyFields(pair.Key, pair.Value, map);
            root.transform.parentTransform = null;
            root.keptOnLoad = false;
            if (parent != null) { root.transform.parentTransform = parent; parent.children.Add(root.transform); }
            foreach (GameObject g in map.Values.OfType<GameObject>()) g.sceneName = parent != null ? parent.root.gameObject.sceneName : SceneManagement.SceneManager.activeSceneName;
            if (root.activeInHierarchy) Life.HierarchyActiveChanged(root, true);
            return map[original];
        }

        private static GameObject CopyHierarchy(GameObject source, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> copies)
        {
            var go = (GameObject)source.Copy();
            go.isPrefab = false;
            map[source] = go;
            go.components = new List<Component>();
            foreach (Component c in source.components)
            {
                Component copy = c is Transform ? (Component)c.Copy() : (Component)Activator.CreateInstance(c.GetType(), true);
                copy.owner = go;
                go.components.Add(copy);
                map[c] = copy;
                if (!(c is Transform)) copies.Add(new KeyValuePair<Component, Component>(c, copy));
            }
            go.transform.children = new List<Transform>();
            GameObject.live.Add(go);
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CopyHierarchy(child.gameObject, map, copies);
                childCopy.transform.parentTransform = go.transform;
                go.transform.children.Add(childCopy.transform);
            }
            return go;
        }

        /// <summary>The stand-ins' own code (this assembly, and the Fungus stand-in compiled with the game).</summary>
        private static bool StandIn(Type t)
        {
            return t.Assembly == typeof(Object).Assembly || (t.Namespace != null && t.Namespace.StartsWith("Fungus"));
        }

        private static bool IsSerialized(FieldInfo f)
        {
            if (f.IsNotSerialized) return false;
            if (StandIn(f.DeclaringType)) return true;
            return !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && SerializableType(f.FieldType);
        }

        private static bool SerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return SerializableType(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return SerializableType(t.GetGenericArguments()[0]);
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsAbstract || t.IsInterface || (t.Namespace != null && t.Namespace.StartsWith("System"))) return false;
            return StandIn(t) || t.IsDefined(typeof(SerializableAttribute), false);
        }

        private static void CopyFields(object source, object copy, Dictionary<Object, Object> map, int depth = 0)
        {
            for (Type t = source.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Fields))
                    if (IsSerialized(f)) f.SetValue(copy, CopyValue(f.GetValue(source), map, depth));
            }
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
        {
            if (value == null || value is string || Plain(value.GetType())) return value;
            if (value is Object o) return map.TryGetValue(o, out Object m) ? m : o;
            if (value is Events.UnityEventBase ev) return ev.Clone(x => x != null && map.TryGetValue(x, out Object m) ? m : x);
            if (value is Delegate) return null;
            if (depth > 10) return value;
            Type type = value.GetType();
            if (value is Array array)
            {
                var newArray = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) newArray.SetValue(CopyValue(array.GetValue(i), map, depth + 1), i);
                return newArray;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var newList = (IList)Activator.CreateInstance(type);
                foreach (object e in (IList)value) newList.Add(CopyValue(e, map, depth + 1));
                return newList;
            }
            if (type.IsValueType)
            {
                object boxed = value;
                foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    f.SetValue(boxed, CopyValue(f.GetValue(boxed), map, depth + 1));
                return boxed;
            }
            if (!SerializableType(type)) return value;
            object copy = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(type, true)
                : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
            CopyFields(value, copy, map, depth + 1);
            return copy;
        }

        private static readonly Dictionary<Type, bool> plain = new Dictionary<Type, bool>();

        /// <summary>A primitive, an enum, or a struct made of them only (Vector3, Color ...): copied as it is.</summary>
        private static bool Plain(Type t)
        {
            if (t.IsPrimitive || t.IsEnum) return true;
            if (!t.IsValueType) return false;
            if (!plain.TryGetValue(t, out bool result))
            {
                plain[t] = false;
                plain[t] = result = t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).All(f => Plain(f.FieldType));
            }
            return result;
        }

        internal sealed class ReferenceComparer : IEqualityComparer<Object>
        {
            internal static readonly ReferenceComparer Instance = new ReferenceComparer();
            public bool Equals(Object x, Object y) { return ReferenceEquals(x, y); }
            public int GetHashCode(Object o) { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(o); }
        }
    }
}
