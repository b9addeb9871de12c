/*
 * Node of an A*-style grid search: each node links to its parent, and its cost is the steps taken
 * so far plus the Manhattan distance to the destination on X and Z, both counted in tens.
 * GetFullPathFromNode walks the parent links to list the path from its start.
 */
using UnityEngine;
using System.Collections.Generic;


public class PathNode
{
	public PathNode Parent;
	public int X;
	public int Y;
	public int Z;

	public int CostToReach;

	public int G_MovementCost;
	public int H_HeuristicCost;

	public PathNode Destination;


	public PathNode(PathNode _parent, int _x, int _y, int _z, PathNode _destination)
	{
		Parent = _parent;
		X = _x;
		Y = _y;
		Z = _z;
		Destination = _destination;

		if (_parent != null)
		{
			// Each step adds 10; a root node starts at 10, so its child has 20.
			G_MovementCost = _parent.G_MovementCost + 10;
		}
		else
		{
			G_MovementCost = 10;
		}
		if(_destination != null)
		{
			H_HeuristicCost = GetHeuristicCost(_destination);
		}
		else
		{
			H_HeuristicCost = 0;
		}

		CostToReach = G_MovementCost + H_HeuristicCost;
	}

	/// <summary>
	/// Nodes are equal on coordinates alone, whatever their parents or costs.
	/// </summary>
	public override bool Equals(object obj)
	{
		// If parameter is null return false.
		if (obj == null)
		{
			return false;
		}
		PathNode p = obj as PathNode;
		if ((System.Object)p == null)
		{
			return false;
		}

		// Return true if the fields match:
		return (X == p.X) && (Y == p.Y) && (Z == p.Z);
	}

	public int GetHeuristicCost(PathNode destination)
	{
		// Y is ignored: from (0,0,0) to (3,5,4) gives (3+4)*10 = 70.
		int costInSquare = Mathf.Abs(X - destination.X) + Mathf.Abs(Z - destination.Z);
		return costInSquare * 10; // MoveCost  * Cost Of Skipping a square
	}


	public void PrintFullPath()
	{
		List<PathNode> path = GetFullPathFromNode();
		for(int i = 0; i < path.Count; i++)
		{
			Debug.Log("Step 1 : " + path[i].X + " " + path[i].Y + " " + path[i].Z);
		}
	}

	public List<PathNode> GetFullPathFromNode()
	{
		List<PathNode> list = new List<PathNode>();
		list.Insert(0, this);
		if (Parent != null)
		{
			list.InsertRange(0, Parent.GetFullPathFromNode());
		}
		return list;
	}

	public override string ToString()
	{
		return X + " " + Y + " " + Z;
	}
}
