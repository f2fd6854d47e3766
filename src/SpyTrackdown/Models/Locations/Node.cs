/*
 * A map location whose four travel links are filled by id lookups, which Region instances answer
 * through the static FindThisNode event. InitTravelOptions raises the event once per travel type,
 * using the target id from methodsOfTravel. Each subscribed Region's FindNode then fills the empty
 * slot from its own nodes, so a link can point into another region. A link whose id no region
 * knows stays null, and BasicMotionAction reports that as no destination.
 */
using System;
using System.Collections.Generic;
using SpyTrackdown.Localization;
using SpyTrackdown.Pathing;
using UnityEngine;

namespace SpyTrackdown.Models.Locations
{
    public class Node
    {
        public static event Action<TravelTypes, int, Node> FindThisNode;

        public int id;
        public string originalName;
        public string name;
        public string zoneId
        {
            get
            {
                string idStr = id.ToString();
                // Drops the first digit: id 312 gives "12", and a single-digit id gives an empty
                // string.
                idStr = idStr.Substring(1, idStr.Length - 1);
                return idStr;
            }
        }
        public Dictionary<TravelTypes, int> methodsOfTravel;
        public Node[] travelOptions;
        public Region region;
        private bool _isInitialized = false;

        public Node this[TravelTypes t]
        {
            // Before InitTravelOptions runs, reads return null and writes are ignored.
            get => travelOptions != null ? travelOptions[(int) t] : null;
            set
            {
                if (travelOptions != null)
                {
                    travelOptions[(int) t] = value;
                }
            }
        }

        public void InitTravelOptions(Region region)
        {
            if (!_isInitialized)
            {
                originalName = name;
                name = Localizer.instance.Localize(name);
                travelOptions = new Node[4];
                FindThisNode.Invoke(TravelTypes.MOTORCYCLE, methodsOfTravel[TravelTypes.MOTORCYCLE], this);
                FindThisNode.Invoke(TravelTypes.CAR, methodsOfTravel[TravelTypes.CAR], this);
                FindThisNode.Invoke(TravelTypes.HELICOPTER, methodsOfTravel[TravelTypes.HELICOPTER], this);
                FindThisNode.Invoke(TravelTypes.JET, methodsOfTravel[TravelTypes.JET], this);
                this.region = region;
                _isInitialized = true;
            }
        }

        public string FullReport()
        {
            return name + ", " + region.name;
        }

        override public string ToString()
        {
            return "(" + name + ")";
        }

        override public int GetHashCode()
        {
            return id;
        }
    }
}
