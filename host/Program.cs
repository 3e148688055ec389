/*
 * The console start: `dotnet run --project host -- [Scene] [--data DIR] [--player ID NAME | --guest]
 * [--lang LANGUAGE] [--screen WIDTHxHEIGHT] [--verbose]`, then one command a line on standard input
 * (see Game.Do).
 */
using System;
using System.IO;

namespace Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var settings = new Settings();
            // Options consume their following arguments through ++i. Any other word becomes the
            // scene name, and the last such word wins.
            for (int i = 0; i < args.Length; i++)
            {
                switch (args[i])
                {
                    case "--data": settings.DataFolder = args[++i]; break;
                    // --player takes two words: the ID and then the name.
                    case "--player": settings.PlayerId = args[++i]; settings.PlayerName = args[++i]; break;
                    // --guest clears only the ID; the name keeps its value.
                    case "--guest": settings.PlayerId = null; break;
                    case "--lang": settings.Language = Enum.Parse<UnityEngine.SystemLanguage>(args[++i]); break;
                    case "--screen":
                        // "720x1280" splits into width 720 and height 1280.
                        string[] size = args[++i].Split('x');
                        settings.ScreenWidth = int.Parse(size[0]);
                        settings.ScreenHeight = int.Parse(size[1]);
                        break;
                    case "--verbose": UnityEngine.Debug.Verbose = true; break;
                    default: settings.Scene = args[i]; break;
                }
            }

            Console.WriteLine(Game.Boot(settings));
            string line;
            while (!Game.Ended && (line = Console.ReadLine()) != null)
            {
                // Blank lines and lines starting with # are skipped without an echo, which also
                // keeps Do from receiving an empty command.
                if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#")) continue;
                // Each command is echoed as "> line" so the transcript pairs it with its output.
                Console.WriteLine("> " + line.Trim());
                Console.Write(Game.Do(line));
            }
            // When input ends without a quit, one is still sent, so OnApplicationQuit runs.
            if (!Game.Ended) Console.Write(Game.Do("quit"));
            return 0;
        }
    }
}
