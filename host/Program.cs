// The console player: loads the first scene (Luncher), then reads one command a line from
// standard input until it ends, `quit` is typed, or the game quits.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            Console.OutputEncoding = System.Text.Encoding.UTF8;
            Scenes.Registry.RegisterAll();
            SceneManager.LoadScene("Luncher");
            StandInEngine.Step();
            string line;
            while (!StandInEngine.QuitRequested && (line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                if (line == "quit") break;
                try { Console.Write(Player.Run(line)); }
                catch (Exception e) { Console.WriteLine("! " + e.Message); }
            }
            return 0;
        }
    }
}
