/*
 * Places a trap from the acting player on a randomly chosen travel type that has none yet, and the
 * next other player who travels that way in BasicMotionAction sets it off. IsValid allows the
 * action while at least one of the four types is free. RemainingOptions lists the free types, and
 * Execute picks one and privately tells the player which type was trapped.
 */
using System.Collections.Generic;
using SpyTrackdown.Localization;
using SpyTrackdown.Models.Locations;
using UnityEngine;

namespace SpyTrackdown.Models.Actions
{
    internal class PlaceTrapAction : Action
    {
        public override bool IsValid(Player player, out string message)
        {
            // isValid ends true only if all four types hold a trap, and the result is inverted:
            // with traps on CAR and JET only it ends false, so IsValid returns true with the
            // normal name.
            bool isValid = true;
            for (int i = 0; i < 4; i++)
            {
                isValid = isValid && MasterController.currentTraps.ContainsKey((TravelTypes) i);
            }
            message = !isValid ? Localizer.instance.Localize("action_name_PlaceTrap") : Localizer.instance.Localize("action_name_PlaceTrap_error");
            return !isValid;
        }

        private TravelTypes[] RemainingOptions()
        {
            List<TravelTypes> options = new List<TravelTypes>()
            {
                TravelTypes.CAR,
                TravelTypes.HELICOPTER,
                TravelTypes.MOTORCYCLE,
                TravelTypes.JET
            };
            foreach (TravelTypes key in MasterController.currentTraps.Keys)
            {
                options.Remove(key);
            }

            return options.ToArray();
        }

        public override void Execute(Player player)
        {
            base.Execute(player);

            // Fewer than four keys means RemainingOptions is non-empty, so the random index below
            // is in range.
            if (MasterController.currentTraps.Keys.Count < 4)
            {
                TravelTypes[] options = RemainingOptions();
                TravelTypes place = options[Random.Range(0, options.Length)];
                if (!MasterController.currentTraps.ContainsKey(place))
                {
                    MasterController.currentTraps.Add(place, player);

                    // The lambda captures place, so the private message names the chosen type
                    // whenever it is read.
                    player.privateMessages.Add(() =>
                    {
                        Localizer local = Localizer.instance;
                        switch (place)
                        {
                            case TravelTypes.MOTORCYCLE:
                                return local.Localize("action_text_PlaceTrap_motorcycle");
                            case TravelTypes.CAR:
                                return local.Localize("action_text_PlaceTrap_car");
                            case TravelTypes.HELICOPTER:
                                return local.Localize("action_text_PlaceTrap_helicopter");
                            case TravelTypes.JET:
                                return local.Localize("action_text_PlaceTrap_jet");
                            default:
                                return "You have placed a trap on travel by " + place;
                        }
                    });
                }
            }
        }
    }
}
