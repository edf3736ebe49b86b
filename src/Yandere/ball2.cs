/*
 * Lets a thrown ball or knife hit or be caught while it is live, meaning owner holds a character
 * number. Update counts timer down and, at zero, turns on gravity and sets owner back to -1. A
 * solid collision with anything but the ground or a listed character root also turns on gravity
 * but keeps owner set. Trigger contact with a listed character root either damages it or gives it
 * the object as its held item. Start sets owner to -1, so nothing happens until owner is set to a
 * character number.
 */
using UnityEngine;
namespace Yandere
{
    public class ball2 : MonoBehaviour
    {
        /// <summary>
        /// owner is the thrower's characterNo, used as the damage source and to skip hits on the
        /// thrower; -1 means no live throw.
        /// </summary>
        public int owner;//-1w元キャラ  0～id
        /// <summary>
        /// timer is the seconds left before the throw ends; once it reaches zero it is no longer
        /// decremented.
        /// </summary>
        public float timer;
        public int zansu;
        Main main;
        // Use this for initialization
        void Start()
        {
            // Start overwrites any inspector values with a 1 second timer and no owner.
            timer = 1f;
            owner = -1;
            if (GameObject.Find("/Main"))
            {
                main = GameObject.Find("/Main").GetComponent<Main>();
            }
        }

        // Update is called once per frame
        void Update()
        {
            if (main == null)
            {
                return;
            }
            if (timer > 0f)
            {
                timer -= Time.deltaTime;
            }
            else
            {
                // When time is up the object falls and stops being a throw; with owner already -1
                // this frame check does nothing.
                if (owner != -1)
                {
                    gameObject.GetComponent<Rigidbody>().useGravity = true;
                    owner = -1;
                }
            }
        }
        void OnCollisionEnter(Collision col)
        {
            if (main == null)
            {
                return;
            }
            if (owner == -1)
            {
                return;
            }
            // Ground and character contacts keep the flight gravity-free; other solid hits, such
            // as a wall, drop the object but leave owner set until the timer ends.
            if (col.gameObject.name == "Ground")
            {
                return;
            }
            string rootName = col.gameObject.transform.root.name;
            if (rootName == "f02_h_tomoka" || rootName == "f05_h_satomi" || rootName == "p_Naoko" || rootName == "p_Sakura" || rootName == "npc" || rootName == "Sakura" || rootName == "Naoko")
            {
                return;
            }
            gameObject.GetComponent<Rigidbody>().useGravity = true;
        }
        void OnTriggerEnter(Collider other)
        {
            if (main == null)
            {
                return;
            }
            if (owner == -1)
            {
                return;//owner nasi
            }

            if (other.transform.root.name == "f02_h_tomoka" || other.transform.root.name == "f05_h_satomi" || other.transform.root.name == "p_Naoko" || other.transform.root.name == "p_Sakura" || other.transform.root.name == "npc" ||
                other.transform.root.name == "Sakura" ||
                other.transform.root.name == "Naoko"
                )
            {
                Character chara = other.transform.root.GetComponent<Character>();
                if (owner == chara.characterNo)
                {
                    return;//自分に当たる場合はキャラを無視
                }
                // A throwing knife hurts before any state check, then sticks: it turns kinematic
                // and becomes a trigger parented to the victim's root, and clearing owner stops
                // further hits.
                if (name == "ThrowingKnife")
                {//投げナイフ
                    chara.getDamage2(owner, other.name, transform.position, transform.forward, 10f, 60f);
                    gameObject.GetComponent<Rigidbody>().isKinematic = true;
                    gameObject.GetComponent<BoxCollider>().isTrigger = true;
                    gameObject.transform.parent = other.transform.root.transform;
                    owner = -1;
                    return;
                }
                // Characters in any of these seven states neither take the hit nor catch, and
                // owner stays set, so the object remains live.
                if (chara.state == (int)attack.CharacterState.gotoCapture) return;
                if (chara.state == (int)attack.CharacterState.gotoAccident) return;
                if (chara.state == (int)attack.CharacterState.escape) return;
                if (chara.state == (int)attack.CharacterState.escape2) return;
                if (chara.state == (int)attack.CharacterState.actToilet) return;
                if (chara.state == (int)attack.CharacterState.talking) return;
                if (chara.state == (int)attack.CharacterState.gotoClassRoom) return;
                // Type 50 or more takes 10 and 30 damage, and the object falls and stops being a
                // throw.
                if (chara.type >= 50)
                {//主人公
                    chara.getDamage2(owner, other.name, transform.position, transform.forward, 10f, 30f);
                    gameObject.GetComponent<Rigidbody>().useGravity = true;
                    owner = -1;
                }
                else
                {//NPC
                    //受け取る
                    chara.targetNo = owner;
                    owner = -1;
                    // Any held item is dropped first so the caught object can take the holdItem
                    // slot.
                    if (chara.holdItem != null)
                    {
                        chara.ItemDrop();
                    }
                    // Kinematic, and a trigger when it has a SphereCollider, so the carried object
                    // stops colliding physically.
                    gameObject.GetComponent<Rigidbody>().isKinematic = true;
                    if (gameObject.GetComponent<SphereCollider>())
                    {
                        gameObject.GetComponent<SphereCollider>().isTrigger = true;
                    }
                    chara.holdItem = gameObject;

                    // sball sits 0.15 above the catcher's origin instead of being equipped in the
                    // right hand.
                    if (chara.holdItem.name == "sball")
                    {
                        chara.holdItem.transform.parent = chara.transform;
                        chara.holdItem.transform.localPosition = new Vector3(0f, 0.15f, 0f);
                    }
                    else
                    {
                        chara.itemEquipRightHand(chara.holdItem, chara.playerRightHand);
                    }
                    chara.playSound(main.SoundEffect22);
                    // Catchers other than character 2 always call goCatchBall; character 2 does so
                    // only when Main.Auto is set.
                    if (chara.characterNo != 2 || Main.Auto == true)
                    {
                        chara.goCatchBall();
                    }
                }
                return;
            }
        }
    }
}
