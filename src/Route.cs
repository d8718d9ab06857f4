/*
 * Builds a navigation graph from child marker objects and answers nearest-node and path queries on
 * it. Markers are sorted by index, and each linesNames entry joins two of them by index into an
 * edge. Nodes are keyed by the markers' local positions. Markers at the same spot merge into one
 * node once buildNodes rewires all links to a single instance per position. The graph is built on
 * the first GetNode or GetPath call, draws each edge as a debug line and an optional stretched
 * line object, and keeps the last-indexed marker's node in lastNode.
 */
using UnityEngine;
using System.Collections.Generic;

public class Route : MonoBehaviour
{
	/// <summary>
	/// Each entry names two marker indexes joined by '-', ',' or a space, e.g. "3-7".
	/// </summary>
	public string[] linesNames;
	public GameObject lineProto;
	/// <summary>
	/// Entry node of the graph, as returned by buildNodes.
	/// </summary>
	protected Node nodes;
	protected Node lastNode;
	private GameObject[] objNodes;
	private List<GameObject> lines;
	/// <summary>
	/// Stays false until Init runs; both queries call Init on first use.
	/// </summary>
	private bool ready = false;

	private void Init()
	{
		objNodes = ObjBase.GetChilds(this.gameObject);
		objNodes = PUBLIC.SortByIndex(objNodes);
		nodes = CreateMesh(linesNames, objNodes);
		ready = true;
	}

	public Node GetNode(Vector3 point)
	{
		if (!ready) Init();
		return nodes.GetNearestNode(point);
	}

	public List<Node> GetPath(Vector3 source, Vector3 dest)
	{
		if (!ready) Init();

		Node nSource = nodes.GetNearestNode(source);
		Node nDest   = nodes.GetNearestNode(dest);
		return Node.GetPath(nSource, nDest);
	}

	private Vector3[] collectAxis(Node node)
	{
		// Returns world-space vectors from the node to each of its neighbours.
		Vector3[] axis = new Vector3[node.nodes.Length];
		Matrix4x4 tm = this.transform.localToWorldMatrix;
		Vector3 nodePoint = tm.MultiplyPoint(node.point);
		for (int i = 0; i < node.nodes.Length; i++)
		{
			Vector3 nPoint = tm.MultiplyPoint(node.nodes[i].point);
			axis[i] = (nPoint - nodePoint);
		}

		return axis;
	}

	private Node getNearestNode(Vector3 pos)
	{
		Node node = null;
		float distMin = float.MaxValue;
		Node[] nodes = this.nodes.getNodeList();
		foreach (Node nd in nodes)
		{
			// Node points are local to this route, so pos must be in the same local space.
			float dist = (pos - nd.point).magnitude;
			if (dist < distMin)
			{
				distMin = dist;
				node = nd;
			}
		}

		return node;
	}

	private string[] getIndexStrs(string str)
	{
		// The separator is tried in the order '-', ',', ' '; e.g. "2,5" gives ["2", "5"], and a
		// string with none of them gives null.
		if (str.Contains("-"))
			return str.Split(new char[] { '-' });
		else
		if (str.Contains(","))
			return str.Split(new char[] { ',' });
		else
		if (str.Contains(" "))
			return str.Split(new char[] { ' ' });
		return null;
	}

	private int[] getIndexes(string str)
	{
		string[] strs = getIndexStrs(str);

		if (null == strs) return null;

		int[] indexes = new int[strs.Length];
		for (int i = 0; i < strs.Length; i++)
		{
			// int.Parse throws on anything that is not an integer, such as "2a".
			indexes[i] = int.Parse(strs[i]);
		}

		return indexes;
	}

	private GameObject getObjNode(int index)
	{
		foreach (GameObject node in objNodes)
		{
			// Returns the first marker whose name index equals the requested one.
			if (node != null && PUBLIC.getIndex(node.name) == index)
				return node;
		}
		return null;
	}

	private void outLine(Vector3 pointFrom, Vector3 pointTo)
	{
		Matrix4x4 tm = this.transform.localToWorldMatrix;
		Vector3 pointWTo = tm.MultiplyPoint(pointTo);
		Vector3 pointWFrom = tm.MultiplyPoint(pointFrom);
		// The debug line and the line object below both use world points.
		Debug.DrawLine(pointWFrom, pointWTo, Color.red, 30.0f);

		if (null != lineProto)
		{
			GameObject line = Instantiate<GameObject>(lineProto);
			line.transform.position = pointWFrom;
			line.transform.LookAt(pointWTo);
			// The prototype's z scale becomes the edge length; points 3 units apart give (1, 1,
			// 3).
			line.transform.localScale = new Vector3(1, 1, (pointWTo - pointWFrom).magnitude);
			if (null == lines) lines = new List<GameObject>();
			lines.Add(line);
			// Setting parent keeps the world placement worked out above.
			line.transform.parent = this.transform;
		}
	}

