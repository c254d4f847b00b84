using System;
using System.IO;
using UnityEngine;

namespace Host
{
    // The start: registers the scenes, loads the first, then reads commands from standard input or from the file
    // named as the argument.
    public static class Program
    {
        public static int Main(string[] args)
        {
            // A player runs in its own folder, where its data files are; the prefs stay where the host was started.
            if (Environment.GetEnvironmentVariable("PLAYERPREFS_PATH") == null)
                Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", Path.GetFullPath("playerprefs.txt"));
            TextReader input = args.Length > 0 ? File.OpenText(args[0]) : Console.In;
            Environment.CurrentDirectory = AppContext.BaseDirectory;
            Engine.LoadPrefs();
            Start();
            bool echo = args.Length > 0 || Console.IsInputRedirected;
            string line;
            while (!Engine.QuitRequested && (line = input.ReadLine()) != null)
            {
                if (echo && line.Trim().Length > 0)
                    Console.WriteLine("> " + line);
                Commands.Run(line);
            }
            if (!Engine.QuitRequested)
                Application.Quit();
            return 0;
        }

        // What Unity does when the player opens the game: the build's scenes, the first one loaded, one frame.
        public static void Start()
        {
            Scenes.Register();
            Engine.LoadScene("MainMenuScene");
            Engine.Step();
        }
    }
}
