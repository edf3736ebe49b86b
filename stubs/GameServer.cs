// Stand-in for the game's server (network ghosts' commands and positions, the daily fortune),
// in-process: it records what the game sends and answers as the server would.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class GameServer
{
    /// <summary>The commands received, as "from,to,cmd".</summary>
    public static readonly List<string> Commands = new List<string>();
    /// <summary>The last position received for each name.</summary>
    public static readonly Dictionary<string, Vector3> Positions = new Dictionary<string, Vector3>();

    public static void SendCommand(string from, string to, string cmd) => Commands.Add(from + "," + to + "," + cmd);

    public static void SendPosition(string name, Vector3 position) => Positions[name] = position;

    /// <summary>
    /// Today's fortune number, 1..100 (the hundred slips of a shrine's omikuji): drawn from the
    /// date, so it is the same all day and changes from day to day.
    /// </summary>
    public static int GetKujiNumber() => new System.Random(DateTime.Today.DayOfYear + DateTime.Today.Year * 1000).Next(1, 101);

    /// <summary>Forgets everything received.</summary>
    public static void Reset()
    {
        Commands.Clear();
        Positions.Clear();
    }
}
