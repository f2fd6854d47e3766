/*
 * Sends the player to another node through Player.GlobalJump, then stores the destination's
 * unlocalized name as the player's interrupt message; the name is read after the jump, so it is
 * the new node's.
 */
using SpyTrackdown.Localization;
using SpyTrackdown.View;

namespace SpyTrackdown.Models.Actions
{
    public class GlobalJumpAction : Action
    {
        public override bool IsValid(Player player, out string message)
        {
            message = Localizer.instance.Localize("action_name_GlobalJump");
            return true;
        }

        public override void Execute(Player player)
        {
            base.Execute(player);
            player.GlobalJump();
            player.interruptMessage = player.location.originalName;
        }
    }
}
