/*
 * Queues a deferred step that, when the player's delayed executions run, privately tells the
 * player the node that Pathfinding.ClosestNode returns for their location and the mastermind's.
 */
using System.Collections.Generic;
using SpyTrackdown.Localization;
using SpyTrackdown.Models.Locations;
using SpyTrackdown.Pathing;

namespace SpyTrackdown.Models.Actions
{
    internal class PointToAction : Action
    {
        public override bool IsValid(Player player, out string message)
        {
            message = Localizer.instance.Localize("action_name_PointTo");
            return true;
        }

        public override void Execute(Player player)
        {
            base.Execute(player);
            // This call only queues the step, so the node is computed from the player's location
            // at the time the queue runs.
            player.delayedExecutions.Add(DelayedExec);
        }

        private void DelayedExec(Player player)
        {
            Node pointNode = Pathfinding.instance.ClosestNode(player.location, MasterController.instance.mastermindLocation);
            var dict = new Dictionary<string, object>()
            {
                {"pointNode.region", pointNode},
                {"pointNode.zoneId", pointNode}
            };

            player.privateMessages.Add(() => Localizer.instance.Localize(dict, this, "action_text_PointTo"));
        }
    }
}
