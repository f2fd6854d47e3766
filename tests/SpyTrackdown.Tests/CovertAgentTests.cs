/*
 * Follows one player through the covert-agent rules over several turns. First it gets a distance
 * report at turn end, then it records the find along with the card reward, then a repeat visit
 * gets a reminder, and leaving the region pays the cards out. Once every agent is found, one card
 * is taken each turn. The other players skip so that each Game.EndTurn hands the turn back to Red.
 * The region's agent is placed by hand in New York so the distances are known.
 */
using SpyTrackdown.Models;
using Xunit;

namespace SpyTrackdown.Tests
{
    public class CovertAgentTests
    {
        [Fact]
        public void CovertAgentsGiveDistancesThenCardsOnLeavingTheRegionAndACardEachTurnOnceAllAreFound()
        {
            MasterController master = Game.Start();
            Player red = Game.Agent;
            // The agent is placed in New York so that the report from Washington D.C. is exactly 1
            // city.
            Game.City("New York").region.covertAgentLocation = Game.City("New York");
            red.location = Game.City("Washington D.C.");
            master.players[1].skipTurn = master.players[2].skipTurn = master.players[3].skipTurn = true;
            // Two Skips use both actions, so the end-of-turn messages follow.
            Game.Click("Skip", "Enter", "Skip", "Enter");
            Assert.Contains("The covert agent in North America is 1 city away.", Game.EndTurn());

            // Starting from 5 means this find makes 6. That matches the six covert-agent rankings
            // and counts as finding every agent once Red leaves.
            red.covertAgentsDiscovered = 5;
            Game.Code("OOXX");
            Game.Code("XXOX");
            Assert.Contains("You found the covert agent in North America! You will take 4 cards when you leave the region.", Game.EndTurn());
            Assert.Contains(red, MasterController.covertAgentRankings[red.location.region]);
            Assert.Equal(6, red.covertAgentsDiscovered);

            Game.Code("XXOX");
            Game.Click("Skip", "Enter");
            Assert.Contains("You have already found the covert agent in North America.", Game.EndTurn());

            // OXOO takes Red out of North America, which pays the 4 cards announced when the agent
            // was found.
            Game.Code("OXOO");
            Game.Code("XXOX");
            var texts = Game.EndTurn();
            Assert.Contains("Red left North America and takes 4 cards.", texts);
            Assert.Contains("Red has found every covert agent and takes 1 card each turn for the rest of the game.", texts);

            Game.Click("Skip", "Enter", "Skip", "Enter");
            Assert.Contains("Red takes 1 card for finding every covert agent.", Game.EndTurn());
        }
    }
}
