/*
 * Queues a deferred step that privately tells the player their shortest-path distance to the
 * mastermind's node.
 */
using System.Collections.Generic;
using SpyTrackdown.Localization;
using SpyTrackdown.Pathing;

namespace SpyTrackdown.Models.Actions
{
    internal class SearchAction : Action
    {
        public override bool IsValid(Player player, out string message)
        {
            message = Localizer.instance.Localize("action_name_Search");
            return true;
        }

        public override void Execute(Player player)
        {
            base.Execute(player);
            // Because the step is deferred, the distance uses wherever the player stands when the
            // delayed executions run.
            player.delayedExecutions.Add(DelayedExecution);
        }

        public void DelayedExecution(Player player)
        {
            // A distance of 1 picks the singular text key; any other value, such as 3, picks the
            // plural one.
            int distanceToMM = Pathfinding.instance.ShortestDistance(player.location, MasterController.instance.mastermindLocation);
            player.privateMessages.Add(() => Localizer.instance.Localize(new Dictionary<string, object>()
            {
                {"distanceToMM", distanceToMM}
            }, this, distanceToMM == 1 ? "action_text_Search_singular" : "action_text_Search"));
        }
    }
}
