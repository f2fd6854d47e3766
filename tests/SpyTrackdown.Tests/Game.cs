using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SpyTrackdown.Models;
using SpyTrackdown.Models.Locations;
using SpyTrackdown.View;
using TMPro;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SpyTrackdown.Tests
{
    /// <summary>
    /// Drives the Main scene as the host does: clicks, then frames until the screen is still.
    /// </summary>
    static class Game
    {
        static Game()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Path.GetTempPath(), "spytrackdown-tests-" + Guid.NewGuid()));
        }

        public static MasterController Start(int seed = 1)
        {
            UnityEngine.Random.InitState(seed);
            MainScene.Build();
            MainScene.Settle();
            return MasterController.instance;
        }

        public static Player Agent { get { return MasterController.currentPlayer; } }

        public static string View { get { return ViewController.instance.views.First(view => view.gameObject.activeSelf).name; } }

        public static string Click(params string[] names)
        {
            string screen = null;
            foreach (string name in names)
            {
                Assert.Null(MainScene.Click(name));
                screen = MainScene.Settle();
            }
            return screen;
        }

        /// <summary>
        /// Types the four symbols, then Enter.
        /// </summary>
        public static string Code(string code)
        {
            foreach (char symbol in code)
                Click(symbol.ToString());
            return Click("Enter");
        }

        public static string Text(string name)
        {
            return GameObject.Find(name).GetComponent<TextMeshProUGUI>().text;
        }

        public static Node City(string name)
        {
            return MasterController.regions.SelectMany(region => region.nodes).First(node => node.originalName == name);
        }

        /// <summary>
        /// Each private page revealed under the cover, then Next, until the messages are destroyed.
        /// </summary>
        public static List<string> ReadPrivateMessages()
        {
            List<string> pages = new List<string>();
            while (View == "PrivateMessage")
            {
                pages.Add(Text("Message"));
                MainScene.Press("Cover", true);
                MainScene.Press("Cover", false);
                Click("Next");
            }
            return pages;
        }

        /// <summary>
        /// Goes through the end-of-turn views to the next code input; returns the public and private texts.
        /// </summary>
        public static List<string> EndTurn()
        {
            List<string> texts = new List<string>();
            for (int i = 0; i < 30 && View != "CodeInput_4"; i++)
            {
                if (View == "PrivateMessage")
                    texts.AddRange(ReadPrivateMessages());
                else
                {
                    texts.Add(Text("Message"));
                    Click(View == "PublicMessage" ? "Next" : "Continue");
                }
            }
            return texts;
        }
    }
}
