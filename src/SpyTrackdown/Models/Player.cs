/*
 * A ScriptableObject that holds one player's state and runs their turn as a coroutine on
 * MasterController.instance. TakeTurn clears this player's travel blocks. TurnRoutine then asks
 * for up to two actions through the CodeInput_4 view, following each with any interrupt and
 * mastermind capture, and queues a covert-agent private message. After that it runs delayed
 * executions and shows the location, public messages and private messages in that order. Each view
 * is opened with ViewController.LoadView and a callback that sets a field (viewComplete,
 * interruptMessage or actionToExec) which a polling coroutine waits on, so only one such wait
 * should be pending at a time. Card rewards from a discovery are announced when the player next
 * changes region.
 */
using System.Collections;
using System.Collections.Generic;
using SpyTrackdown.Localization;
using UnityEngine;
using SpyTrackdown.Models.Locations;
using SpyTrackdown.Pathing;
using SpyTrackdown.View;

namespace SpyTrackdown.Models
{
    public class Player : ScriptableObject
    {
        /// <summary>
        /// Replaced in place by its localized form in Init.
        /// </summary>
        public string name;

        /// <summary>
        /// When set, MastermindAttempt shows it after an action and clears it once the capture view
        /// calls back.
        /// </summary>
        public Message masterMindAttemptMessage;

        public Locations.Node location;
        public Color color;
        public AudioClip nameClip;
        public Actions.Action actionToExec;
        /// <summary>
        /// Text builders passed to the PrivateMessage view at the end of a turn, then cleared.
        /// </summary>
        public List<System.Func<string>> privateMessages = new List<System.Func<string>>();
        public bool skipTurn;
        public string interruptMessage;
        /// <summary>
        /// Each is invoked once with this player by ExecuteDelayFunctions, then the list is
        /// emptied.
        /// </summary>
        public List<System.Action<Player>> delayedExecutions = new List<System.Action<Player>>();
        public int covertAgentsDiscovered;
        /// <summary>
        /// Entries are removed from the front, one for each extra TurnRoutine started at the end of
        /// a turn; nested turns also consume the entries that remain.
        /// </summary>
        public List<bool> extraTurn = new List<bool>();

        /// <summary>
        /// Set once six or more agents are discovered; each later turn then starts by queuing a
        /// reward public message.
        /// </summary>
        private bool isGettingOneCardPerTurn;
        /// <summary>
        /// Shared between every message view and WaitForMessages: cleared before a view loads, set
        /// by that view's callback.
        /// </summary>
        private bool viewComplete;
        /// <summary>
        /// Cards earned at the latest discovery, paid out as a public message on the next region
        /// change, then reset to 0.
        /// </summary>
        private int cardAwards;

        public Localizer Local { get { return Localizer.instance; } }

        public Coroutine TakeTurn()
        {
            ClearBlocks();

            // A ScriptableObject cannot start coroutines itself, so the turn runs on the
            // MasterController instance.
            return MasterController.instance.StartCoroutine(TurnRoutine());
        }

        public void Init()
        {
            name = Local.Localize(name);
            covertAgentsDiscovered = 0;
            isGettingOneCardPerTurn = false;
            delayedExecutions.Clear();
            privateMessages.Clear();
            masterMindAttemptMessage = null;
            location = null;
        }

