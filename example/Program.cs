using System;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// Does the host's part: builds the scene, runs frames, maps typed keys to the game's input
    /// and prints what the HUD shows. One line of keys per frame; "quit" or end of input stops.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            Scene.Build();
            Console.WriteLine("Keys per line, then Enter: one frame. quit: stop.");
            string line;
            while ((line = Console.ReadLine()) != null && line != "quit")
            {
                Scene.Frame(line);
                Console.WriteLine(Scene.Hud());
            }
        }
    }
}
