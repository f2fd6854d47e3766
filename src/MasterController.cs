/*
 * Sets up and runs a game on a map that is read from the Map text asset only while regions is
 * still null, so later games reuse the same Region objects. Init, run from Awake, builds the
 * action table. Start then calls Initialize, which clears the static turn state, places covert
 * agents and the mastermind, builds the agents from the Players asset and starts TurnLoop.
 * TurnLoop gives each agent a turn in array order, setting currentPlayer first, until gameOver is
 * set.
 */
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SpyTrackdown.Models;
using SpyTrackdown.Models.Actions;
using SpyTrackdown.Models.Locations;
using UnityEngine;
using Action = SpyTrackdown.Models.Actions.Action;

/// <summary>
/// Holds the map, the agents and the sixteen actions, sets up a game and runs the agents' turns.
/// </summary>
public class MasterController : ManagedBehaviour<MasterController>
{
    public static Player currentPlayer;
    /// <summary>
    /// A dictionary holds one value per key, so each travel type has at most one blocking agent;
    /// the same holds for traps below.
    /// </summary>
    public static Dictionary<TravelTypes, Player> currentBlocks = new Dictionary<TravelTypes, Player>();
    public static Dictionary<TravelTypes, Player> currentTraps = new Dictionary<TravelTypes, Player>();
    /// <summary>
    /// Initialize gives each region an empty list, so after it a lookup by any loaded region finds
    /// one.
    /// </summary>
    public static Dictionary<Region, List<Player>> covertAgentRankings = new Dictionary<Region, List<Player>>();

    /// <summary>
    /// Loaded once: every new game is played on the same map.
    /// </summary>
    public static List<Region> regions;

    /// <summary>
    /// Indexed by the four-symbol code read as binary, X = 1.
    /// </summary>
    public Action[] actions;
    public Player[] players;
    public List<Message> publicMessages = new List<Message>();
    public Node mastermindLocation;
    public bool gameOver;

    public override void Init()
    {
        if (regions == null)
        {
            regions = JsonConvert.DeserializeObject<List<Region>>(Resources.Load<TextAsset>("Map").text);
        }
        // The array order is the code table. OOOO reads 0 and gives SkipActionAction, XXXX reads
        // 15 and gives CaptureAction, and entries 1 to 4 follow TravelTypes from MOTORCYCLE to
        // JET.
        actions = new Action[]
        {
            ScriptableObject.CreateInstance<SkipActionAction>(),
            Motion(TravelTypes.MOTORCYCLE),
            Motion(TravelTypes.CAR),
            Motion(TravelTypes.HELICOPTER),
            Motion(TravelTypes.JET),
            ScriptableObject.CreateInstance<SearchAction>(),
            ScriptableObject.CreateInstance<PointToAction>(),
            ScriptableObject.CreateInstance<BugAgentAction>(),
            ScriptableObject.CreateInstance<PlaceTrapAction>(),
            ScriptableObject.CreateInstance<CloseRoadsAction>(),
            ScriptableObject.CreateInstance<CloseAirportsAction>(),
            ScriptableObject.CreateInstance<OpenTravelAction>(),
            ScriptableObject.CreateInstance<GlobalJumpAction>(),
            ScriptableObject.CreateInstance<ExtraTurnAction>(),
            ScriptableObject.CreateInstance<StatusReportAction>(),
            ScriptableObject.CreateInstance<CaptureAction>()
        };
    }

    private static Action Motion(TravelTypes type)
    {
        BasicMotionAction action = ScriptableObject.CreateInstance<BasicMotionAction>();
        action.type = type;
        return action;
    }

    void Start()
    {
        Initialize();
    }

    /// <summary>
    /// Stops the turns running and starts a fresh game on the same map, with new agents.
    /// </summary>
    public void Initialize()
    {
        // Ends the previous game's TurnLoop before its state is cleared, so it cannot hand a turn
        // to an agent of the old game.
        StopAllCoroutines();
        gameOver = false;
        publicMessages.Clear();
        currentBlocks.Clear();
        currentTraps.Clear();
        covertAgentRankings.Clear();
        DebugPanel.instance.Clear();
        foreach (Region region in regions)
        {
            region.InitAllNodes();
            region.PickRandomCovertAgentLocation();
            // Add throws on a key already present, and the Clear above keeps a restart from
            // meeting the last game's regions.
            covertAgentRankings.Add(region, new List<Player>());
        }
        mastermindLocation = RandomNode();
        List<Player> agents = new List<Player>();
        foreach (JToken entry in JArray.Parse(Resources.Load<TextAsset>("Players").text))
        {
            Player player = ScriptableObject.CreateInstance<Player>();
            // Fills a fresh Player from the JSON entry and runs its Init on those values. The
            // location is set afterwards, so any location the entry gives is replaced.
            JsonConvert.PopulateObject(entry.ToString(), player);
            player.Init();
            player.location = RandomNode();
            agents.Add(player);
        }
        players = agents.ToArray();
        StartCoroutine(TurnLoop());
    }

    private static Node RandomNode()
    {
        // The int overload of Random.Range excludes its upper bound, so each region is equally
        // likely to be picked whatever its size. Two agents, or an agent and the mastermind, may
        // draw the same node.
        return regions[Random.Range(0, regions.Count)].GetRandomNode();
    }

    private IEnumerator TurnLoop()
    {
        // Checked only between rounds. Once gameOver is set, the agents after the current one
        // still take their turns before the loop ends.
        while (!gameOver)
        {
            foreach (Player player in players)
            {
                currentPlayer = player;
                // Waits for what TakeTurn returns, so the next agent's turn starts only after this
                // one's finishes.
                yield return player.TakeTurn();
            }
        }
    }
}
