/*
 * Resolves what a contact with this trigger collider does by trying branches in a fixed order,
 * with most of them returning once they act. The branches are: the rotor case, the player kicking
 * a loose prop, a free-moving object striking a character, a non-player character attacking, and
 * character 2 attacking. Melee hits need a one-shot flag: Main.FirstAttack for character 2 and for
 * prop kicks, Character.firstAttack for others. Each landed melee hit clears that flag. The rotor
 * and thrown-object branches ignore these flags. Nothing runs unless Start found a root object
 * named Main.
 */
using UnityEngine;
namespace Yandere
{
    /// <summary>
    /// Trigger handler placed on weapon, limb and thrown-object colliders; works out attacker and
    /// victim from the Character on each collider's root object and applies at most one hit per
    /// trigger entry; a kick or swing lands once per attack.
    /// </summary>
    public class attack : MonoBehaviour
    {
        /// <summary>
        /// Stays null when no root-level Main object exists, and OnTriggerEnter then does nothing
        /// at all.
        /// </summary>
        Main main;
        void Start()
        {
            firstFlag = false;
            if (GameObject.Find("/Main"))
            {
                main = GameObject.Find("/Main").GetComponent<Main>();
            }
            // rb is this collider's own Rigidbody and may be null, which turns off the
            // thrown-object branch.
            rb = GetComponent<Rigidbody>();
        }

