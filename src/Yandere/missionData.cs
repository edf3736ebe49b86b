namespace Yandere
{
    /// <summary>Missions by number: 0 open, 1 complete, 2 reward paid. Saved with the settings.</summary>
    [System.Serializable]
    public class missionData
    {
        public int[] state = new int[20];
    }
}
