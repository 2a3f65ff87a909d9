/*
 * Builds a grid of walkable points inside a polygon outline and spawns one wandering character per
 * Girls value on it. UpdateCollider takes world-space outline points, converts them to local
 * space, records their bounding box, gives the collider that single path and calls MakeGrid, which
 * samples that box at spacing intervals and keeps the samples inside the collider.
 * Each character's walk script reads the resulting walkableNodes, in local coordinates, to pick
 * destinations.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(PolygonCollider2D))]
[ExecuteInEditMode]
public class BoundaryScript : MonoBehaviour
{
    public GameObject chibi;
    [Range(25,50)]public float spacing;
    public List<Vector2> boundary;
    public List<Vector2> walkableNodes;
    [HideInInspector]public float minX;
    [HideInInspector]public float maxX;
    [HideInInspector]public float minY;
    [HideInInspector]public float maxY;
    /// <summary>
    /// Holds at most one spawned character per Girls value; RemoveChibis empties it so the
    /// characters can be spawned again.
    /// </summary>
    public Dictionary<Girls,GameObject> chibis;
    PolygonCollider2D polyCollider;

    void Awake()
    {
        chibis = new Dictionary<Girls, GameObject>();
        polyCollider = GetComponent<PolygonCollider2D>();
    }

    void OnDrawGizmos()
    {
        if(boundary.Count >= 3 && walkableNodes.Count >= 0)
        {
            foreach(var point in walkableNodes)
            {
                Gizmos.color = Color.green;
                Gizmos.DrawSphere(transform.TransformPoint((Vector3)point), 0.1f);
            }
        }
        
        
    }

    public GameObject InitChibi(Girls girl, bool hasEvent = false)
    {
        // A second request for the same girl returns null instead of spawning another copy.
        if(!chibis.ContainsKey(girl))
        {
            GameObject newChibi = Instantiate(chibi,transform);
            newChibi.GetComponentInChildren<WalkAIScript>().InitChibi(girl, hasEvent);
            chibis.Add(girl,newChibi);
            return newChibi;
        }
        else
        {
            return null;
        }
    }

    public void RemoveChibis()
    {
        foreach (KeyValuePair<Girls, GameObject> entry in chibis)
        {
            Destroy(entry.Value);
        }

        chibis.Clear();
    }

    public void UpdateCollider(Vector3[] path)
    {
        List<Vector2> colliderPath = new List<Vector2>();
        foreach(var location in path)
        {
            colliderPath.Add(transform.InverseTransformPoint(location));
        }

        // The box starts at zero, so it always contains the local origin even when every outline
        // point lies on one side of it.
        minX = 0;
        minY = 0;
        maxX = 0;
        maxY = 0;
        foreach(var point in colliderPath)
        {
            if(point.x < minX)
            minX = point.x;

            if(point.x > maxX)
            maxX = point.x;

            if(point.y < minY)
            minY = point.y;

            if(point.y > maxY)
            maxY = point.y;
        }

        //Set Collider
        polyCollider.pathCount = 1;
        polyCollider.SetPath(0,colliderPath.ToArray());

        MakeGrid();
    }

    private void MakeGrid()
    {
        bool done = false;
        walkableNodes = new List<Vector2>();
        Vector3 startPos = new Vector3(minX,minY);
        Vector3 endX = new Vector3(minX,maxY);
        Vector3 endY = new Vector3(maxX,minY);

        Vector2 iterator = startPos;
        // Scans the box row by row: x steps by spacing until it passes maxX (held in endY), then
        // returns to minX while y moves up one row; e.g. minX -100, maxX 100 and spacing 50 sample
        // x at -100, -50, 0, 50 and 100 in each row.
        while(!done)
        {
            if(iterator.x > endY.x)
            {
                iterator.x = startPos.x;
                iterator.y += spacing;
            }
            else if(iterator.y > endX.y)
            {
                done = true;
            }

            // Grid points are local but the collider test takes world space, so each point is
            // converted for the test and stored unconverted.
            if(WithinBounds(transform.TransformPoint(iterator)))
            {
                walkableNodes.Add(iterator);
            }
            iterator.x += spacing;
        }
    }

    public bool WithinBounds(Vector2 point)
    {
        if(polyCollider.OverlapPoint(point))
        {
            return true;
        }
        return false;
    }
}
