/*
 * Moves a projectile along fw by its transform and destroys it after 16 seconds. On trigger
 * contact it passes through a list of named objects and five character roots. Otherwise it
 * detonates bombs and mines, damages npc, Sakura or Naoko roots, or knocks ZomOyaji_head. Any
 * other contact removes it and spawns an Explosion. firstFlag keeps each of those effects to one,
 * since some paths leave the bullet alive for another 0.2 seconds. fw, owner and damage are public
 * and are not set by Start.
 */
using UnityEngine;
namespace Yandere
{
    public class bullet : MonoBehaviour
    {
        private float timer;
        private GameObject ps;
        /// <summary>
        /// Not normalized here, so its length scales the 22 units per second, e.g. a length of 2
        /// gives 44.
        /// </summary>
        public Vector3 fw;
        public int owner;
        public float damage;
        private bool firstFlag;
        public bullet()
        {
        }


        private Vector3 shootPos;
        Main main;
        void Start()
        {
            // Records where character object 2 stands when the bullet starts; the range check
            // later measures from here, not from the bullet's own spawn point.
            shootPos = Main.CharacterObjects[2].transform.position;
            firstFlag = true;
            timer = 16.0f;
            if (GameObject.Find("/Main"))
            {
                main = GameObject.Find("/Main").GetComponent<Main>();
            }
        }

        // Update is called once per frame
        void Update()
        {
            // Each frame moves fw*22*deltaTime, e.g. fw (0,0,1) at 0.02 s per frame moves 0.44
            // units.
            this.gameObject.transform.position += fw * Time.deltaTime * 22f;
            if (timer > 0f)
            {
                timer -= Time.deltaTime;
            }
            else
            {
                Destroy(this.gameObject);
            }
        }



        void OnTriggerEnter(Collider other)
        {
            // These names pass through untouched: effects, casings, other bullets, gun models and
            // water or pool colliders.
            if (other.name == "Explosion(Clone)")
            {
                return;
            }
            if (other.name == "GunFire(Clone)")
            {
                return;
            }
            if (other.name == "cartridge")
            {
                return;
            }
            if (other.name == "Bullet")
            {
                return;
            }
            if (other.name == "Ak-47")
            {
                return;
            }
            if (other.name == "UZI")
            {
                return;
            }
            if (other.name == "Shotgun")
            {
                return;
            }
            if (other.name == "M4_Rifle")
            {
                return;
            }
            if (other.name == "M4_Rifile2")
            {
                return;
            }
            if (other.name == "Pistol")
            {
                return;
            }

            if (other.name == "swimCollider")
            {
                return;
            }
            if (other.name == "waterCollider")
            {
                return;
            }
            if (other.name == "poolInTrigger")
            {
                return;
            }
            if (other.name == "poolNavMesh")
            {
                return;
            }



            GameObject root = other.gameObject.transform.root.gameObject;
            // Bullets never hit colliders under these roots.
            if (root.name == "f02_h_tomoka" || root.name == "f05_h_satomi" || root.name == "m01_h_satosi" || root.name == "p_Naoko" || root.name == "p_Sakura")
            {
                return;
            }
            if (firstFlag)
            {
                // A bomb or mine is set off and the bullet is removed at once, with no explosion
                // prefab spawned here.
                if (other.name == "TimeBomb" || other.name == "BigTimeBomb")
                {
                    other.GetComponent<TimeBomb>().Explore();
                    Destroy(this.gameObject);
                    firstFlag = false;
                    return;
                }
            }
            if (firstFlag)
            {
                if (other.name == "Mine" || other.name == "BigMine")
                {
                    Mime mine = other.GetComponent<Mime>();
                    mine.safetyTimer = 0f;
                    mine.Explore();
                    Destroy(this.gameObject);
                    firstFlag = false;
                    return;
                }
            }

            // A shield collider skips this branch and falls through to the explosion at the end.
            if (firstFlag && other.name != "shield")
            {
                if (root.name == "npc" || root.name == "Sakura" || root.name == "Naoko")
                {
                    Character character = root.GetComponent<Character>();
                    // A mobile character takes no damage and the bullet keeps flying with
                    // firstFlag still set.
                    if (character.isMobile == true)
                    {
                        return;
                    }
                    character.timer3 = 0f;
                    // From 30 or more units from the recorded shooter position getDamage2b is
                    // used, else getDamage2, e.g. 29.9 uses getDamage2; both pass damage for the
                    // two numeric arguments.
                    float distance = Vector3.Distance(shootPos, root.transform.position);
                    if (distance >= 30f)
                    {
                        Debug.Log("隠密");
                        character.getDamage2b(owner, other.name, transform.position, transform.forward, damage, damage);
                    }
                    else
                    {
                        character.getDamage2(owner, other.name, transform.position, transform.forward, damage, damage);
                    }
                    firstFlag = false;
                    // The bullet lives 0.2 s more; firstFlag is cleared, but any other collider it
                    // touches in that window still reaches the explosion at the end.
                    Destroy(this.gameObject, 0.2f);
                    return;
                }
            }
            if (firstFlag && other.name == "ZomOyaji_head")
            {
                // The head gets 5 forward and 5 up in velocity regardless of its mass; the sound
                // plays only when Main.BloodOk is set.
                other.GetComponent<Rigidbody>().AddForce(transform.forward * 5f + Vector3.up * 5f, ForceMode.VelocityChange);
                firstFlag = false;
                Destroy(this.gameObject, 0.2f);
                if (Main.BloodOk)
                {
                    main.playSound(main.SoundEffect6);
                }
                return;
            }
            // Any contact not handled above removes the bullet and spawns the Explosion prefab 0.2
            // units back along its forward axis, removed after 2 seconds.
            Destroy(this.gameObject);
            ps = (GameObject)Resources.Load("Explosion");
            GameObject explosion = Instantiate(ps, this.transform.position - this.transform.forward * 0.2f, transform.rotation);
            Destroy(explosion, 2f);
        }
    }
}
