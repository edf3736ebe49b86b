namespace Yandere
{
    /// <summary>
    /// A save slot's relations: reputation[i * 70 + j] is character i's reputation of character j,
    /// lover[i] is character i's lover (-1 none).
    /// </summary>
    [System.Serializable]
    public class user2
    {
        public float[] reputation = new float[70 * 70];
        public int[] lover = new int[70];

        public user2()
        {
            for (int i = 0; i < lover.Length; i++)
            {
                lover[i] = -1;
            }
        }
    }
}
