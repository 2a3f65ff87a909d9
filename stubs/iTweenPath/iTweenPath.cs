// Stand-in for the iTween visual path editor's component (global iTweenPath): a named list of points, known
// by name while its component is enabled.
using System.Collections.Generic;
using UnityEngine;

public class iTweenPath : MonoBehaviour
{
    private static readonly Dictionary<string, iTweenPath> paths = new Dictionary<string, iTweenPath>();

    public string pathName = "";
    public List<Vector3> nodes = new List<Vector3>();

    private void OnEnable() { paths[pathName] = this; }

    private void OnDisable() { paths.Remove(pathName); }

    /// <summary>The points of the named path, or null when no such path is enabled.</summary>
    public static Vector3[] GetPath(string requestedName)
    {
        return paths.TryGetValue(requestedName, out iTweenPath path) ? path.nodes.ToArray() : null;
    }

    public static Vector3[] GetPathReversed(string requestedName)
    {
        Vector3[] points = GetPath(requestedName);
        if (points != null)
            System.Array.Reverse(points);
        return points;
    }
}
