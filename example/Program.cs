using System;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// The start: does what the Unity player does for the game. Registers the scenes, loads the logo scene, then
    /// reads commands from standard input, one a line, runs the frames they ask for and prints what they print.
    /// A file piped in is echoed line by line, so the output reads as a session, and gets a fixed random seed, so it
    /// plays the same each time; a typed session keeps the engine's own unseeded generator.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            bool echo = System.Console.IsInputRedirected;
            if (echo) UnityEngine.Random.InitState(1);

            Scenes.Register();
            Engine.LoadScene(Scenes.Logo);
            Commands commands = new Commands();
            if (!echo) System.Console.WriteLine("Commands: wait S, click NAME, buttons, tap X Y, swipe DX, stick X Y, stick release, power press|release, show, quit");
            string line;
            while (!commands.Quit && (line = System.Console.ReadLine()) != null)
            {
                if (echo) System.Console.WriteLine("> " + line);
                System.Console.Write(commands.Execute(line));
            }
        }
    }
}
