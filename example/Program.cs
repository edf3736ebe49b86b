using System;
using System.Collections.Generic;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// Starts the game in the example scene and plays it from typed keys: one line a frame (see
    /// Scene.Frame), a number alone runs that many frames; "quit" or end of input stops. After each
    /// line it prints what the HUD shows.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            // the language the player chose: en or es on the command line, else Japanese
            Yandere.Main.English = args.Length > 0 && args[0] == "en";
            Yandere.Main.Spanish = args.Length > 0 && args[0] == "es";
            Yandere.Main.Lang = Yandere.Main.English ? 1 : Yandere.Main.Spanish ? 2 : 0;
            Scene.Build();
            Console.WriteLine("Pads: A B X Y L R (x, r held), stick: w a s d, a number: that many frames, quit.");
            Console.WriteLine(Scene.Hud());
            string line;
            while ((line = Console.ReadLine()) != null && line != "quit")
            {
                int n = int.TryParse(line, out var k) ? k : 1;
                for (int i = 0; i < n; i++) { Scene.Frame(n == 1 ? line : ""); Contacts(); }
                Console.WriteLine(Scene.Hud());
            }
        }

        static readonly HashSet<Collider> touching = new HashSet<Collider>();

        /// <summary>The host's physics: the player touches the props within 1 unit and leaves them.</summary>
        static void Contacts()
        {
            GameObject me = Yandere.Main.CharacterObjects[2];
            foreach (var c in UnityEngine.Object.FindObjectsOfType<Collider>())
            {
                if (c.gameObject == me || c.transform.root.GetComponent<Yandere.Character>()) continue;
                bool near = Vector3.Distance(c.transform.position, me.transform.position) < 1f;
                if (near && touching.Add(c)) me.SendMessage("OnTriggerEnter", c);
                else if (!near && touching.Remove(c)) me.SendMessage("OnTriggerExit", c);
            }
        }
    }
}
