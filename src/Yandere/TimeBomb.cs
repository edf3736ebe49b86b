using UnityEngine;
namespace Yandere
{
    /// <summary>
    /// Time bomb: once triggered it counts timer down and explodes; a hit explodes it at once.
    /// </summary>
    public class TimeBomb : MonoBehaviour
    {
        public bool trigger;
        public float timer = 5f;

        void Update()
        {
            if (!trigger)
            {
                return;
            }
            timer -= Time.deltaTime;
            if (timer <= 0f)
            {
                Explore();
            }
        }

        public void Explore()
        {
            GameObject es = (GameObject)Instantiate(Resources.Load("Explosion"), transform.position, Quaternion.identity);
            Destroy(es, 2f);
            Destroy(gameObject);
        }
    }
}
