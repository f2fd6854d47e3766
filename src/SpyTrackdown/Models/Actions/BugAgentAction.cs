/*
 * Reports to the acting player how far a randomly chosen other player stands from the mastermind,
 * measured by shortest path.
 */
using System.Collections.Generic;
using SpyTrackdown.Localization;
using SpyTrackdown.Pathing;
using SpyTrackdown.View;
using UnityEngine;

namespace SpyTrackdown.Models.Actions
{
    public class BugAgentAction : Action
    {
        public override bool IsValid(Player player, out string message)
        {
            message = Localizer.instance.Localize("action_name_BugAnotherAgent");
            return true;
        }

        public override void Execute(Player player)
        {
            base.Execute(player);
            // The List constructor copies the shared players array, so removing the actor leaves
            // MasterController's array unchanged.
            List<Player> otherPlayers = new List<Player>(MasterController.instance.players);
            otherPlayers.Remove(player);
            // Unity's integer Random.Range excludes its upper bound, so the index runs from 0 to
            // Count - 1.
            Player playerToBug = otherPlayers[Random.Range(0, otherPlayers.Count)];
            int distanceToMM = Pathfinding.instance.ShortestDistance(playerToBug.location,
                MasterController.instance.mastermindLocation);

            // The distance is fixed now, but the text is localized when read; a distance of 1
            // selects the singular key.
            player.privateMessages.Add(() => Localizer.instance.Localize(new Dictionary<string, object>()
            {
                {"playerToBug.name", playerToBug},
                {"distanceToMM",distanceToMM}
            }, this, distanceToMM == 1 ? "action_text_BugAnotherAgent_singular" : "action_text_BugAnotherAgent"));
        }
    }
}
