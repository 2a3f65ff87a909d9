/*
 * An undirected route between two map nodes with a travel cost. IsPath checks that two distinct
 * nodes are its ends and, as a side effect, sets reversePath when they arrive in P2-then-P1 order;
 * the flag stays set until something clears it. The == operator ignores endpoint order, while
 * Equals and GetHashCode stay reference-based.
 */
using UnityEngine;

[System.Serializable]
public class MapPath
{
	public string name;
	[SerializeField]private int _Cost;
	public int Cost
	{
		get {return _Cost;}
		set{_Cost = value;}
	}
	public MapNodeController P1;
	public MapNodeController P2;
    public bool reversePath = false;

	public MapPath(MapNodeController _P1, MapNodeController _P2, int cost)
	{
		P1 = _P1;
		P2 = _P2;
		_Cost = cost;
		name = _P1.name + "-" + _P2.name;
	}

	public bool ContainsNode(MapNodeController node)
	{
		bool Found = false;
		if(P1 == node || P2 == node)
			Found = true;
		else Found = false;
		return Found;
	}

	public bool IsPath(MapNodeController n1, MapNodeController n2)
	{
        IsReverse(n1,n2);
		// A node paired with itself never counts as a path, even when it is one end.
		if(n1 == n2)
			return false;
		return ContainsNode(n1) && ContainsNode(n2);
	}

    public void IsReverse(MapNodeController n1, MapNodeController n2)
    {
        if(n1 == P2 && n2 == P1)
        {
            reversePath = true;
        }
    }

	public override bool Equals(object obj) //This will compare an object
    {
        return base.Equals(obj);
    }
    
    public override int GetHashCode()
    {
        return base.GetHashCode();
    }

    public static bool operator == (MapPath a, MapPath b) //This will allow us to compare mapPaths right in a foreach
    {
    	if ((object)a == null || (object)b == null) return (object)a == (object)b;
    	return (a.P1 == b.P1 && a.P2 == b.P2) || (a.P1 == b.P2 && a.P2 == b.P1);
    }

    public static bool operator != (MapPath a, MapPath b) 
    {
    	return !(a == b);
    }
}
