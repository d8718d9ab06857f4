/*
 * Checks Node route finding on a five-node graph built by Graph, with each pair linked both ways
 * through Link. The tests turn paths into strings of node names with Names and expect the route
 * with the fewest nodes, a one-node route from a node to itself, and null for an unreachable node.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Job 27: route finding over the nodes of a location's route.
public class NodeTests
{
	// a - b - c - d, with a shortcut a - e - d
	static Node[] Graph()
	{
		Node a = new Node(new Vector3(0, 0, 0), "a"), b = new Node(new Vector3(1, 0, 0), "b"),
			c = new Node(new Vector3(2, 0, 0), "c"), d = new Node(new Vector3(3, 0, 0), "d"),
			e = new Node(new Vector3(1.5f, 2, 0), "e");
		Link(a, b); Link(b, c); Link(c, d); Link(a, e); Link(e, d);
		return new Node[] { a, b, c, d, e };
	}

	static void Link(Node x, Node y)
	{
		x.addNode(y);
		y.addNode(x);
	}

	static string Names(List<Node> path)
	{
		string s = "";
		foreach (Node n in path) s += n.name;
		return s;
	}

	[Fact]
	public void GetPathTakesTheRouteWithFewestNodes()
	{
		Node[] g = Graph();
		// From a to d, the route has three nodes through e rather than four through b and c.
		Assert.Equal("aed", Names(Node.GetPath(g[0], g[3])));
		Assert.Equal("bc", Names(Node.GetPath(g[1], g[2])));
		Assert.Equal("a", Names(Node.GetPath(g[0], g[0])));
	}

	[Fact]
	public void GetPathToAnUnlinkedNodeIsNull()
	{
		Node[] g = Graph();
		Node lone = new Node(new Vector3(9, 9, 0), "z");
		lone.addNode(new Node(Vector3.zero, "y"));
		Assert.Null(Node.GetPath(g[0], lone));
	}

	[Fact]
	public void GetNearestNodeSearchesTheWholeGraph()
	{
		Node[] g = Graph();
		Assert.Same(g[4], g[0].GetNearestNode(new Vector3(1.4f, 1.8f, 0)));
		// d is not linked to b but is still expected, so the search covers every linked node and
		// not just b's neighbours.
		Assert.Same(g[3], g[1].GetNearestNode(new Vector3(5, 0, 0)));
		Assert.Same(g[2], g[0].findNode(new Vector3(2, 0, 0)));
	}
}
