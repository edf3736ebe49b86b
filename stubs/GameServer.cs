// Stand-in for the game's server (network ghosts' commands and positions, the daily fortune),
// in-process: it records what the game sends and answers as the server would.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public static class GameServer
{
    /// <summary>The commands received, as "from,to,cmd".</summary>
    public static readonly List<string> Commands = new List<string>();
    /// <summary>The last position received for each name.</summary>
    static readonly Dictionary<string, Vector3> positions = new Dictionary<string, Vector3>();
    /// <summary>What each name was given last ("give,item" commands).</summary>
    static readonly Dictionary<string, string> holding = new Dictionary<string, string>();

    public static void SendCommand(string from, string to, string cmd)
    {
        Commands.Add(from + "," + to + "," + cmd);
        if (cmd.StartsWith("give,")) holding[to] = cmd.Substring(5);
    }

    public static void SendPosition(string name, Vector3 position) => positions[name] = position;

    /// <summary>
    /// The other players: a line "name,x,y,z,item" for every name that sent its position but the
    /// asker's, with the last position it sent and what it holds (empty when nothing).
    /// </summary>
    public static string GetGhosts(string asker)
    {
        var lines = new List<string>();
        foreach (var p in positions)
            if (p.Key != asker)
                lines.Add(string.Join(",", p.Key, p.Value.x.ToString(CultureInfo.InvariantCulture), p.Value.y.ToString(CultureInfo.InvariantCulture),
                    p.Value.z.ToString(CultureInfo.InvariantCulture), holding.TryGetValue(p.Key, out var item) ? item : ""));
        return string.Join("\n", lines);
    }

    /// <summary>
    /// Today's fortune slip, "number,level,wish,love,study,money": the number 1..100 (the hundred
    /// slips of a shrine) is drawn from the date, so it is the same all day; each slip has its
    /// level, 0 best .. 4 worst (10, 20, 30, 25 and 15 slips), and four ratings 1..5.
    /// </summary>
    public static string GetKuji()
    {
        int number = new System.Random(DateTime.Today.DayOfYear + DateTime.Today.Year * 1000).Next(1, 101);
        int level = number <= 10 ? 0 : number <= 30 ? 1 : number <= 60 ? 2 : number <= 85 ? 3 : 4;
        var ratings = new System.Random(number);
        return number + "," + level + "," + ratings.Next(1, 6) + "," + ratings.Next(1, 6) + "," + ratings.Next(1, 6) + "," + ratings.Next(1, 6);
    }

    /// <summary>Forgets everything received.</summary>
    public static void Reset()
    {
        Commands.Clear();
        positions.Clear();
        holding.Clear();
    }
}
