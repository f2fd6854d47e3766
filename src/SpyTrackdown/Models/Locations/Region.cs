/*
 * A named group of nodes that links its nodes' travel options and holds the covert agent's
 * location. InitAllNodes localizes the name once and initializes each node. Each node's travel
 * lookups reach FindNode on every Region subscribed through the constructor. Equality and hashing
 * both go by the localized name.
 */
using System.Collections.Generic;
using SpyTrackdown.Localization;
using SpyTrackdown.Pathing;
using UnityEngine;

namespace SpyTrackdown.Models.Locations
{
    public class Region
    {
        public string id;
        public List<Node> nodes;
        public string name;
        public Node covertAgentLocation;

        public static Dictionary<string, string> CountryClipNames = new Dictionary<string, string>
        {
            {"North America", "C1"},
            {"South America", "C2"},
            {"Europe", "C3"},
            {"Asia", "C4"},
            {"Australia", "C5"},
            {"Africa", "C6"}
        };
        private bool _isInitialized = false;
        /// <summary>
        /// Regions currently subscribed to Node.FindThisNode, shared by all instances.
        /// </summary>
        private static List<Region> listening = new List<Region>();

        /// <summary>
        /// Subscribes to a static event, so every Region of a load answers its nodes' lookups. A
        /// Region built after others have linked their nodes starts a new load: those stop answering.
        /// </summary>
        public Region()
        {
            // Only initialized regions are dropped: if A and B are initialized and C is then
            // built, only C listens. If D is then built before C is initialized, both C and D
            // listen.
            foreach (Region old in listening.FindAll(region => region._isInitialized))
            {
                Node.FindThisNode -= old.FindNode;
            }
            listening.RemoveAll(region => region._isInitialized);
            Node.FindThisNode += FindNode;
            listening.Add(this);
        }

        public void InitAllNodes()
        {
            if (!_isInitialized)
            {
                // id keeps the name from before localization, and the guard stops a second call
                // from localizing it twice.
                id = name;
                name = Localizer.instance.Localize(name);
                foreach (Node node in nodes)
                {
                    node.InitTravelOptions(this);
                }
                _isInitialized = true;
            }
        }

        /// <summary>
        /// Relies on covertAgentLocation having been set by PickRandomCovertAgentLocation.
        /// </summary>
        public int DistanceToCovertAgent(Node location)
        {
            return Pathfinding.instance.ShortestDistance(location, covertAgentLocation);
        }

        public void PickRandomCovertAgentLocation()
        {
            covertAgentLocation = GetRandomNode();
            DebugPanel.instance.AddLine("Covert Agent: " + covertAgentLocation.FullReport());
        }

        public Node GetRandomNode()
        {
            // The upper bound is exclusive, so every index drawn is valid when nodes is non-empty.
            return nodes[Random.Range(0, nodes.Count)];
        }

        public Node FindNodeById(int id)
        {
            foreach (Node node in nodes)
            {
                if (node.id == id) return node;
            }
            return null;
        }

        public void FindNode(TravelTypes t, int id, Node node)
        {
            // Only an empty slot is filled, so the first subscribed region holding the id wins,
            // and regions without it leave the slot for later handlers.
            if (node[t] == null)
            {
                node[t] = FindNodeById(id);
            }
        }

        override public string ToString()
        {
            return name;
        }

        override public bool Equals(object obj)
        {
            return ToString() == obj.ToString();
        }

        override public int GetHashCode()
        {
            // The hash is by name, as Equals compares names.
            return name != null ? name.GetHashCode() : 0;
        }
    }
}
