/*
 * Lets a player pass: the action is always valid, the basic check always passes with an empty
 * reason, and Execute runs only Action.Execute.
 */
using SpyTrackdown.Localization;
using SpyTrackdown.View;
using UnityEngine;

namespace SpyTrackdown.Models.Actions
{
    public class SkipActionAction : Action
    {
        public override bool IsValid(Player player, out string message)
        {
            message = Localizer.instance.Localize("action_name_Skip");
            return true;
        }

        public override bool IsValidBasic(Player player, out string reason)
        {
            reason = string.Empty;
            return true;
        }

        public override void Execute(Player player)
        {
            base.Execute(player);
        }
    }
}
