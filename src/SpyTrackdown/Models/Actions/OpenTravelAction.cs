/*
 * Lifts every travel block at once by removing each of the four types from
 * MasterController.currentBlocks.
 */
using SpyTrackdown.Localization;
using SpyTrackdown.Models.Locations;
using SpyTrackdown.View;

namespace SpyTrackdown.Models.Actions
{
    internal class OpenTravelAction : Action
    {
        public override bool IsValid(Player player, out string message)
        {
            message = Localizer.instance.Localize("action_name_OpenTravel");
            return true;
        }

        public override void Execute(Player player)
        {
            base.Execute(player);
            // Casts 0 to 3 to TravelTypes, the same indices Node uses for its four travelOptions
            // slots; absent keys are skipped.
            for (int i = 0; i < 4; i++)
            {
                if (MasterController.currentBlocks.ContainsKey((TravelTypes) i))
                {
                    MasterController.currentBlocks.Remove((TravelTypes) i);
                }
            }
        }
    }
}
