/*
 * Blocks both car and motorcycle travel for every player by recording the acting player under both
 * types in MasterController.currentBlocks.
 */
using SpyTrackdown.Localization;
using SpyTrackdown.Models.Locations;
using SpyTrackdown.View;

namespace SpyTrackdown.Models.Actions
{
    internal class CloseRoadsAction : Action
    {
        public override bool IsValid(Player player, out string message)
        {
            message = Localizer.instance.Localize("action_name_CloseRoads");
            return true;
        }

        public override void Execute(Player player)
        {
            base.Execute(player);
            // Add on a key that is already present would throw, hence the ContainsKey check; an
            // existing block simply takes the new player.
            if (!MasterController.currentBlocks.ContainsKey(TravelTypes.CAR))
            {
                MasterController.currentBlocks.Add(TravelTypes.CAR, player);
            }
            else
            {
                MasterController.currentBlocks[TravelTypes.CAR] = player;
            }
            // The motorcycle block is set independently of the car block, so both end up mapped to
            // this player.
            if (!MasterController.currentBlocks.ContainsKey(TravelTypes.MOTORCYCLE))
            {
                MasterController.currentBlocks.Add(TravelTypes.MOTORCYCLE, player);
            }
            else
            {
                MasterController.currentBlocks[TravelTypes.MOTORCYCLE] = player;
            }
        }
    }
}
