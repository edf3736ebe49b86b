using UnityEngine;
namespace Yandere
{
    /// <summary>
    /// Mine: once triggered, safetyTimer counts down; after that any contact explodes it.
    /// </summary>
    public class Mime : MonoBehaviour
    {
        public bool trigger;
        public float safetyTimer = 3f;

        void Update()
        {
            if (trigger && safetyTimer > 0f)
            {
                safetyTimer -= Time.deltaTime;
            }
        }

        void OnTriggerEnter(Collider other)
        {
            Explore();
        }

        // Does nothing while the mine is still arming.
        public void Explore()
        {
            if (safetyTimer > 0f)
            {
                return;
            }
            GameObject es = (GameObject)Instantiate(Resources.Load("Explosion"), transform.position, Quaternion.identity);
            Destroy(es, 2f);
            Destroy(gameObject);
        }
    }
}
