/*
 * Helpers on the partial Main class. They log per-character timeline entries stamped with the game
 * clock, teleport a character and reset its location flags, read the on-screen pad states, and
 * play sounds and blood effects. They also find a nearby lover, restore the player and fill free
 * character slots with zombies. All of them share the Characters array, indexed by character
 * number below maxPlayer. Slot 2 is treated as the player, and a type of 50 or more marks the
 * non-human characters that the timeline and lover checks skip.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
namespace Yandere
{
    public partial class Main : MonoBehaviour
    {
        /// <summary>
        /// Records that no2 said text to no3. It does nothing for an out-of-range index, for a
        /// non-human on either side, or for the two filtered phrases in either language.
        /// </summary>
        public void addTimeline(int no2, int no3, string text)
        {
            if (no2 < 0 || no2 >= maxPlayer)
            {
                return;
            }
            if (no3 < 0 || no3 >= maxPlayer)
            {
                return;
            }
            if (Characters[no2].type >= 50)
            {
                return;
            }
            if (Characters[no3].type >= 50)
            {
                return;
            }
            if (text == "Can we talk?" || text == "お話しよう")
            {
                return;
            }

            if (text == "buzz-buzz" || text == "ひそひそ")
            {
                return;
            }


            // datetime counts seconds. For example, 45296 gives h = 12 and m = (45296 - 43200) /
            // 60 = 34, so the entry ends with "12:34".
            int h = (int)datetime / 3600;

            int m = ((int)datetime - h * 60 * 60) / 60;

            // Each character's log holds 20 entries (0..19). Once index 20 is reached, entries
            // shift down one, dropping the oldest, and the new entry overwrites slot 19 while the
            // index stays at 20.
            if (timeLineIndex[no2] == 20)
            {
                for (int i = 1; i <= 19; i++)
                {
                    timeLine[no2, i - 1] = timeLine[no2, i];
                }
                timeLine[no2, 19] = text + " to:" + getName(no3) + " " + h.ToString("00") + ":" + m.ToString("00");
            }
            else
            {
                // Below 20, the entry goes into the next free slot, and the index then moves on to
                // point past it.
                timeLine[no2, timeLineIndex[no2]] = text + " to:" + getName(no3) + " " + h.ToString("00") + ":" + m.ToString("00");
                timeLineIndex[no2]++;
            }
        }

        private bool isAnime(string name)
        {
            // Checks the state on animator layer 0 of ActiveCharacter, not of any character passed
            // in.
            return ActiveCharacter.anim.GetCurrentAnimatorStateInfo(0).IsName(name);
        }


        public void warp(Character cc, Vector3 pos)
        {
            // A character that is mobile with mobileNo 2 is left where it is, with none of its
            // flags reset.
            if (cc.isMobile && cc.mobileNo == 2)
            {
                return;
            }

            if (cc.isBus && cc.busName == "bus")
            {
                cc.transform.parent = null;
            }
            if (cc.isJump)
            {
                cc.isJump = false;
            }
            if (cc.anim != null)
            {
                cc.anim.SetInteger("FlyMove", 0);
            }
            if (cc.inPool && cc.type == 0)
            {
                // A type 0 character leaving the pool gets its costume and eye colour applied
                // again through costumeEyeChange. This happens before inPool is cleared, because
                // the check reads it.
                costumeEyeChange(cc.characterNo, cc.cosNo, cc.eyeColor, 0);
            }
            cc.inPool = false;
            cc.isSwim = false;
            cc.inWater = false;
            cc.inMensToilet = false;
            cc.inWomensToilet = false;
            if (cc.isMobile)
            {
                // When cc is mobile, the Mobile object is placed 0.8 units above pos instead of
                // moving the character itself.
                cc.Mobile.transform.position = pos + Vector3.up * 0.8f;
            }
            else if (cc.isSki)
            {
                // On skis, the root transform is moved so the whole hierarchy goes with it.
                cc.transform.root.transform.position = pos;
            }
            else
            {
                // Unparenting first means the character no longer follows the transform it was
                // attached to after the move.
                cc.transform.parent = null;
                cc.transform.position = pos;
            }

            // 背中に乗せている人も同時に移動する
            if (cc.isDrag != -1)
            {
                Characters[cc.isDrag].transform.position = pos;
            }
            if (cc.isDrag2 != -1)
            {
                Characters[cc.isDrag2].transform.position = pos;
            }

            // 自動操縦なら初期化
            if (Auto)
            {
                // This always acts on slot 2, whichever character was warped. The state is reset
                // before newGoal runs.
                Characters[2].state = 0;
                Characters[2].newGoal();
            }
        }

        // On-screen pads: buttonX() is true on the frame the pad went down, buttonXdown() while held.
        public bool buttonA()
        {
            return _joypadA.isPressed;
        }
        public bool buttonB()
        {
            return _joypadB.isPressed;
        }
        public bool buttonX()
        {
            return _joypadX.isPressed;
        }
        public bool buttonY()
        {
            return _joypadY.isPressed;
        }
        public bool buttonL()
        {
            return _joypadL.isPressed;
        }
        public bool buttonR()
        {
            return _joypadR.isPressed;
        }
        public bool buttonRdown()
        {
            return _joypadR.isDown;
        }
        public bool buttonXdown()
        {
            return _joypadX.isDown;
        }

        public void playSound(AudioClip au)
        {
            // The volume is read from environment.vol2 on each call, so a setting change applies
            // from the next sound. Earlier one-shots keep playing.
            audioSource.volume = environment.vol2;
            audioSource.PlayOneShot(au);
        }

        void stopSound2()
        {
            // Stops only audioSource2. Sounds started by playSound on audioSource are not
            // affected.
            audioSource2.Stop();
        }

        // Blood spurts from the hit point on the victim, with its sound, when blood is allowed.
        public void getBloodFlush(Vector3 pos, GameObject ob)
        {
            if (!BloodOk)
            {
                return;
            }
            // The effect is parented to ob so it follows the victim, and it is destroyed after 2
            // seconds.
            GameObject blood = (GameObject)Instantiate(Resources.Load("Eff_Blood_1"), pos, Quaternion.identity, ob.transform);
            Destroy(blood, 2f);
            playSound(SoundEffect1);
        }

        // no2's lover when alive, human and within 3 units of no2, else -1.
        public int getLover(int no2)
        {
            int lover = Characters[no2].lover;
            // The lover < 0 check runs first, so Characters is never indexed with -1.
            if (lover < 0 || Characters[lover] == null || Characters[lover].isDead || Characters[lover].type >= 50)
            {
                return -1;
            }
            if (Vector3.Distance(Characters[no2].transform.position, Characters[lover].transform.position) > 3.0f)
            {
                return -1;
            }
            return lover;
        }

        // The bath at home: the player is back to full health with an empty bladder.
        public void fullRestore()
        {
            Characters[2].hp = Characters[2].hpMax;
            Characters[2].urine = 0f;
        }

        // Up to num zombies ("ZomOyaji" prefab) around pos, each in a free character slot from the top.
        public void spawnZombies(int num, Vector3 pos)
        {
            // Slots are scanned from maxPlayer - 1 downward, so fewer than num zombies appear when
            // free slots run out. With maxPlayer 10 and only slots 9 and 7 empty, num 3 fills 9
            // and 7 and stops.
            for (int i = maxPlayer - 1; i >= 0 && num > 0; i--)
            {
                if (Characters[i] != null)
                {
                    continue;
                }
                GameObject ob = (GameObject)Instantiate(Resources.Load("ZomOyaji"), pos, Quaternion.identity);
                // Removing "(Clone)" leaves the object with the prefab's own name.
                ob.name = ob.name.Replace("(Clone)", string.Empty);
                ob.transform.position += getStartPos(ob, 2f);
                Character cc = ob.GetComponent<Character>();
                cc.characterNo = i;
                // Type 50 puts the zombie in the range that addTimeline and getLover ignore.
                cc.type = 50;
                Characters[i] = cc;
                CharacterObjects[i] = ob;
                num--;
            }
        }
    }
}
