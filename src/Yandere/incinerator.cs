using System.Collections.Generic;
using UnityEngine;
namespace Yandere
{
    /// <summary>
    /// state: 0 closed, 1 open, 2 burning. sw is a command carried out on the next frame:
    /// 1 close, 2 open, 3 burn. Burning shows fire for burnTime seconds and burns what lies
    /// inside (the things in its trigger; of characters only the dead, who are gone as a buried
    /// body is), then the incinerator is closed.
    /// </summary>
    public class incinerator : MonoBehaviour
    {
        public int state;
        public int sw;
        public float burnTime = 15f;
        private float timer;
        private List<Collider> inside = new List<Collider>();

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
                foreach (Collider col in inside.ToArray())
                {
                    if (!col)
                    {
                        continue;
                    }
                    // What a character holds or is made of belongs to it.
                    Character owner = col.GetComponentInParent<Character>();
                    if (owner == null)
                    {
                        Destroy(col.gameObject);
                    }
                    else if (owner.isDead && !owner.isExit)
                    {
                        Main.Characters[2].makeDeadbodyToExit(owner.characterNo);
                    }
                    // Only what the fire took leaves the list; the living stay in it.
                    if (owner == null || owner.isExit)
                    {
                        inside.Remove(col);
                    }
                }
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
            if (!inside.Contains(other))
            {
                inside.Add(other);
            }
        }

        void OnTriggerExit(Collider other)
        {
            inside.Remove(other);
        }
    }
}
