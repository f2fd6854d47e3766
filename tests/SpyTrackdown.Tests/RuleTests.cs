/*
 * Checks the rule services the game relies on: hop distances, first steps and farthest cities in
 * Pathfinding, and Localizer's text filling. Localizer fills a template either from a context
 * object, such as a player, or from a dictionary whose keys are field paths. Each dictionary value
 * stands in for the first part of its path. Unknown keys come back unchanged.
 */
using System.Collections.Generic;
using System.Linq;
using SpyTrackdown.Localization;
using SpyTrackdown.Models;
using SpyTrackdown.Models.Locations;
using SpyTrackdown.Pathing;
using UnityEngine;
using Xunit;

namespace SpyTrackdown.Tests
{
    public class RuleTests
    {
        [Fact]
        public void PathfindingCountsHopsGivesTheFirstStepAndAFarthestCity()
        {
            Game.Start();
            Pathfinding paths = Pathfinding.instance;
            Node newYork = Game.City("New York"), washington = Game.City("Washington D.C."), rio = Game.City("Rio de Janeiro");
            Assert.Equal(0, paths.ShortestDistance(newYork, newYork));
            Assert.Equal(1, paths.ShortestDistance(newYork, rio));
            Assert.Equal(2, paths.ShortestDistance(washington, rio));
            // From Washington D.C., the two-hop route to Rio de Janeiro goes through New York, so
            // that is the first step. Asking for a city's step to itself returns the city.
            Assert.Same(newYork, paths.ClosestNode(washington, rio));
            Assert.Same(newYork, paths.ClosestNode(newYork, newYork));

            List<Node> nodes = MasterController.regions.SelectMany(region => region.nodes).ToList();
            int farthest = nodes.Max(node => paths.ShortestDistance(rio, node));
            // The longest city is picked at random, so only its distance is compared with the
            // computed maximum.
            Assert.Equal(farthest, paths.ShortestDistance(rio, paths.GetRandomLongest(rio)));
            Assert.Throws<UnityException>(() => paths.ShortestDistance(null, rio));
        }

        [Fact]
        public void TheLocalizerFillsFieldsFromArgsAndFromContextAndPassesUnknownKeys()
        {
            MasterController master = Game.Start();
            Localizer local = Localizer.instance;
            Player red = master.players[0];
            red.location = Game.City("Harare");
            // An unknown key is returned as it is.
            Assert.Equal("Tokyo", local.Localize("Tokyo"));
            Assert.Equal("Red is in Harare, Africa.", local.Localize(red, "player_status_report"));
            // The value Paris replaces lastLoc, so lastLoc.region.name resolves to Europe.
            Assert.Equal("Red left Europe and takes 3 cards.", local.Localize(new Dictionary<string, object>
            {
                { "lastLoc.region.name", Game.City("Paris") },
                { "cardsToAward", 3 }
            }, red, "covert_agent_card_reward"));
            // With a null context, every field must come from the dictionary. Khartoum supplies
            // both the region and a zoneId of 10.
            Assert.Equal("The way to the mastermind leads through city 10 of Africa.", local.Localize(new Dictionary<string, object>
            {
                { "pointNode.region", Game.City("Khartoum") },
                { "pointNode.zoneId", Game.City("Khartoum") }
            }, null, "action_text_PointTo"));
        }
    }
}