        IEnumerator TurnRoutine()
        {
            // A skipped turn only consumes the flag; no actions, messages or extra turns happen.
            if (skipTurn == false)
            {
                if (isGettingOneCardPerTurn == true)
                { 
                    MasterController.instance.publicMessages.Add(new Message(delegate { return Local.Localize(this, "covert_agent_discovered_all_reward"); }));
                }

                // Yielding a Coroutine suspends this routine until the nested one finishes.
                yield return RunCoroutine(WaitForAction(Local.Localize(this, "scene_text_CodeInput_first")));

                yield return ShowInterrupt();

                yield return MastermindAttempt();

                // Checked again, so a skipTurn set during the first action, interrupt or capture
                // cuts the turn to one action.
                if (skipTurn == false)
                {
                    yield return RunCoroutine(WaitForAction(Local.Localize(this, "scene_text_CodeInput_second")));

                    yield return ShowInterrupt();

                    yield return MastermindAttempt();
                }

                #region EvalPrivateMessages
                // The delegate is only stored here, so location and rankings are read when it is
                // invoked, not now. Each region's ranking lists its finders in order, so
                // cardAwards = 4 - count gives 4 to the first finder, 3 to the second and 2 after
                // two others.
                privateMessages.Add(delegate
                {
                    if (MasterController.covertAgentRankings.ContainsKey(location.region))
                    {
                        if (MasterController.covertAgentRankings[location.region].Contains(this) == false)
                        {
                            // A distance of 0 means the player is standing on the agent's node.
                            int dist = Pathfinding.instance.ShortestDistance(location.region.covertAgentLocation, location); // check dist

                            if (dist == 0)
                            {
                                covertAgentsDiscovered++;
                                cardAwards = 4 - MasterController.covertAgentRankings[location.region].Count;
                                MasterController.covertAgentRankings[location.region].Add(this); // set rank

                                return Local.Localize(new Dictionary<string, object>(){
                                     {"cardAwards", cardAwards}
                                 }, this, cardAwards == 1 ? "covert_agent_discovery_singular" : "covert_agent_discovery");
                            }
                            else
                            {
                                if (dist == 1)
                                {
                                    return Local.Localize(new Dictionary<string, object>(){
                                         {"distance", dist}
                                     }, this, "covert_agent_distance");
                                }
                                else
                                { // dist != 1
                                    return Local.Localize(new Dictionary<string, object>(){
                                         {"distance", dist}
                                     }, this, "covert_agent_distance_plural");
                                }
                            }
                        }
                        else
                        {
                            return Local.Localize(this, "covert_agent_already");
                        }
                    }
                    else if (MasterController.covertAgentRankings == null)
                    {
                        throw new UnityException("Convert Agent Rankings is null");
                    }
                    else
                    {
                        throw new UnityException("An eligible private message was not selected, this is a fatal error, contact the developer");
                    }
                });
                #endregion

                // Delayed functions run after both actions and before anything is shown.
                ExecuteDelayFunctions();

                yield return ShowPlayerLocation();

                yield return ShowPublicMessages();

                yield return ShowPrivateMessages();
                // Cleared only after the private message view has closed.
                privateMessages.Clear();

                for (int i = 0; i < extraTurn.Count; i++)
                {
                    if (extraTurn.Count > 0)
                        extraTurn.RemoveAt(0);
                    yield return RunCoroutine(TurnRoutine());
                }
            }
            else if (skipTurn == true)
            {
                skipTurn = false;
            }
            yield return null;
        }

        IEnumerator MastermindAttempt()
        {
            if (masterMindAttemptMessage != null)
            {
                // Cleared before LoadView, so a callback that fires straight away is not
                // overwritten.
                viewComplete = false;
                ViewController.LoadView("MastermindCapture", masterMindAttemptMessage, delegate
                {
                    viewComplete = true;
                    masterMindAttemptMessage = null;
                });
                yield return WaitForMessages();
            }
        }

        private void ExecuteDelayFunctions()
        {
            // A function that adds to delayedExecutions while this loop runs makes the List
            // enumerator throw.
            foreach (System.Action<Player> function in delayedExecutions)
            {
                function.Invoke(this);
            }
            delayedExecutions.Clear();
        }

        Coroutine ShowInterrupt()
        {
            // The view's callback clears interruptMessage, which ends WaitForInterruptView. With
            // no interrupt, the returned wait ends at once.
            if (string.IsNullOrEmpty(interruptMessage) == false)
            {
                Message mess = new Message(delegate { return StatusString(); }, null, GetStatusVO());
                mess.player = this;
                mess.additionalArguments = interruptMessage;

                ViewController.LoadView("MapAnnouncement", mess, delegate
                {
                    interruptMessage = null; // clear interrupt
                });
            }
            return RunCoroutine(WaitForInterruptView());
        }

        IEnumerator WaitForInterruptView()
        {
            while (string.IsNullOrEmpty(interruptMessage) == false)
            {
                yield return null;
            }
        }

        Coroutine ShowPublicMessages()
        {
            // With no public messages this returns null, which a caller's yield treats as a
            // single-frame wait.
            if (MasterController.instance.publicMessages.Count > 0)
            {
                viewComplete = false;
                ViewController.LoadView("PublicMessage", MasterController.instance.publicMessages, delegate
                {
                    viewComplete = true;
                });
                return RunCoroutine(WaitForMessages());
            }
            return null;
        }

        Coroutine ShowPlayerLocation()
        {
            viewComplete = false;
            Message mesg = new Message(delegate { return StatusString(); }, null, GetStatusVO());

            // The location's originalName is passed as the view's extra argument.
            mesg.additionalArguments = location.originalName;
            mesg.player = this;

            ViewController.LoadView("MapAnnouncement", mesg, delegate
            {
                viewComplete = true;
            });

            return RunCoroutine(WaitForMessages());
        }

