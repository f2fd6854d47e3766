/*
 * Walks whole turns through the real scene to check the turn rules. The tests cover starting a
 * game and checking the loaded map, code entry and its Enter button, the older code screens, the
 * travel buttons, extra and lost turns, status reports, mastermind capture, and the end-of-turn
 * message views. Most steps click named buttons and let the scene settle. The assertions then read
 * the active view's name and the text of named objects. Other players' skipTurn flags and the
 * static block and trap dictionaries are set directly to steer whose turn comes next.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using SpyTrackdown.Models;
using SpyTrackdown.Models.Locations;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace SpyTrackdown.Tests
{
    public class TurnTests
    {
        [Fact]
        public void StartingAGameJoinsTheMapPlacesEveryoneAndOpensTheFirstCodeInput()
        {
            MasterController master = Game.Start();

            // The map should have 52 cities, each with a motorcycle route and a covert agent
            // inside its region's cities. There should be six rankings and four placed players,
            // with Red first.
            var nodes = MasterController.regions.SelectMany(region => region.nodes).ToList();
            Assert.Equal(52, nodes.Count);
            Assert.All(nodes, node => Assert.NotNull(node[TravelTypes.MOTORCYCLE]));
            Assert.All(MasterController.regions, region => Assert.Contains(region.covertAgentLocation, region.nodes));
            Assert.Equal(6, MasterController.covertAgentRankings.Count);
            Assert.Contains(master.mastermindLocation, nodes);
            Assert.All(master.players, player => Assert.Contains(player.location, nodes));
            Assert.Equal(new[] { "Red", "Blue", "Green", "Yellow" }, master.players.Select(player => player.name));
            Assert.Same(master.players[0], Game.Agent);
            Assert.Equal("CodeInput_4", Game.View);
            Assert.Equal("Red, enter your first action", Game.Text("Title"));
            // Splitting on the label and subtracting one counts its occurrences, so the debug text
            // lists six covert agents.
            Assert.Equal(6, Game.Text("Debug Text").Split("Covert Agent:").Length - 1);

            // The map resource is reloaded into fresh regions. Every non-null travel option must
            // resolve to a city in this fresh set, so the links join the reloaded map.
            List<Region> reloaded = JsonConvert.DeserializeObject<List<Region>>(Resources.Load<TextAsset>("Map").text);
            reloaded.ForEach(region => region.InitAllNodes());
            var fresh = reloaded.SelectMany(region => region.nodes).ToList();
            Assert.All(fresh.SelectMany(node => node.travelOptions).Where(next => next != null), next => Assert.Contains(next, fresh));
        }

        [Fact]
        public void AFourSymbolCodePicksItsActionAndAFifthSymbolStartsANewCode()
        {
            MasterController master = Game.Start();
            Button enter = GameObject.Find("Enter").GetComponent<Button>();

            // Three symbols leave Enter disabled. The fourth completes XOXO, shows its action and
            // enables Enter.
            Game.Click("X", "O", "X");
            Assert.False(enter.interactable);
            Game.Click("O");
            Assert.Equal("Close the airports until your next turn.", Game.Text("Action Text"));
            Assert.True(enter.interactable);

            // A fifth symbol starts a new code, so the action text disappears and the second
            // symbol slot is emptied.
            Game.Click("X");
            Assert.False(enter.interactable);
            Assert.Null(GameObject.Find("Action Text"));
            Assert.Null(GameObject.Find("Symbol 2").GetComponent<Image>().sprite);

            // With every travel type trapped, the code XOOO (the X typed above plus OOO) is
            // refused and Enter stays off.
            MasterController.currentTraps[TravelTypes.CAR] = master.players[1];
            MasterController.currentTraps[TravelTypes.JET] = master.players[1];
            MasterController.currentTraps[TravelTypes.HELICOPTER] = master.players[1];
            MasterController.currentTraps[TravelTypes.MOTORCYCLE] = master.players[1];
            Game.Click("O", "O", "O");
            Assert.Equal("Every travel route is already trapped.", Game.Text("Action Text"));
            Assert.False(enter.interactable);
        }

        [Fact]
        public void TheEarlierCodeScreensPickByCodeAndByButton()
        {
            MasterController master = Game.Start();
            GameObject go = new GameObject("Old Code Input");
            CodeInputSubView first = go.AddComponent<CodeInputSubView>();
            CodeInputSubView_2 second = go.AddComponent<CodeInputSubView_2>();
            first.codeText = second.codeText = new GameObject("Code").AddComponent<TextMeshProUGUI>();
            first.messageText = second.messageText = new GameObject("Message").AddComponent<TextMeshProUGUI>();
            first.titleText = second.titleText = new GameObject("Title").AddComponent<TextMeshProUGUI>();
            first.enterButton = second.enterButton = new GameObject("Enter").AddComponent<Button>();
            second.motorcycleButton = new GameObject("Motorcycle").AddComponent<Button>();
            second.carButton = new GameObject("Car").AddComponent<Button>();
            second.heliButton = new GameObject("Helicopter").AddComponent<Button>();
            second.jetButton = new GameObject("Jet").AddComponent<Button>();
            second.skip = master.actions[0];
            second.motorcycle = master.actions[1];
            second.car = master.actions[2];
            second.helicopter = master.actions[3];
            second.jet = master.actions[4];
            second.status = master.actions[14];
            object picked = null;

            first.Show("Pick", action => picked = action);
            // The fifth symbol restarts the code, leaving "O". The three X's that follow make
            // OXXX, which picks slot 7.
            foreach (char symbol in "OXOXO")
                first.Type(symbol == 'X' ? CodeInputSubView.buttonType.X : CodeInputSubView.buttonType.O);
            Assert.Equal("O", first.codeText.text);
            Assert.False(first.enterButton.interactable);
            first.TypeX();
            first.TypeX();
            first.TypeX();
            Assert.True(first.enterButton.interactable);
            first.EnterEvent();
            Assert.Same(master.actions[7], picked);

            // Washington D.C. has no jet route and Blue blocks cars, so only the motorcycle and
            // helicopter buttons remain usable.
            Game.Agent.location = Game.City("Washington D.C.");
            MasterController.currentBlocks[TravelTypes.CAR] = master.players[1];
            second.Show("Pick", action => picked = action);
            Assert.False(second.jetButton.interactable);
            Assert.False(second.carButton.interactable);
            Assert.True(second.heliButton.interactable);
            second.TravelByHelicopter();
            Assert.Equal("Travel by helicopter to New York.", second.messageText.text);
            second.EnterEvent();
            Assert.Same(master.actions[3], picked);
            // Choosing the status report and pressing Enter runs it at once, showing the map
            // announcement.
            second.StatusReport();
            second.EnterEvent();
            Assert.Equal("MapAnnouncement", Game.View);
        }

        [Fact]
        public void TravelButtonsPickTravelAndShowBlockedRoutes()
        {
            Game.Start();
            Game.Agent.location = Game.City("New York");
            Game.Click("Travel");
            Game.Code("XOOX");
            string screen = MainScene.Render();
            // The routes XOOX closed show as off and blocked even for the player who closed them.
            Assert.Contains("[Car] (off) (blocked)", screen);
            Assert.Contains("[Motorcycle] (off) (blocked)", screen);
            Assert.Contains("[Helicopter]\n", screen);
            // Clicking a disabled button returns a refusal message instead of null, unlike
            // Game.Click, which asserts null.
            Assert.Equal("Car is disabled", MainScene.Click("Car"));
            Game.Click("Helicopter");
            Assert.Equal("Travel by helicopter to Toronto.", Game.Text("Action Text"));
            Game.Click("Enter");
            Assert.Equal("Toronto", Game.Agent.location.originalName);
        }

        [Fact]
        public void ExtraTurnSkipAndALostTurn()
        {
            MasterController master = Game.Start();
            Player red = Game.Agent;
            Node start = red.location;
            // XXOX grants an extra turn. After Skip uses the second action, the turn comes back to
            // Red at the same city, starting with the first action.
            Game.Code("XXOX");
            Game.Click("Skip", "Enter");
            Game.EndTurn();
            Assert.Same(red, Game.Agent);
            Assert.Same(start, red.location);
            Assert.Equal("Red, enter your first action", Game.Text("Title"));

            Game.Click("Skip", "Enter", "Skip", "Enter");
            // Blue's lost turn is consumed and its flag cleared, so the turn goes to Green.
            master.players[1].skipTurn = true;
            Game.EndTurn();
            Assert.Same(master.players[2], Game.Agent);
            Assert.False(master.players[1].skipTurn);
        }

        [Fact]
        public void AStatusReportShowsEveryAgentThenGoesBackToTheCodeInput()
        {
            MasterController master = Game.Start();
            Game.Click("Status", "Enter");
            foreach (Player player in master.players)
            {
                Assert.Equal("MapAnnouncement", Game.View);
                Assert.Equal(player.name + " is in " + player.location.name + ", " + player.location.region.name + ".", Game.Text("Message"));
                // Each player's city shows the Red marker sprite while Red is the current player.
                Assert.Equal("Red Marker", GameObject.Find(player.location.originalName).GetComponentInChildren<Image>().sprite.name);
                Game.Click("Continue");
            }
            Assert.Equal("CodeInput_4", Game.View);
            Assert.Equal("Red, enter your first action", Game.Text("Title"));
            Assert.Same(master.players[0], Game.Agent);
        }

        [Fact]
        public void CapturingTheMastermindEndsTheGameAndItsButtonStartsAFreshOne()
        {
            MasterController master = Game.Start();
            // Capturing on the mastermind's city ends the game, shows the success banner and
            // offers a new game.
            master.players[1].skipTurn = true;
            Game.Agent.location = master.mastermindLocation;
            Game.Click("Capture", "Enter");
            Assert.Equal("MastermindCapture", Game.View);
            Assert.True(master.gameOver);
            Assert.Contains("Banner: Success", MainScene.Render());
            Assert.Equal("Red captured the mastermind!", Game.Text("Message"));
            Assert.Equal("New game", Game.Text("Confirm Text"));

            Game.Click("Confirm");
            Assert.False(master.gameOver);
            Assert.Equal("CodeInput_4", Game.View);
            Assert.Same(master.players[0], Game.Agent);
            Assert.Equal("Red, enter your first action", Game.Text("Title"));
            Assert.Equal(6, Game.Text("Debug Text").Split("Covert Agent:").Length - 1);

            // One motorcycle hop away the capture fails. Its button reads Continue, and the turn
            // then passes to Blue.
            Game.Agent.location = master.mastermindLocation[TravelTypes.MOTORCYCLE];
            Game.Click("Capture", "Enter");
            Assert.Equal("Continue", Game.Text("Confirm Text"));
            Game.Click("Confirm");
            Assert.Equal("MapAnnouncement", Game.View);
            Game.EndTurn();
            Assert.Same(master.players[1], Game.Agent);
        }

        [Fact]
        public void AFailedCaptureSkipsTheSecondActionAndTheNextTurn()
        {
            MasterController master = Game.Start();
            // A failed capture sets skipTurn for Red, and Confirm skips the second action straight
            // to the map announcement.
            Game.Agent.location = master.mastermindLocation[TravelTypes.MOTORCYCLE];
            Game.Click("Capture", "Enter");
            Assert.Contains("Banner: Failure", MainScene.Render());
            Assert.Equal("The mastermind was not here. Red loses the next turn.", Game.Text("Message"));
            Assert.False(master.gameOver);
            Assert.True(Game.Agent.skipTurn);
            Game.Click("Confirm");
            Assert.Equal("MapAnnouncement", Game.View);

            Game.EndTurn();
            Game.Click("Capture");
            // Only MainScene.Click is used here, with no settling, so after 0.3 seconds the check
            // is still running and no banner has appeared yet.
            Assert.Null(MainScene.Click("Enter"));
            FrameDriver.Run(0.3f);
            Assert.Contains("Title: Checking", MainScene.Render());
            Assert.DoesNotContain("Banner", MainScene.Render());
        }

        [Fact]
        public void TheEndOfTurnViewsShowTheLocationThePublicAndThePagedPrivateMessages()
        {
            MasterController master = Game.Start();
            Player red = Game.Agent;
            // OXOX searches, which later produces two private pages. The two public messages are
            // added by hand before the second code ends the turn.
            Game.Code("OXOX");
            master.publicMessages.Add(new Message(() => "one"));
            master.publicMessages.Add(new Message(() => "two"));
            Game.Code("OOOO");
            Assert.Equal("MapAnnouncement", Game.View);
            Assert.Equal(red.StatusString(), Game.Text("Message"));
            Assert.Equal(2f, Camera.main.orthographicSize);
            Game.Click("Continue");

            Assert.Equal("PublicMessage", Game.View);
            Assert.Equal("one", Game.Text("Message"));
            Assert.Equal("Next", Game.Text("Next Text"));
            Game.Click("Next");
            Assert.Equal("two", Game.Text("Message"));
            Assert.Equal("Play", Game.Text("Next Text"));
            Game.Click("Next");

            Assert.Equal("PrivateMessage", Game.View);
            string covertAgent = Game.Text("Message");
            // Next and Back stay disabled until the cover has been pressed and released.
            Assert.Contains("[Next] (off)", MainScene.Render());
            Assert.Contains("[Back] (off)", MainScene.Render());
            MainScene.Press("Cover", true);
            MainScene.Press("Cover", false);
            Game.Click("Next");
            Assert.StartsWith("The mastermind is", Game.Text("Message"));
            Assert.Equal("Destroy message", Game.Text("Next Text"));
            // Back returns to the first page. The public messages were emptied once they had been
            // shown.
            Game.Click("Back");
            Assert.Equal(covertAgent, Game.Text("Message"));
            Assert.Empty(master.publicMessages);
            // Reading from the first page gives both pages again. Destroying the messages ends the
            // turn, which passes to Blue.
            Assert.Equal(2, Game.ReadPrivateMessages().Count);
            Assert.Same(master.players[1], Game.Agent);
        }
    }
}
