/*
 * Grants an extra turn by appending true to the player's extraTurn list; each use adds one more
 * entry, so grants accumulate.
 */
using SpyTrackdown.View;

namespace SpyTrackdown.Models.Actions
{
    public class ExtraTurnAction : Action
    {
        public override bool IsValid(Player player, out string message)
        {
            message = Localization.Localizer.instance.Localize("action_name_ExtraTurn");
            return true;
        }

        public override void Execute(Player player)
        {
            base.Execute(player);
            player.extraTurn.Add(true);
        }
    }
}