	/// <summary>
	/// Создает петлю и возвращает первую вершину, то есть p1
	/// </summary>
	private Node createLoopNode(Vector3 p1, string name1, Vector3 p2, string name2)
	{
		Node n2 = new Node(p2);

		// n1 and n2 reference each other, forming a two-node loop.
		Node n1 = new Node(p1, new Node[1] { n2 });
		n2.nodes = new Node[1] { n1 };
		n1.name = name1;
		n2.name = name2;
		return n1;
	}

	

	private Node CreateMesh(string[] lineNames, GameObject[] objNodes)
	{
		List<Node> ns = null;
		// Markers are sorted by index, so this is the name of the highest-indexed marker.
		string lastNodeName = objNodes[objNodes.Length - 1].name;
		for (int i = 0; i < lineNames.Length; i++)
		{
			// Each entry must hold two indexes whose markers exist; both markers are moved under
			// the route so their local positions share one space.
			int[] indexes = getIndexes(linesNames[i]);
			GameObject obj1 = getObjNode(indexes[0]);
			GameObject obj2 = getObjNode(indexes[1]);
			obj1.transform.parent = this.transform;
			obj2.transform.parent = this.transform;
			Vector3 pos1 = obj1.transform.localPosition;
			Vector3 pos2 = obj2.transform.localPosition;
			Node n1 = null;
			Node n2 = null;
			// In this branch n2 holds pos1 and n1 holds pos2; Unity's Vector3 == is approximate,
			// so nearly coincident markers resolve to the same node.
			if (null != ns)
			{
				foreach (Node nn in ns) // проверка, существует ли вершина
				{
					if (nn.point == pos1) n2 = nn;
					if (nn.point == pos2) n1 = nn;
				}

				// A new pos2 node is not added to ns; it stays reachable through its link and is
				// collected by buildNodes.
				if (null == n1) n1 = new Node(pos2, obj2.name); //если это новая вершина, то добавить её
				if (null == n2)
				{
					n2 = new Node(pos1, obj1.name); //если это новая вершина, то добавить её
					ns.Add(n2);
				}

				n2.addNode(n1);
				n1.addNode(n2);
			}
			else //если узлов нет
			{
				ns = new List<Node>();
				n2 = new Node(pos1, obj1.name);
				n1 = new Node(pos2, obj2.name);

				n2.addNode(n1);
				n1.addNode(n2);
				// Only the first endpoint's node is listed; its neighbour is reached through the
				// links.
				ns.Add(n2);
			}
		}

		//исправление ошибки в петлях не должно быть общих вершин для петель
		// необходимо связать узлы
		Node mesh = buildNodes(ns);

		// The node whose name matches the last marker becomes lastNode.
		foreach (Node node in mesh.getNodeList())
		{
			if (node.name == lastNodeName)
			{
				lastNode = node;
			}
		}

		Vector3[] pnts = mesh.collectLines();
		// collectLines yields endpoint pairs; e.g. six points draw three lines (0-1, 2-3, 4-5).
		for (int i = 0; i < pnts.Length / 2f; i++)
		{
			outLine(pnts[i * 2], pnts[i * 2 + 1]);
		}
		return mesh;
	}

	private List<Node> addNode(List<Node> list, Node node)
	{
		//проверка не существует ли ув такого
		Node founded = null;
		if (list.Count > 0)
		{
			// Looks up by position; a match takes the incoming node's neighbours instead of a
			// duplicate being added.
			for (int j = 0; j < list.Count && founded == null; j++)
			{
				Node ns = list[j];
				if (ns.point == node.point)
				{
					founded = ns;
				}
			}
		}

		if (null != founded)
		{
			founded.addNodes(node.nodes);
		}
		else
		{
			list.Add(node);
		}

		return list;
	}

	private Node buildNodes(List<Node> nodeList)
	{
		List<Node> nodeListNew = new List<Node>();

		for (int i = 0; i < nodeList.Count; i++)
		{
			if (nodeList[i] != null)
			{
				Node node = nodeList[i];
				addNode(nodeListNew, node);

				// First pass collects each listed node and its direct neighbours, one per
				// position.
				for (int j = 0; j < node.nodes.Length; j++)
				{
					addNode(nodeListNew, node.nodes[j]);
				}
			}
		}


		// Second pass points every neighbour reference to the collected node with the same point,
		// so the graph holds one instance per position.
		for (int i = 0; i < nodeListNew.Count; i++)
		{
			Node n1 = nodeListNew[i];
			for (int j = 0; j < n1.nodes.Length; j++)
			{
				for (int n = 0; n < nodeListNew.Count; n++)
				{
					Node n2 = nodeListNew[n];
					if (n1.nodes[j].point == n2.point)
					{
						n1.nodes[j] = n2;
					}
				}
			}
		}

		// The first collected node, which comes from the first listed node, is the entry point.
		return nodeListNew[0];
	}
}
