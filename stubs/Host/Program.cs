// Stand-in for Unity's player: a console host for the Main scene. It reads one command a line, delivers it
// as Unity's input would, runs frames until the screen is still and prints the screen.
using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Reads lines until input ends or quit; --seed N seeds Random before the scene is built, blank
/// lines are skipped, a bad command or number prints the usage line, and MainScene.Settle's result
/// is printed after every other line.
/// </summary>
public static class Program
{
    const string Usage = "commands: click NAME | press NAME | release NAME | slide NAME VALUE | wait SECONDS | quit";

    public static void Main(string[] args)
    {
        int seedAt = Array.IndexOf(args, "--seed");
        if (seedAt >= 0 && seedAt + 1 < args.Length)
            UnityEngine.Random.InitState(int.Parse(args[seedAt + 1], CultureInfo.InvariantCulture));
        MainScene.Build();
        Console.WriteLine(MainScene.Settle());
        Console.WriteLine(Usage);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            int space = line.IndexOf(' ');
            string command = space < 0 ? line : line.Substring(0, space);
            string rest = space < 0 ? string.Empty : line.Substring(space + 1).Trim();
            string problem = null;
            switch (command)
            {
                case "":
                    continue;
                case "quit":
                    return;
                case "click":
                    problem = MainScene.Click(rest);
                    break;
                case "press":
                case "release":
                    problem = MainScene.Press(rest, command == "press");
                    break;
                case "slide":
                    int lastSpace = rest.LastIndexOf(' ');
                    float value;
                    if (lastSpace > 0 && float.TryParse(rest.Substring(lastSpace + 1), NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                        problem = MainScene.Slide(rest.Substring(0, lastSpace), value);
                    else
                        problem = Usage;
                    break;
                case "wait":
                    float seconds;
                    if (float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
                        FrameDriver.Run(seconds);
                    else
                        problem = Usage;
                    break;
                default:
                    problem = Usage;
                    break;
            }
            if (problem != null)
                Console.WriteLine(problem);
            Console.WriteLine(MainScene.Settle());
        }
    }
}
