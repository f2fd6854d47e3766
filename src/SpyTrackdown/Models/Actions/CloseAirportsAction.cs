/*
 * Blocks jet travel for every player by recording the acting player under TravelTypes.JET in
 * MasterController.currentBlocks.
 */
using SpyTrackdown.Localization;
using SpyTrackdown.Models.Locations;
using SpyTrackdown.View;

namespace SpyTrackdown.Models.Actions
{
    internal class CloseAirportsAction : Action
    {
        public override bool IsValid(Player player, out string message)
        {
            message = Localizer.instance.Localize("action_name_CloseAirports");
            return true;
        }

        public override void Execute(Player player)
        {
            base.Execute(player);
            // Either branch leaves JET mapped to this player; a later close overwrites the earlier
            // closer, and OpenTravelAction removes the entry.
            if (!MasterController.currentBlocks.ContainsKey(TravelTypes.JET))
            {
                MasterController.currentBlocks.Add(TravelTypes.JET, player);
            }
            else
            {
                MasterController.currentBlocks[TravelTypes.JET] = player;
            }
        }
    }
}
