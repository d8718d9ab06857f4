/*
 * Builds a graph of points in which each node keeps an array of one-way links, and walks it depth
 * first to find nodes by position, list them, collect line segments, pick a neighbor by direction
 * and find a shortest path. The recursive walks keep their visited set in a throwaway Node whose
 * nodes array grows as nodes are entered, so cycles are not re-entered. The static walkSteps
 * counter is shared by findNode, findNodes and GetNodeList: public entries reset it and every
 * recursive call adds one, ending the walk with an error log past 1000 calls. GetPath has its own
 * static pathSteps cap of 2000.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Node
{
	public Vector3 point;
	/// <summary>
	/// Outgoing links; may be null, and a link is two-way only if both nodes list each other.
	/// </summary>
	public Node[] nodes;
	public string name;
	/// <summary>
	/// Counts node expansions in one GetPath search; reset by the public GetPath and checked
	/// against 2000.
	/// </summary>
	static int pathSteps=0;
	public Node(Vector3 point, string name)
	{
		this.point = point;
		this.name = name;
	}

	/// <summary>
	/// Static, so walks started from any node share one count.
	/// </summary>
	static float walkSteps = 0;
	public Node(Vector3 point)
	{
		this.point = point;
	}

	public Node(Vector3 point, Node[] nodes)
	{
		this.point = point;
		this.nodes = nodes;
	}

	/// <summary>
	/// Compares by reference, not by position; false for null or when there is no link array.
	/// </summary>
	public bool hasNode(Node node)
	{
		if (node == null) return false;
		if (nodes != null)
		{
			foreach (Node n in nodes)
			{
				if (n == node) return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Matches a neighbor by Vector3 == on its point, skipping null entries.
	/// </summary>
	public bool hasNode(Vector3 point)
	{
		if (nodes != null)
		{
			foreach (Node n in nodes)
			{
				if (n != null && n.point == point) return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Appends only nodes not already linked, growing the array by copy; when there are no links
	/// yet the given array itself is taken over. Duplicates inside nodeList are all added, since
	/// each is checked only against the links held before the call.
	/// </summary>
	public void addNodes(Node[] nodeList)
	{
		if (nodeList != null)
		{
			if (nodes == null)
			{
				nodes = nodeList;
			}
			else
			{
				ArrayList lst = new ArrayList();
				for (int i = 0; i < nodeList.Length; i++)
				{
					if (!hasNode(nodeList[i])) lst.Add(nodeList[i]);
				}
				if (lst.Count > 0) {
					Node[] newNodes = this.nodes;
					this.nodes = new Node[newNodes.Length + lst.Count];
					newNodes.CopyTo(this.nodes, 0);
					for (int i = 0; i < lst.Count; i++)
					{
						this.nodes[newNodes.Length+i] = (Node)lst[i];
					}
				}
			}
		}
	}

	public void addNode(Node node)
	{
		if (node != null) addNodes(new Node[] { node });
	}

	public Node findNode(Vector3 point)
	{
		walkSteps = 0;
		return findNode(this, point);
	}

	/// <summary>
	/// Depth-first search for the first node whose point equals point; returns null for an already
	/// visited node, for no match, or after 1000 calls. The first call creates the visited set
	/// already holding enterNode, deeper calls check it and then add the entered node.
	/// </summary>
	static Node findNode(Node enterNode, Vector3 point, Node passedNodes)
	{
		walkSteps++;
		if (walkSteps > 1000)
		{
			Debug.LogError("Node: overcycling!");
			return null;
		}
		if (passedNodes != null)
		{
			foreach (Node n in passedNodes.nodes)
			{
				if (n == enterNode) return null;
			}
			passedNodes.addNode(enterNode);
		}
		else
		{
			passedNodes = new Node(Vector3.zero, new Node[] { enterNode });
		}
		if (enterNode.point == point) return enterNode;
		if (enterNode.nodes != null) {
			foreach (Node nd in enterNode.nodes)
			{
				Node n = findNode(nd, point, passedNodes);
				if (n != null) return n;
			}
		}
		return null;
	}

	public static Node findNode(Node enterNode, Vector3 point)
	{
		walkSteps = 0;
		return findNode(enterNode, point, null);
	}

	public Vector3[] collectLines()
	{
		return collectLines(this, null);
	}

	/// <summary>
	/// Returns a flat array of segment endpoints, two entries per link, followed by each child's
	/// own segments. Example: A linked to B and C, with B linked to D, gives [A,B, A,C, B,D]. Nodes
	/// without links yield null and add nothing. A link back to a visited node is still written
	/// from the child's side, so a two-way link appears once from each end.
	/// </summary>
	static Vector3[] collectLines(Node node, Node passedNodes)
	{
		if (node == null || node.nodes == null) return null;
		if (passedNodes != null && passedNodes.hasNode(node)) return null;
		if (passedNodes != null)
		{
			passedNodes.addNode(node);
		}
		else
		{
			passedNodes = new Node(Vector3.zero, new Node[] { node });
		}
		Vector3[] list = new Vector3[node.nodes.Length * 2];
		for (int i = 0; i < node.nodes.Length; i++)
		{
			list[i * 2] = node.point;
			list[i * 2 + 1] = node.nodes[i].point;
		}
		ArrayList childLines = new ArrayList();
		for (int i = 0; i < node.nodes.Length; i++)
		{
			childLines.Add(collectLines(node.nodes[i], passedNodes));
		}
		if (childLines.Count > 0) {
			for(int i=0; i<childLines.Count; i++) {
				Vector3[] line = (Vector3[]) childLines[i];
				if(line != null) {
					Vector3[] newList = list;
					list = new Vector3[list.Length + line.Length];
					newList.CopyTo(list, 0);
					line.CopyTo(list,newList.Length);
				}
			}
		}

		return list;
	}
	public Node[] findNodes(Vector3 point)
	{
		return findNodes(point, 0);
	}
	/// <summary>
	/// precision is a maximum distance; 0 means Vector3 equality.
	/// </summary>
	public Node[] findNodes(Vector3 point, float precision)
	{
		walkSteps = 0;
		return findNodes(this, point, null, precision);
	}

	/// <summary>
	/// With maxDist 0 equal points match; otherwise the distance must be at most maxDist, so points
	/// 0.3 apart match at precision 0.5.
	/// </summary>
	static bool isNearPoints(Vector3 p1, Vector3 p2, float maxDist) {
		if (maxDist == 0 && p1 == p2) return true;
		if ((p2 - p1).magnitude <= maxDist) return true;
		return false;
	}
	
	/// <summary>
	/// Collects every matching node in depth-first order, concatenating each child's results. A
	/// matching node returns itself without searching its children, so nodes reachable only through
	/// a match are not reported. Returns null for no match, a visited node, or past 1000 calls.
	/// </summary>
	static Node[] findNodes(Node enterNode, Vector3 point, Node passedNodes, float precision)
	{
		walkSteps++;
		if (walkSteps > 1000)
		{
			Debug.LogError("Node: overcycling!");
			return null;
		}
		if (passedNodes != null)
		{
			foreach (Node n in passedNodes.nodes)
			{
				if (n == enterNode) return null;
			}
			passedNodes.addNode(enterNode);
		}
		else
		{
			passedNodes = new Node(Vector3.zero, new Node[] { enterNode });
		}
		if (isNearPoints(enterNode.point, point, precision)) return new Node[]{enterNode};
		Node[] resultNodes = null;
		if (enterNode.nodes != null)
		{
			foreach (Node nd in enterNode.nodes)
			{
				Node[] nds = findNodes(nd, point, passedNodes, precision);
				if (nds != null)
				{
					if (resultNodes != null) {
						Node[] newNodes = resultNodes;
						resultNodes = new Node[newNodes.Length + nds.Length];
						newNodes.CopyTo(resultNodes, 0);
						nds.CopyTo(resultNodes,newNodes.Length);
					}
					else resultNodes = nds;
				}
			}
		}
		return resultNodes;
	}

	
	static Node[] findNodes(Node enterNode, Vector3 point, Node passedNodes)
	{
		return findNodes(enterNode, point, passedNodes, 0);
	}
	public static Node[] findNodes(Node enterNode, Vector3 point)
	{
		walkSteps = 0;
		return findNodes(enterNode, point, null);
	}


	public Node[] getNodeList()
	{
		return GetNodeList(this);
	}
	
	public static Node[] GetNodeList(Node enterNode)
	{
		walkSteps = 0;
		return GetNodeList(enterNode, null);
	}
	
	/// <summary>
	/// Lists nodes reachable from enterNode in depth-first pre-order, each once: the node itself,
	/// then each child's list appended. Visited or over-limit calls return null and their part is
	/// left out.
	/// </summary>
	static Node[] GetNodeList(Node enterNode, Node passedNodes)
	{
		walkSteps++;
		if (walkSteps > 1000)
		{
			Debug.LogError("Node: overcycling!");
			return null;
		}
		if (passedNodes != null)
		{
			foreach (Node n in passedNodes.nodes)
			{
				if (n == enterNode) return null;
			}
			passedNodes.addNode(enterNode);
		}
		else
		{
			passedNodes = new Node(Vector3.zero, new Node[] { enterNode });
		}
		Node[] resultNodes = new Node[] {enterNode};
		if (enterNode.nodes != null)
		{
			foreach (Node nd in enterNode.nodes)
			{
				Node[] nds = GetNodeList(nd, passedNodes);
				if (nds != null)
				{
					if (resultNodes != null) {
						Node[] newNodes = resultNodes;
						resultNodes = new Node[newNodes.Length + nds.Length];
						newNodes.CopyTo(resultNodes, 0);
						nds.CopyTo(resultNodes,newNodes.Length);
					}
					else resultNodes = nds;
				}
			}
		}
		return resultNodes;
	}
	
	
	public Node GetNearestNode(Vector3 pos)
	{
		return GetNearestNode(this, pos);
	}

	/// <summary>
	/// Linear scan of every reachable node for the smallest distance to pos; ties keep the node met
	/// first in the walk.
	/// </summary>
	public static Node GetNearestNode(Node nodes, Vector3 pos)
	{
		Node resultNode = null;
		float dist = float.MaxValue;
		Node[] nList = nodes.getNodeList();
		foreach(Node n in nList) {
			float d = (pos - n.point).magnitude;
			if(d < dist) {
				dist = d;
				resultNode = n;
			}
		}
		return resultNode;
	}

	public Vector3[] CollectAxis(Matrix4x4 matrix)
	{
		return CollectAxis(this, matrix);
	}

	/// <summary>
	/// For each link in order, the vector from this node's point to the neighbor's point after both
	/// are transformed by matrix, so index i matches nodes[i]; null when there are no links.
	/// </summary>
	public static Vector3[] CollectAxis(Node node, Matrix4x4 matrix)
	{
		Vector3[] lst=null;
		if (node != null && node.nodes != null && node.nodes.Length>0) {
			lst = new Vector3[node.nodes.Length];
			Vector3 p1 = node.point;
			p1 = matrix.MultiplyPoint(p1);
			for (int i=0; i<node.nodes.Length; i++) {
				Vector3 p2 = node.nodes[i].point;
				p2 = matrix.MultiplyPoint(p2);
				
				lst[i] = p2 - p1;
			}
		}
		return lst;
	}

	/// <summary>
	/// Picks the neighbor whose link best follows dir: d is the length of dir projected on the
	/// link, set to 0 when that projection points against the link, and the largest positive d
	/// wins. Example: links along +x and +y with dir (0.8,-0.2,0) give 0.8 and 0, returning
	/// nodes[0]. Null means no link has a positive component along dir.
	/// </summary>
	public Node GetNodeTo(Vector3 dir, Matrix4x4 matrix)
	{
		Node node = null;
		Vector3[] lst = this.CollectAxis(matrix);
		float dist = 0;
		if(lst != null) {
			for(int i = 0; i < lst.Length; i++) {

				Vector3 pLine = lst[i];
				Vector3 pOut = Vector3.Project(dir, pLine.normalized);

				float d = pOut.magnitude;

				// Opposite unit vectors sum to length 0 while their difference has length 2, which
				// is how a backward projection is told apart.
				if((pOut.normalized + pLine.normalized).magnitude < (pOut.normalized - pLine.normalized).magnitude) d = 0;
				
				if(d > dist) {
					dist = d;
					node = nodes[i];
				}
			}
		}
		return node;
	}

	static bool HasNode(Node node, List<Node> nodes)
	{
		if (nodes != null && nodes.Count>0)
		{
			foreach (Node n in nodes)
			{
				if (node == n) return true;
			}
		}
		return false;
	}
	static List<Node> AddNode(Node node, List<Node> nodes)
	{
		if (!HasNode(node,nodes)) nodes.Add(node);
		return nodes;
	}
	/// <summary>
	/// Tries every path from nodeFrom that avoids nodes on doneList and keeps the child path with
	/// the fewest nodes, the first found on ties, prefixed with nodeFrom. Each call copies doneList
	/// so sibling branches do not block each other, making the search exhaustive over simple paths.
	/// Example: A linked to B and C, C linked to B, target B: via B gives [B], via C gives [C,B],
	/// so the result is [A,B].
	/// </summary>
	static List<Node> GetPath(Node nodeFrom, Node nodeTo, List<Node> doneList)
	{
		List<Node> doneList2 = new List<Node>();
		doneList2.AddRange(doneList);
		AddNode (nodeFrom, doneList2);

		List<Node> nodeList = new List<Node>();
		nodeList.Add (nodeFrom);

		if (nodeFrom != nodeTo)
		{
			// Once 2000 expansions have happened across the whole search, every further branch
			// yields null.
			if (pathSteps > 2000){

				Debug.Log ("OVERFLOW!");
				return null;
			}

			if(nodeFrom.nodes != null)
			{
				pathSteps ++;
				List<Node> shortest = null;
				foreach (Node n in nodeFrom.nodes)
				{
					if (!HasNode(n,doneList2))
					{
						List<Node> path = GetPath(n, nodeTo,doneList2);
						if (path != null)
						{
							if (shortest == null || shortest.Count > path.Count)
							{
								shortest = path;
							}
						}
					}
				}
				// No child branch reached the target, so this node heads no path.
				if (shortest == null) return null;
				nodeList.AddRange(shortest);
			}
		}
		return nodeList;
	}
	/// <summary>
	/// nodeFrom goes on the visited list first so no branch loops back to it.
	/// </summary>
	public static List<Node> GetPath(Node nodeFrom, Node nodeTo)
	{

		List<Node> doneList = new List<Node> ();
		doneList.Add (nodeFrom);
		pathSteps = 0;

		return GetPath(nodeFrom, nodeTo, doneList);
	}

	/// <summary>
	/// Shows neighbor names, NULL for null links and none when there is no link array.
	/// </summary>
	public string ToString()
	{
		string strNodes = "none";
		if (nodes != null)
		{
			strNodes = "{";
			for (int i = 0; i < nodes.Length; i++)
			{
				if(nodes[i] != null) strNodes += nodes[i].name + " ";
				else strNodes += "NULL ";
			}
			strNodes += "}";
		}
		return "[name=" + name +", point=" + point.ToString() + ", nodes=" + strNodes + "]";
	}
}