        void OnTriggerEnter(Collider other)
        {
            if (main == null)
            {
                return;
            }
            // transform.root is the top of each hierarchy, so a weapon parented under a character
            // reports that character; a root with no Character gives null, which is how a thrown
            // object is told apart from a wielded one.
            Character attacker = gameObject.transform.root.GetComponent<Character>();
            Character victim = other.transform.root.gameObject.GetComponent<Character>();

            // Needs this collider to be named rotor and to belong to no Character, and character
            // slot 2 to be mobile with mobileNo 4; no attack flag is checked, so it can hurt on
            // every trigger entry.
            if (name == "rotor" && Main.Characters[2].isMobile && Main.Characters[2].mobileNo == 4 && victim != null && attacker == null)
            {
                Debug.Log("rotoar dead");
                victim.getDamage2(2, other.name, other.transform.position, transform.forward, 50f, 50f);
                return;
            }

            //主人公が攻撃
            if (victim == null && attacker != null && main.inAttack == true && main.FirstAttack == true)
            {
                // Only these five prop names can be kicked; any other collider without a Character
                // falls through, and every later branch needs a victim, so nothing happens.
                if (other.name == "Cola" || other.name == "water_bottle" || other.name == "Pumpkin" || other.name == "bag" || other.name == "chair")
                {
                    // Layer 0 of the attacker's Animator holds the kick states, and only the right
                    // foot or ankle counts, so any other limb touching the prop mid-kick does
                    // nothing.
                    AnimatorStateInfo state = attacker.anim.GetCurrentAnimatorStateInfo(0);
                    if (state.IsName("Kick"))
                    {
                        if (name == "RightFoot" || name == "Ankle_R")
                        {
                            // VelocityChange ignores mass: a prop kicked by an attacker facing +z
                            // gains (0, 1, 5) in velocity.
                            other.GetComponent<Rigidbody>().AddForce(attacker.transform.forward * 5f + Vector3.up, ForceMode.VelocityChange);
                            // Clearing FirstAttack stops the same kick from launching a second
                            // prop or hurting anyone.
                            main.FirstAttack = false;
                            return;
                        }
                    }
                    // Kick2 launches the prop exactly as Kick does.
                    if (state.IsName("Kick2"))
                    {
                        if (name == "RightFoot" || name == "Ankle_R")
                        {
                            other.GetComponent<Rigidbody>().AddForce(attacker.transform.forward * 5f + Vector3.up, ForceMode.VelocityChange);
                            main.FirstAttack = false;
                            return;
                        }
                    }
                }
            }

            //他キャラが投げたオブジェクトに当たった
            if (attacker == null && victim != null && rb != null)
            {
                // Only a body moved by physics can count as a thrown object here.
                if (rb.isKinematic == false)
                {
                    // Speed must be strictly above 4, so a magnitude of exactly 4 does nothing;
                    // character 2 is never hurt this way, the victim's own body must be kinematic,
                    // and rotor and foot colliders are excluded so they are not treated as
                    // projectiles.
                    if (rb.velocity.magnitude > 4f && victim.characterNo != 2 && victim.rb.isKinematic == true && name != "rotor" && name != "RightFoot"
                        && name != "Ankle_R")
                    {
                        Debug.Log(name + " v=" + rb.velocity.magnitude);
                        // Both calls name 2 as the source; only the last argument differs, 50 for
                        // a Rock and 5 for anything else.
                        if (name == "Rock")
                        {
                            victim.getDamage(2, other.name, other.transform.position, transform.forward, 15, 50f);
                        }
                        else
                        {
                            victim.getDamage(2, other.name, other.transform.position, transform.forward, 15, 5f);
                        }
                        return;
                    }
                }
            }
            //他キャラが攻撃
            if (victim != null && attacker != null && attacker.characterNo != victim.characterNo && attacker.characterNo != 2 && attacker.firstAttack == true)
            {
                // Swing3 lands from any collider, but Kick only from the foot; the return below
                // ends handling even when neither state matched and nothing was hurt.
                AnimatorStateInfo state = attacker.anim.GetCurrentAnimatorStateInfo(0);
                if (state.IsName("Swing3"))
                {
                    victim.getDamage2(attacker.characterNo, other.name, other.transform.position, transform.forward, 13f, 70f);
                    attacker.firstAttack = false;
                }
                else if (state.IsName("Kick"))
                {
                    if (name == "RightFoot" || name == "Ankle_R")
                    {
                        victim.getDamage2(attacker.characterNo, other.name, other.transform.position, transform.forward, 13f, 10f);
                        attacker.firstAttack = false;
                    }
                }
                return;
            }
            //主人公側が攻撃
            if (victim != null && attacker != null &&
                attacker.characterNo != victim.characterNo && main.inAttack == true && main.FirstAttack == true && attacker.characterNo == 2)
            {
                AnimatorStateInfo state = attacker.anim.GetCurrentAnimatorStateInfo(0);
                // Layer 3 holds the weapon swings and layer 0 the kicks; checks run Swing2,
                // Swing3, Kick, Kick2, Swing, and the first match decides the hit.
                AnimatorStateInfo state3 = attacker.anim.GetCurrentAnimatorStateInfo(3);
                Debug.Log("attack name=" + name);

                if (state3.IsName("Swing2") && attacker.holdItem != null)
                {
                    // The branch already requires characterNo 2, so each weapon hit here also
                    // triggers getBloodFlush on the victim's root.
                    if (attacker.characterNo == 2)
                    {
                        main.getBloodFlush(other.transform.position, other.transform.root.gameObject);
                    }
                    victim.getDamage2(attacker.characterNo, other.name, other.transform.position, transform.forward, 13f, 80f);
                    main.FirstAttack = false;
                    return;
                }
                if (state3.IsName("Swing3") && attacker.holdItem != null)
                {
                    if (attacker.characterNo == 2)
                    {
                        main.getBloodFlush(other.transform.position, other.transform.root.gameObject);
                    }
                    victim.getDamage2(attacker.characterNo, other.name, other.transform.position, transform.forward, 13f, 70f);

                    main.FirstAttack = false;
                    return;
                }
                if (state.IsName("Kick"))
                {
                    if (name == "RightFoot" || name == "Ankle_R")
                    {
                        // Victims on their way to the karate club are left alone by kicks.
                        if (victim.state == (int)CharacterState.toKarateClub)
                        {
                            return;
                        }
                        if (attacker.characterNo == 2)
                        {
                            main.getBloodFlush(other.transform.position, other.transform.root.gameObject);
                        }
                        // On iOS a victim whose type is below 50 takes a kick with 13 and 0, ahead
                        // of the club check.
                        if (Main.iOS && victim.type < 50)
                        {
                            victim.getDamage2(attacker.characterNo, other.name, other.transform.position, transform.forward, 13f, 0f);
                            main.FirstAttack = false;
                            return;
                        }
                        // clubNo 4 raises the kick to 20 and 6, against the default 16 and 3.
                        if (attacker.clubNo == 4)
                        {
                            victim.getDamage2(attacker.characterNo, other.name, other.transform.position, transform.forward, 20f, 6f);
                            main.FirstAttack = false;
                            return;
                        }
                        victim.getDamage2(attacker.characterNo, other.name, other.transform.position, transform.forward, 16f, 3f);
                        main.FirstAttack = false;
                        return;
                    }
                }
                if (state.IsName("Kick2"))
                {
                    if (name == "RightFoot" || name == "Ankle_R")
                    {
                        // Like the Kick case this returns without clearing FirstAttack, so the
                        // same kick can still land on someone else.
                        if (victim.state == (int)CharacterState.toKarateClub)
                        {
                            return;
                        }
                        if (attacker.characterNo == 2)
                        {
                            main.getBloodFlush(other.transform.position, other.transform.root.gameObject);
                        }
                        if (Main.iOS && victim.type < 50)
                        {
                            victim.getDamage2(attacker.characterNo, other.name, other.transform.position, transform.forward, 13f, 0f);
                            main.FirstAttack = false;
                            return;
                        }
                        // Kick2 is heavier: 30 and 150 with clubNo 4, 30 and 100 otherwise, still
                        // 13 and 0 on iOS.
                        if (attacker.clubNo == 4)
                        {
                            victim.getDamage2(attacker.characterNo, other.name, other.transform.position, transform.forward, 30f, 150f);
                            main.FirstAttack = false;
                            return;
                        }
                        victim.getDamage2(attacker.characterNo, other.name, other.transform.position, transform.forward, 30f, 100f);
                        main.FirstAttack = false;
                        return;
                    }
                }
                // Swing needs a held item and uses the same 13 and 80 as Swing2.
                if (state3.IsName("Swing") && attacker.holdItem != null)
                {
                    Debug.Log("attack2");
                    if (attacker.characterNo == 2)
                    {
                        main.getBloodFlush(other.transform.position, other.transform.root.gameObject);
                    }
                    victim.getDamage2(attacker.characterNo, other.name, other.transform.position, transform.forward, 13f, 80f);
                    main.FirstAttack = false;
                    return;
                }
            }
        }
        private bool firstFlag;
        private Rigidbody rb;

        /// <summary>
        /// Integer values are compared against Character.state after a cast; they are not in
        /// declaration order, e.g. gotoClassRoom is 11 while toKarateClub is 25, so only the
        /// explicit numbers matter.
        /// </summary>
        internal enum CharacterState
        {
            freetime = 0,
            escape = 1,
            escape2 = 2,
            gotoAccident = 3,
            gotoCapture = 4,
            gotoLocker = 5,
            gotoLocker2 = 6,
            gotoGate = 7,
            gotoGate2 = 8,
            toTennisClub = 9,
            toSwimmingClub = 10,
            toGameClub = 23,
            toKarateClub = 25,
            toBaskeClub = 29,
            gotoClassRoom = 11,
            gotoSchool = 12,
            afterSchool = 13,
            finStudy = 14,
            finStudyAll = 15,
            allSchoolMeetings = 30,
            physicalMeasure = 31,
            gotoShop = 16,
            waitShop = 17,
            gotoShop2 = 26,
            waitShop2 = 27,
            attack = 28,
            actToilet = 18,
            talking = 19,
            FollowMe = 20,
            Call = 21,
            zombie = 22,
            home = 24,
            home2 = 32,
            idle = 99
        };


    }
}
