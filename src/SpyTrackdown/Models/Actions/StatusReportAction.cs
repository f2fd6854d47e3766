/*
 * Shows every player's status on the map announcement view, then opens the code input view with
 * the stored args and callback.
 */
using System.Collections.Generic;
using SpyTrackdown.Localization;
using SpyTrackdown.View;

namespace SpyTrackdown.Models.Actions
{
    public class StatusReportAction : Action
    {
        /// <summary>
        /// Passed unchanged, together with callback, to the CodeInput_4 view once the map
        /// announcement finishes.
        /// </summary>
        public object args;
        public System.Action<object> callback;
        public override bool IsValidBasic(Player player, out string reason)
        {
            reason = string.Empty;
            return true;
        }

        public override bool IsValid(Player player, out string message)
        {
            message = Localizer.instance.Localize("action_name_StatusReport");
            return true;
        }

        public override void Execute(Player player)
        {
            base.Execute(player);
            List<Message> messages = new List<Message>();
            Player[] players = MasterController.instance.players;
            foreach (Player p in players)
            {
                // StatusString is passed as a method group, so each status text is built when the
                // message is read; the location name is stored unlocalized.
                Message msg = new Message(p.StatusString, null, p.GetStatusVO());
                msg.additionalArguments = p.location.originalName;
                msg.player = p;
                messages.Add(msg);
            }
            ViewController.LoadView("MapAnnouncement", messages, arg => { ViewController.LoadView("CodeInput_4", args, callback); });
        }
    }
}
