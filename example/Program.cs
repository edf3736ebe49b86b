using System;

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
            Scene.Build();
            Scene.Props();
            Yandere.Main.Characters[2].money = 3000; // the player's purse, as a saved game would hold it
            Console.WriteLine("Pads: A B X Y L R (x, r held), stick: w a s d, O: the fortune window's button, G: the Ghost window's, a number: that many frames, keys and a number: that many frames with the keys, ghost NAME: another player comes, item N: the lock-item button N, quit.");
            Console.WriteLine(Scene.Hud());
            string line;
            while ((line = Console.ReadLine()) != null && line != "quit")
            {
                // "keys N" runs N frames with the keys
                var words = line.Split(' ');
                int n = int.TryParse(words[^1], out var k) ? k : 1;
                string keys = words.Length > 1 ? words[0] : n == 1 ? line : "";
                // "ghost NAME": another player's client sends the server its position, in front of the player
                if (words[0] == "ghost" && words.Length == 2)
                {
                    var p = Yandere.Main.Characters[2].transform;
                    GameServer.SendPosition(words[1], p.position + p.forward * 0.5f);
                    keys = "";
                }
                // "item N": the setup menu's lock-item button N (accessories, hair, outfits)
                if (words[0] == "item" && words.Length == 2)
                {
                    Scene.main.setLockItems(n);
                    keys = "";
                    n = 1;
                }
                for (int i = 0; i < n; i++) { Scene.Contacts(); Scene.Frame(keys); }
                Console.WriteLine(Scene.Hud());
            }
        }
    }
}
