namespace Yandere
{
    /// <summary>A save slot's player part: the player's money and the day.</summary>
    [System.Serializable]
    public class PlayerData
    {
        public int money;
        public int day;
    }
}
