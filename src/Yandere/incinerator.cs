using System.Collections.Generic;
using UnityEngine;
namespace Yandere
{
    /// <summary>
    /// state: 0 closed, 1 open, 2 burning. sw is a command carried out on the next frame:
    /// 1 close, 2 open, 3 burn. Burning shows fire for burnTime seconds and burns what lies
    /// inside (the things in its trigger, not characters), then the incinerator is closed.
    /// </summary>
    public class incinerator : MonoBehaviour
    {
        public int state;
        public int sw;
        public float burnTime = 15f;
        private float timer;
        private List<GameObject> inside = new List<GameObject>();

        void Update()
        {
            if (sw == 1)
            {
                state = 0;
            }
            else if (sw == 2)
            {
                state = 1;
            }
            else if (sw == 3)
            {
                state = 2;
                timer = burnTime;
                GameObject eff = (GameObject)Instantiate(Resources.Load("Eff_Fire_Fix"), transform.position, Quaternion.identity);
                Destroy(eff, burnTime);
                foreach (GameObject obj in inside)
                {
                    Destroy(obj);
                }
                inside.Clear();
            }
            sw = 0;

            if (state == 2)
            {
                timer -= Time.deltaTime;
                if (timer <= 0f)
                {
                    state = 0;
                }
            }
        }

        void OnTriggerEnter(Collider other)
        {
            GameObject obj = other.transform.root.gameObject;
            if (obj.GetComponent<Character>() == null && !inside.Contains(obj))
            {
                inside.Add(obj);
            }
        }

        void OnTriggerExit(Collider other)
        {
            inside.Remove(other.transform.root.gameObject);
        }
    }
}