        Coroutine ShowPrivateMessages()
        {
            viewComplete = false;

            ViewController.LoadView("PrivateMessage", privateMessages, delegate
            {
                viewComplete = true;
            });

            return RunCoroutine(WaitForMessages());
        }

        IEnumerator WaitForMessages()
        {
            while (viewComplete == false)
            {
                yield return null;
            }
            // Resets the flag so the next view's wait starts from false.
            viewComplete = false;
        }

        void ClearBlocks()
        {
            var blocks = MasterController.currentBlocks;
            // Keys are copied first because removing entries while enumerating a Dictionary's keys
            // throws.
            List<TravelTypes> keysToRemove = new List<TravelTypes>();
            foreach (TravelTypes t in blocks.Keys)
            {
                keysToRemove.Add(t);
            }
            foreach (TravelTypes t in keysToRemove)
            {
                if (blocks[t] == this)
                {
                    blocks.Remove(t);
                }
            }
        }

        static Coroutine RunCoroutine(IEnumerator toRun)
        {
            return MasterController.instance.StartCoroutine(toRun);
        }

        IEnumerator WaitForAction(string title)
        {
            // The callback casts whatever the view returns; anything that is not an Action leaves
            // actionToExec null, so the wait keeps polling.
            ViewController.LoadView("CodeInput_4", title, delegate (object obj)
            {
                actionToExec = obj as Actions.Action;
            });

            while (actionToExec == null)
            {
                yield return null;
            }

            actionToExec.Execute(this);
            // Cleared so the next WaitForAction waits for a fresh choice.
            actionToExec = null;
        }

        public void Move(TravelTypes t)
        {
            // A null neighbour for t leaves the player where they are.
            if (location[t] != null)
            {
                Node last = location;
                location = location[t];

                CheckForAwardCards(last, location);
            }
        }

        public void GlobalJump()
        {
            Node last = location;
            // Jumps to a random node at the greatest hop distance from the current one.
            location = Pathfinding.instance.GetRandomLongest(location);

            CheckForAwardCards(last, location);
        }

        public string GetStatusVO()
        {
            // For a name "Red", region clip "C" and zoneId 7, this yields
            // "AGENT+Red+U1+C+U-END+N7".
            return "AGENT+" + name + "+U1+" + GetRegionVO() + "+U-END+" + GetNodeVO();
        }

        public string GetNodeVO()
        {
            return "N" + location.zoneId;
        }

        public string GetRegionVO()
        {
            return Region.CountryClipNames[location.region.id];
        }

        public override string ToString()
        {
            return StatusString();
        }

        public string StatusString()
        {
            return Local.Localize(this, "player_status_report");
        }

        public void CheckForAwardCards(Node lastLoc, Node currentLoc)
        {
            // cardAwards is only nonzero after a discovery, so the payout happens on the first
            // region change after it.
            if (lastLoc.region != currentLoc.region && cardAwards != 0) //just changed regions
            {
                // Copied so the message's delegate keeps the amount after cardAwards is reset
                // below.
                int cardsToAward = cardAwards;

                MasterController.instance.publicMessages.Add(new Message(delegate
                {
                    return Local.Localize(new Dictionary<string, object>() 
                    {
                        { "lastLoc.region.name", lastLoc },
                        { "cardsToAward", cardsToAward }
                    }, this, cardsToAward == 1 ? "covert_agent_card_reward_singular" : "covert_agent_card_reward");
                }, Resources.Load<AudioClip>("takeCards"), cardsToAward == 1 ? "AGENT+" + name + "+R-END-SING+" + Region.CountryClipNames[lastLoc.region.id] : "AGENT+" + name + "+R1+N" + cardsToAward + "+R-END+" + Region.CountryClipNames[lastLoc.region.id]));

                cardAwards = 0;
            

                // Checked on every payout, so once six are reached, each later payout queues this
                // message again.
                if (covertAgentsDiscovered >= 6)
                {
                    //Grant agent a one card reward per turn for the rest of the game
                    isGettingOneCardPerTurn = true;
                    MasterController.instance.publicMessages.Add(new Message(delegate
                    {
                        return Local.Localize(this, "covert_agent_discovered_all");
                    }, Resources.Load<AudioClip>("takeCards"), string.Empty));
                }
            }
            
        }
    }
}
