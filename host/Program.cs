// dotnet run --project host [scene] [-v]
// Loads the scene (default LanguageSelect) and reads commands from stdin, one a line (see HostSession.Help).
using System;
using System.Linq;

namespace Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            // The flag may stand anywhere among the arguments; "-v" is excluded from the scene
            // choice by the next line's test.
            bool verbose = args.Contains("-v");
            // The scene is the first argument not starting with "-", so "MainScene -v" and "-v
            // MainScene" both load MainScene; with no such argument it is LanguageSelect.
            string scene = args.FirstOrDefault(a => !a.StartsWith("-")) ?? "LanguageSelect";

            var session = new HostSession { Verbose = verbose };
            Console.WriteLine(session.Load(scene));
            // A scene that quits while loading ends the run before any stdin is read.
            if (session.HasQuit) return 0;

            string line;
            while ((line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                // Blank lines and "#" lines are skipped without echo, so a command file can hold
                // comments.
                if (line.Length == 0 || line.StartsWith("#")) continue;
                Console.WriteLine("> " + line);
                Console.WriteLine(session.Execute(line));
                if (session.HasQuit)
                {
                    // A quit that did not come from a typed "quit" command is reported, so the
                    // transcript shows why reading stopped.
                    if (!line.StartsWith("quit", StringComparison.OrdinalIgnoreCase)) Console.WriteLine("the game quit (Application.Quit)");
                    break;
                }
            }
            return 0;
        }
    }
}
