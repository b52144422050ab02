using System;
using System.IO;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// The Unity player's part: builds each scene the scripts load by name, runs the frame loop, and
    /// reads one command a line from standard input; after each it prints what the game did.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            string prefs = "game.prefs";
            for (int i = 0; i + 1 < args.Length; i++) if (args[i] == "--prefs") prefs = args[i + 1];
            Driver.Boot(prefs);
            Print();
            string line;
            while (!StandIn.QuitRequested && (line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                Console.WriteLine("> " + line);
                try
                {
                    string output = Driver.Command(line);
                    if (output == null) break;
                    if (output.Length > 0) Console.Write(output);
                }
                catch (Exception e) { Console.WriteLine("error: " + e.Message); }
                Print();
                Driver.SavePrefs();
            }
            Driver.SavePrefs();
            return 0;
        }

        static void Print()
        {
            foreach (string e in StandIn.Drain()) Console.WriteLine("  " + e);
        }
    }
}
