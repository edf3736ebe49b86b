// Stand-in for the phone's share sheet (an outside service of the phone's system, through which
// the game posts a picture to SNS): it records the files it was handed; nothing is posted.
using System.Collections.Generic;

public static class ShareSheet
{
    /// <summary>The files handed to the share sheet, in order.</summary>
    public static readonly List<string> Shared = new List<string>();

    public static void Share(string filePath) => Shared.Add(filePath);
}
