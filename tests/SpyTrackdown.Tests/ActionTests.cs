/*
 * Exercises the travel, block, trap, closure, hint and global-jump actions against a real game
 * built by Game.Start, which seeds Unity's random generator (seed 1 unless given) and builds the
 * Main scene. Some tests call master.actions directly with a player and set the static
 * MasterController.currentBlocks and currentTraps dictionaries by hand. Others type four-symbol
 * codes through Game.Code and walk the resulting screens with Game.Click, Game.EndTurn and
 * Game.ReadPrivateMessages. Expected texts and distances are computed from the same Pathfinding
 * instance the game uses, so the tests hold for any map layout.
 */
using System.Collections.Generic;
using System.Linq;
using SpyTrackdown.Models;
using SpyTrackdown.Models.Locations;
using SpyTrackdown.Pathing;
using Xunit;

namespace SpyTrackdown.Tests
{
    public class ActionTests
    {
        /// <summary>
        /// Builds the distance phrase the hint messages are expected to use: 1 gives "1 city", and
        /// any other count gives the plural, so 0 gives "0 cities" and 3 gives "3 cities".
        /// </summary>
        static string Cities(int distance)
        {
            return distance == 1 ? "1 city" : distance + " cities";
        }

        [Fact]
        public void EachTravelTypeMovesAlongItsRoute()
        {
            MasterController master = Game.Start();
            Player red = Game.Agent;
            List<string> reached = new List<string>();
            // The index 1 + (int)type relies on action slots 1 to 4 holding motorcycle, car,
            // helicopter and jet in the same order as the enum, as TurnTests also wires them.
            foreach (TravelTypes type in new[] { TravelTypes.MOTORCYCLE, TravelTypes.CAR, TravelTypes.HELICOPTER, TravelTypes.JET })
            {
                // The location is reset on every pass so that each travel type starts from New
                // York rather than from where the previous pass ended.
                red.location = Game.City("New York");
                string message;
                Assert.True(master.actions[1 + (int)type].IsValid(red, out message));
                master.actions[1 + (int)type].Execute(red);
                reached.Add(red.location.originalName);
            }
            // Destinations are listed in loop order: motorcycle, car, helicopter, jet.
            Assert.Equal(new[] { "Washington D.C.", "Havana", "Toronto", "Rio de Janeiro" }, reached);
        }

        [Fact]
        public void TravelIsRefusedWithoutARouteOrWhenBlocked()
        {
            MasterController master = Game.Start();
            Player red = Game.Agent;
            red.location = Game.City("Washington D.C.");
            string message;
            // Slot 4 is jet travel, and Washington D.C. has no jet route. IsValid returns the
            // player-facing sentence, while IsValidBasic returns a short code for the same
            // refusal.
            Assert.False(master.actions[4].IsValid(red, out message));
            Assert.Equal("There is no such route from your city.", message);
            Assert.False(master.actions[4].IsValidBasic(red, out message));
            Assert.Equal("NO_DESTINATION", message);

            // A block maps a travel type to its owner. Here Blue owns it, so Red's car travel is
            // refused.
            MasterController.currentBlocks[TravelTypes.CAR] = master.players[1];
            Assert.False(master.actions[2].IsValid(red, out message));
            Assert.Equal("Travel blocked: the roads are closed to cars.", message);
            Assert.False(master.actions[2].IsValidBasic(red, out message));
            Assert.Equal("BLOCKED", message);
        }

        [Fact]
        public void ATrapFiresOnAnotherAgentOnceAndNotOnItsOwner()
        {
            MasterController master = Game.Start();
            Player red = master.players[0], blue = master.players[1];
            red.location = blue.location = Game.City("New York");
            // Both traps belong to Blue, so only Red's car trip should set one off.
            MasterController.currentTraps[TravelTypes.CAR] = blue;
            MasterController.currentTraps[TravelTypes.JET] = blue;

            // Blue's own jet trip leaves its trap in place and posts no public message.
            master.actions[4].Execute(blue);
            Assert.Empty(master.publicMessages);
            Assert.True(MasterController.currentTraps.ContainsKey(TravelTypes.JET));

            // The car trip still completes to Havana after the trap fires. Both announcements are
            // posted, and the car trap is removed so it fires only once.
            master.actions[2].Execute(red);
            Assert.Equal(new[] { "Red triggered a trap on car travel!", "Blue set the trap that caught Red: Blue takes cards." },
                master.publicMessages.Select(message => message.message()));
            Assert.False(MasterController.currentTraps.ContainsKey(TravelTypes.CAR));
            Assert.Equal("Havana", red.location.originalName);
        }

