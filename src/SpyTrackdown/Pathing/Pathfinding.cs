/*
 * Breadth-first search over Node.travelOptions in which every step costs 1. For each reached node,
 * cacheTree stores its hop distance and predecessor. CalculatePaths rebuilds the cache on each
 * call and stops early once the destination is reached; otherwise it keeps the last non-empty
 * layer in farthestNodes. ShortestDistance, ClosestNode and GetRandomLongest each call
 * CalculatePaths and then read the cache.
 */
using SpyTrackdown.Models.Locations;
using System.Collections.Generic;
using UnityEngine;

namespace SpyTrackdown.Pathing
{
	public class Pathfinding : ManagedBehaviour<Pathfinding>
	{
		/// <summary>
		/// One search entry: a node, its hop count from the start, and the entry it was reached
		/// from.
		/// </summary>
		class DijkstraNode
		{
			public Node myNode;
			public int distance = 0;
            public DijkstraNode sourceNode = null;

            public DijkstraNode(Node node, int dist, DijkstraNode source = null)
			{
				myNode = node;
				distance = dist;
				sourceNode = source;
			}
		}

		/// <summary>
		/// Replaced on every CalculatePaths call, so it only describes the most recent start node.
		/// </summary>
		private Dictionary<Node, DijkstraNode> cacheTree;
        private List<DijkstraNode> farthestNodes;

		public void CalculatePaths(Node startNode, Node destination = null)
		{
			if (startNode == null)
				throw new UnityException("Need a start node to calculate from!");

			Debug.Log("Calculating Paths");
			cacheTree = new Dictionary<Node, DijkstraNode>();
			cacheTree.Add(startNode, new DijkstraNode(startNode, 0));

			List<DijkstraNode> nodesToCheck = new List<DijkstraNode>();
			nodesToCheck.Add(cacheTree[startNode]);

			while (nodesToCheck.Count > 0)
			{
				List<DijkstraNode> tmpList = new List<DijkstraNode>();
				foreach (DijkstraNode dNode in nodesToCheck)
				{
					foreach (Node node in dNode.myNode.travelOptions)
					{
                        // A node is recorded on first reach; because layers expand in order, that
                        // first reach has the fewest hops.
                        if (node != null && cacheTree.ContainsKey(node) == false)
                        {
                            cacheTree.Add(node, new DijkstraNode(node, dNode.distance + 1, dNode));
                            // The destination is cached before returning, so callers can read its
                            // entry.
                            if (destination == node)
                            {
                                Debug.Log("Destination Node found");
                                return;
                            }
                            tmpList.Add(cacheTree[node]);
                        }
                        
					}
				}

                // Holds the layer just processed. For A linked to B and C, and B linked to D, the
                // layers are {A}, {B,C}, {D}, and the loop ends with farthestNodes = {D}.
                farthestNodes = nodesToCheck;
				nodesToCheck = tmpList;
			}

            Debug.Log("Calculating Paths Complete");
		}

		public int ShortestDistance(Node nodeA, Node nodeB)
		{
			if (nodeA == null)
				throw new UnityException("nodeA cannot be null");
			if (nodeB == null)
				throw new UnityException("nodeB cannot be null");
			Debug.Log("ShortestDistance");
			CalculatePaths(nodeA, nodeB);
			// An unreachable nodeB is never cached, so the dictionary lookup throws
			// KeyNotFoundException. When nodeA equals nodeB, the start entry gives 0.
			return cacheTree[nodeB].distance;
		}

		public Node ClosestNode(Node startNode, Node destinationNode)
		{
			CalculatePaths(startNode, destinationNode);

            DijkstraNode cacheNode = cacheTree[destinationNode];
            // Walks predecessors back to the entry one hop from the start, the first step toward
            // the destination. When the start is the destination, its distance-0 entry is
            // returned.
            while (cacheNode.distance > 1)
            {
                cacheNode = cacheNode.sourceNode;
            }
            return cacheNode.myNode;
		}

		public Node GetRandomLongest(Node sourceNode)
		{
			CalculatePaths(sourceNode);
			// The integer Random.Range excludes the upper bound, so every farthest node can be
			// picked.
			return farthestNodes[Random.Range(0, farthestNodes.Count)].myNode;
		}
	}
}
