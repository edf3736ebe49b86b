namespace Yandere
{
    /// <summary>
    /// The player's settings, saved under "env" by Main.envSave and loaded when Main wakes.
    /// </summary>
    [System.Serializable]
    public class envData
    {
        public int uniform;                       // girls' uniform: 0 school ... 4 mixed ... 7
        public int uniform2;                      // boys' uniform, the same numbering
        public bool outline = true;               // toon outlines on
        public float vol2 = 1f;                   // sound effect volume
        public string userName = string.Empty;    // the player's own name; empty uses the name tables
        public int playCount;
        public int ghostMax = 3;                  // network ghosts shown, 0 none
        public int[] email = new int[70];         // 1 once SNS contacts are exchanged with that character
        public long kujiTimer2;                   // seconds since 1970 when the next lottery can be bought
    }
}