        [Fact]
        public void ClosuresLastUntilTheirOwnersNextTurnAndOpenTravelClearsThem()
        {
            MasterController master = Game.Start();
            Player red = Game.Agent;
            // XOOX closes motorcycle and car and XOXO closes jet, all owned by the current player.
            Game.Code("XOOX");
            Game.Code("XOXO");
            Assert.Equal(new[] { TravelTypes.MOTORCYCLE, TravelTypes.CAR, TravelTypes.JET }, MasterController.currentBlocks.Keys.OrderBy(type => type));
            Assert.All(MasterController.currentBlocks.Values, owner => Assert.Same(red, owner));
            // The other three players skip their turns, so EndTurn brings the turn back to Red,
            // and the start of Red's turn clears every block Red owns.
            master.players[1].skipTurn = master.players[2].skipTurn = master.players[3].skipTurn = true;
            Game.EndTurn();
            Assert.Same(red, Game.Agent);
            Assert.Empty(MasterController.currentBlocks);

            // These blocks belong to other players, yet XOXX still empties the whole dictionary.
            MasterController.currentBlocks[TravelTypes.JET] = master.players[1];
            MasterController.currentBlocks[TravelTypes.CAR] = master.players[2];
            Game.Code("XOXX");
            Assert.Empty(MasterController.currentBlocks);
        }

        [Fact]
        public void PlacingATrapTellsItsOwnerPrivately()
        {
            Game.Start();
            Player red = Game.Agent;
            Game.Code("XOOO");
            // Single also checks that exactly one trap was placed.
            KeyValuePair<TravelTypes, Player> trap = MasterController.currentTraps.Single();
            Assert.Same(red, trap.Value);
            // Skip uses the second action, so the turn ends and the owner's private page is shown.
            Game.Click("Skip", "Enter");
            Assert.Contains("You placed a trap on " + trap.Key.ToString().ToLower() + " travel.", Game.EndTurn());
        }

        [Fact]
        public void SearchPointToAndBugGivePrivateHints()
        {
            // Seed 3 is used here instead of the default.
            MasterController master = Game.Start(3);
            Player red = master.players[0], blue = master.players[1];
            Node mastermind = master.mastermindLocation;
            // OXXX bugs another agent and OXOX searches. After Continue dismisses the map, the
            // private pages come in order: bug, covert agent, mastermind distance.
            Game.Code("OXXX");
            Game.Code("OXOX");
            Game.Click("Continue");
            List<string> pages = Game.ReadPrivateMessages();
            Assert.Equal(3, pages.Count);
            // The test does not fix the bugged agent, so it is recovered from the prefix of the
            // first page.
            Player bugged = master.players.Single(player => pages[0].StartsWith("You bugged " + player.name + ":"));
            Assert.NotSame(red, bugged);
            // The distance in a bug page is measured from the bugged agent's city, not from Red's.
            Assert.Equal("You bugged " + bugged.name + ": the mastermind is " + Cities(Pathfinding.instance.ShortestDistance(bugged.location, mastermind)) + " away from them.", pages[0]);
            Assert.Contains("covert agent", pages[1]);
            Assert.Equal("The mastermind is " + Cities(Pathfinding.instance.ShortestDistance(red.location, mastermind)) + " away.", pages[2]);

            // The turn has passed to Blue by now. OXXO's hint is the second private page, and its
            // city is the first step from Blue's location toward the mastermind.
            Game.Code("OXXO");
            Game.Click("Skip", "Enter", "Continue");
            Node step = Pathfinding.instance.ClosestNode(blue.location, mastermind);
            Assert.Equal("The way to the mastermind leads through city " + step.zoneId + " of " + step.region.name + ".", Game.ReadPrivateMessages()[1]);
        }

        [Fact]
        public void AGlobalJumpGoesToAFarthestCityAndIsAnnouncedOnTheMap()
        {
            Game.Start();
            Player red = Game.Agent;
            Node start = red.location = Game.City("New York");
            // Computes the largest hop count from New York to any city. Several cities may tie, so
            // only the distance is checked, not the destination.
            int farthest = MasterController.regions.SelectMany(region => region.nodes).Max(node => Pathfinding.instance.ShortestDistance(start, node));
            Game.Code("XXOO");
            Assert.Equal(farthest, Pathfinding.instance.ShortestDistance(start, red.location));
            // The jump interrupts the turn with a map announcement of Red's status. Continue
            // returns to the second action and clears interruptMessage.
            Assert.Equal("MapAnnouncement", Game.View);
            Assert.Equal(red.StatusString(), Game.Text("Message"));
            Game.Click("Continue");
            Assert.Equal("Red, enter your second action", Game.Text("Title"));
            Assert.Null(red.interruptMessage);
        }
    }
}
