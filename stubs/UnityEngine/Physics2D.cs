// Stand-in for the Unity engine's 2D physics (UnityEngine): nothing is simulated; a polygon collider keeps its paths
// and tells whether a point lies inside them, and a ray hits the first enabled collider that holds its origin (the
// direction is not followed: the game casts from the mouse's point with none).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }

        public virtual bool OverlapPoint(Vector2 point) { return false; }
    }

    public class PolygonCollider2D : Collider2D
    {
        private readonly List<Vector2[]> paths = new List<Vector2[]> { new Vector2[0] };

        public int pathCount
        {
            get { return paths.Count; }
            set { while (paths.Count > value) paths.RemoveAt(paths.Count - 1); while (paths.Count < value) paths.Add(new Vector2[0]); }
        }

        public void SetPath(int index, Vector2[] points) { paths[index] = (Vector2[])points.Clone(); }

        /// <summary>Even-odd rule over all paths, in the collider's local space (world point minus its position).</summary>
        public override bool OverlapPoint(Vector2 point)
        {
            Vector2 p = point - (Vector2)transform.position;
            bool inside = false;
            foreach (Vector2[] path in paths)
                for (int i = 0, j = path.Length - 1; i < path.Length; j = i++)
                    if ((path[i].y > p.y) != (path[j].y > p.y)
                        && p.x < (path[j].x - path[i].x) * (p.y - path[i].y) / (path[j].y - path[i].y) + path[i].x)
                        inside = !inside;
            return inside;
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; }

        internal RaycastHit2D(Collider2D collider) { this.collider = collider; }
    }

    public static class Physics2D
    {
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            foreach (Collider2D collider in Object.FindObjectsOfType<Collider2D>())
                if (collider.isActiveAndEnabled && collider.OverlapPoint(origin)) return new RaycastHit2D(collider);
            return default(RaycastHit2D);
        }
    }
}
