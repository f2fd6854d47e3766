/*
 * Moves a player along one travel link of their current node. IsValidBasic returns a short reason
 * code, and IsValid returns localized text that explains why the move is refused. A move is
 * refused when the link is missing or a block covers its travel type. When the move is allowed,
 * IsValid also starts a JukeBox sequence. Execute springs another player's trap on that type,
 * plays the clip and moves the player; blocks and traps sit in static MasterController
 * dictionaries that other actions fill and clear.
 */
using System.Collections.Generic;
using SpyTrackdown.Localization;
using SpyTrackdown.Models.Locations;
using UnityEngine;

namespace SpyTrackdown.Models.Actions
{
    public class BasicMotionAction : Action
    {
        /// <summary>
        /// The travel type this action uses; its integer value also indexes Node.travelOptions and
        /// builds the JukeBox and voice-over keys below.
        /// </summary>
        public TravelTypes type;

        public override bool IsValidBasic(Player player, out string reason)
        {
            reason = string.Empty;
            // A null player skips the destination check and goes straight to the block check.
            if (player != null && player.location[type] == null)
            {
                reason = "NO_DESTINATION";
                return false;
            }

            // Only the key is checked, so a block stops every player, including the one who placed
            // it.
            if (MasterController.currentBlocks != null && MasterController.currentBlocks.ContainsKey(type))
            {
                reason = "BLOCKED";
                return false;
            }

            return true;
        }

        public override bool IsValid(Player player, out string message)
        {
            var LOC = Localizer.instance;
            if (player != null && player.location[type] == null)
            {
                message = LOC.Localize(this, "travel_does_not_exist");
                return false;
            }

            if (MasterController.currentBlocks != null && MasterController.currentBlocks.ContainsKey(type))
            {
                message = LOC.Localize(this, "action_name_BasicMove_error") + " ";
                switch (type)
                {
                    case TravelTypes.MOTORCYCLE:
                        message += LOC.Localize(this, "action_name_BasicMove_error_motorcycle");
                        break;
                    case TravelTypes.CAR:
                        message += LOC.Localize(this, "action_name_BasicMove_error_car");
                        break;
                    case TravelTypes.HELICOPTER:
                        message += LOC.Localize(this, "action_name_BasicMove_error_helicopter");
                        break;
                    case TravelTypes.JET:
                        message += LOC.Localize(this, "action_name_BasicMove_error_jet");
                        break;
                    default:
                        message += "what?";
                        break;
                }
                return false;
            }
            // This line is reached only when the link exists and no block applies, so
            // player.location[type] is non-null here for a non-null player.
            message = LOC.Localize(new Dictionary<string, object>()
                {
                    {"type", LOC.Localize(type.ToString())},
                    {"player_location", player.location[type].name}
                }, this,
                "action_text_BasicMove");
            // Validation has an audible effect: each successful IsValid call starts this sequence,
            // keyed by the type's integer value.
            JukeBox.instance.StopThenPlay("TB+TM" + (int) type);
            return true;
        }

        public override void Execute(Player player)
        {
            base.Execute(player);
            var local = Localizer.instance;
            if (MasterController.currentTraps.ContainsKey(type))
            {
                Player trappingPlayer = MasterController.currentTraps[type];
                // A player's own trap stays in place and never fires for them.
                if (trappingPlayer != player)
                {
                    // Both messages build their text in lambdas, so localization happens when they
                    // are shown; the voice-over string differs for motorcycles.
                    MasterController.instance.publicMessages.Add(new Message(() =>
                        {
                            var args = new Dictionary<string, object>()
                            {
                                {"player.name", player},
                                {"type", local.Localize(type.ToString())}
                            };
                            return type == TravelTypes.MOTORCYCLE
                                ? local.Localize(args, this, "player_triggered_trap_motorcycle")
                                : local.Localize(args, this, "player_triggered_trap");
                        },
                        Resources.Load<AudioClip>("triggeredatrap"),
                        type == TravelTypes.MOTORCYCLE
                            ? "TM-INTRO-B+TM" + (int) type + "+TM-AGENT+" + player.name + "+TM-END"
                            : "TM-INTRO-A+TM" + (int) type + "+TM-AGENT+" + player.name + "+TM-END"));
                    MasterController.instance.publicMessages.Add(new Message(() => local.Localize(new Dictionary<string, object>()
                        {
                            {"trappingPlayer.name", trappingPlayer},
                            {"player.name", player}
                        }, this, "player_triggered_your_trap"),
                        Resources.Load<AudioClip>("takecards"), null));
                    // The trap is removed only after it fires, so each trap catches at most one
                    // other player.
                    MasterController.currentTraps.Remove(type);
                }
            }

            AudioManager.instance.PlayOneShot(clip, 0.4f, AudioManager.AudioSourceIndex.Two);
            player.Move(type);
        }
    }
}
