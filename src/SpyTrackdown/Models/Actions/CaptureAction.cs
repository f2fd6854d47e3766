/*
 * Attempts a capture at the player's node: a match with the mastermind's node ends the game, a
 * miss sets skipTurn, and either way the attempt is recorded for later display.
 */
using SpyTrackdown.Localization;
using SpyTrackdown.View;

namespace SpyTrackdown.Models.Actions
{
    internal class CaptureAction : Action
    {
        public override bool IsValid(Player player, out string message)
        {
            message = Localizer.instance.Localize("action_name_CaptureMasterMind");
            return true;
        }

        public override void Execute(Player player)
        {
            base.Execute(player);
            // The flag lambda rereads player.location whenever it is evaluated, while
            // additionalArguments stores the node's unlocalized name now.
            player.masterMindAttemptMessage = new Message(null,null)
            {
                flag = () => player.location.id == MasterController.instance.mastermindLocation.id,
                additionalArguments = player.location.originalName
            };

            if (player.location.id == MasterController.instance.mastermindLocation.id)
            {
                MasterController.instance.gameOver = true;
            }
            else
            {
                player.skipTurn = true;
            }
        }
    }
}
