using System.Collections;
using UnityEngine;

namespace Yandere
{
    public partial class Character : MonoBehaviour
    {
        void setPartsCollider(string name, Rigidbody parent, bool flag)
        {
            // The name must match some descendant, or the AddComponent call below throws on a null
            // object.
            GameObject part = FindDeep(gameObject, name);

            // Branches match substrings, so order matters: a name containing "Head" gets only a
            // sphere; every other name gets a capsule whose defaults the part branches below
            // overwrite.
            if (name.IndexOf("Head") >= 0)
            {
                part.AddComponent(typeof(SphereCollider));
                part.GetComponent<SphereCollider>().center = new Vector3(0, 0.1f, 0);
                part.GetComponent<SphereCollider>().radius = 0.1f;
                part.GetComponent<SphereCollider>().isTrigger = flag;
            }
            else
            {
                part.AddComponent(typeof(CapsuleCollider));
                // Capsule direction 0 is the local X axis, 1 is Y and 2 is Z.
                part.GetComponent<CapsuleCollider>().direction = 0;
                part.GetComponent<CapsuleCollider>().height = 0.2f;
                part.GetComponent<CapsuleCollider>().radius = 0.1f;
                part.GetComponent<CapsuleCollider>().isTrigger = flag;

            }
            // "RightForeArm" contains "ForeArm" but not "RightArm", and "RightUpLeg" contains
            // "UpLeg" but not "RightLeg", so each limb lands in one branch only.
            if (name.IndexOf("RightArm") >= 0 || name.IndexOf("LeftArm") >= 0)
            {
                part.GetComponent<CapsuleCollider>().height = 0.2f;
                part.GetComponent<CapsuleCollider>().radius = 0.06f;
            }
            else if (name.IndexOf("ForeArm") >= 0)
            {
                part.GetComponent<CapsuleCollider>().height = 0.3f;
                part.GetComponent<CapsuleCollider>().radius = 0.07f;
            }
            else if (name.IndexOf("UpLeg") >= 0)
            {
                part.GetComponent<CapsuleCollider>().direction = 1;

                // The center is half the height, so the capsule runs from the joint down to -0.318
                // on Y instead of straddling it.
                part.GetComponent<CapsuleCollider>().center = new Vector3(0, -0.159f, 0);
                part.GetComponent<CapsuleCollider>().height = 0.318f;
                part.GetComponent<CapsuleCollider>().radius = 0.095f;
            }
            else if (name.IndexOf("RightLeg") >= 0 || name.IndexOf("LeftLeg") >= 0)
            {
                part.GetComponent<CapsuleCollider>().direction = 1;
                // The leg capsule spans Y +0.1 to -0.3 (center -0.1, half height 0.2).
                part.GetComponent<CapsuleCollider>().center = new Vector3(0, -0.1f, 0);
                part.GetComponent<CapsuleCollider>().height = 0.4f;
                part.GetComponent<CapsuleCollider>().radius = 0.08f;
            }
            else if (name.IndexOf("RightFoot") >= 0 || name.IndexOf("LeftFoot") >= 0)
            {
                part.GetComponent<CapsuleCollider>().direction = 2;
                part.GetComponent<CapsuleCollider>().height = 0.3f;
                part.GetComponent<CapsuleCollider>().radius = 0.04f;
                part.GetComponent<CapsuleCollider>().center = new Vector3(0, -0.04f, 0.03f);
            }
        }

        //制服かどうか
        public bool isUniform(int no2)
        {
            //杏男子
            if (Main.Characters[no2].sex == 0 && Main.Characters[no2].model == 0)
            {
                // Male model 0: the listed costume numbers plus 13 to 23 inclusive count as
                // uniform.
                if (Main.Characters[no2].cosNo == 0 || Main.Characters[no2].cosNo == 1 || Main.Characters[no2].cosNo == 8 ||
                    Main.Characters[no2].cosNo == 9 || Main.Characters[no2].cosNo == 10 ||
                    Main.Characters[no2].cosNo == 30 || Main.Characters[no2].cosNo == 31 ||
                    Main.Characters[no2].cosNo == 36 || Main.Characters[no2].cosNo == 37 || Main.Characters[no2].cosNo == 38 ||
                    Main.Characters[no2].cosNo == 39 || Main.Characters[no2].cosNo == 25 ||
                    (Main.Characters[no2].cosNo >= 13 && Main.Characters[no2].cosNo <= 23))
                {
                    return true;
                }
            }
                //emoteエイク男子
                if (Main.Characters[no2].sex == 0 && Main.Characters[no2].model == 1)
                {
                // Male model 1 uses a different list than model 0, for example 8 here is not a
                // uniform.
                if (Main.Characters[no2].cosNo == 0 || Main.Characters[no2].cosNo == 1 || Main.Characters[no2].cosNo == 9 ||
                    Main.Characters[no2].cosNo == 10 || Main.Characters[no2].cosNo == 11 ||
                    Main.Characters[no2].cosNo == 30 || Main.Characters[no2].cosNo == 31 ||
                    Main.Characters[no2].cosNo == 33 || Main.Characters[no2].cosNo == 34 ||
                                     Main.Characters[no2].cosNo == 35 || Main.Characters[no2].cosNo == 36 || Main.Characters[no2].cosNo == 25
                                     || (Main.Characters[no2].cosNo >= 13 && Main.Characters[no2].cosNo <= 23))
                {
                    return true;
                }
            }
            // Female characters use one list for every model; any other sex or male model returns
            // false. no2 must be a valid index into Main.Characters.
            if (Main.Characters[no2].sex == 1)
            {
                if (Main.Characters[no2].cosNo == 0 || Main.Characters[no2].cosNo == 6 || Main.Characters[no2].cosNo == 7 || Main.Characters[no2].cosNo == 8 ||
                    Main.Characters[no2].cosNo == 9 || Main.Characters[no2].cosNo == 10)
                {                                                                                                   
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Substring match on the name. Returns the first hit in GetComponentsInChildren order,
        /// which includes self and skips inactive objects. Returns null when nothing matches.
        /// </summary>
        static GameObject FindDeep(GameObject self, string name)
        {
            Transform[] transforms = self.GetComponentsInChildren<Transform>();
            foreach (Transform transform in transforms)
            {
                if (transform.name.IndexOf(name) >= 0)
                {
                    return transform.gameObject;
                }
            }
            return null;
        }

        /// <summary>
        /// Same search as FindDeep but the name must match exactly.
        /// </summary>
        static GameObject FindDeep2(GameObject self, string name)
        {
            
            Transform[] transforms = self.GetComponentsInChildren<Transform>();
            foreach (Transform transform in transforms)
            {
                if (transform.name == name)
                {
                    return transform.gameObject;
                }
            }
            return null;
        }
        //状態
        enum CharacterState
        {
            /// <summary>
            /// Members without a number take the previous value plus one (catchball is 48, reimu is
            /// 42, physicalMeasure is 31), so a new unnumbered member can silently reuse an
            /// existing number.
            /// </summary>
            freetime = 0,
            //逃げる
            escape,
            escape2,
            //カウンセリング室へ
            gotoAccident,
            //CGのシーンへ
            gotoCapture,
            //イベント発生地下室
            basement = 47,
            //イベント発生 玉拾い
            catchball,
            //健康カード置き場
            gotoLocker = 5,
            gotoLocker2,
            //部活動1テニス部
            toTennisClub = 9,
            toSwimmingClub,
            toGameClub = 23,
            //空手
            toKarateClub = 25,
            toBaskeClub = 29,
            toMusicClub = 43,
            toSoccerClub = 44,
            toCookingClub = 45,
            toGardeningClub=46,
            //門へ
            gotoGate = 7,
            gotoGate2,
            //教室へ
            gotoClassRoom = 11,
            //下駄箱へ
            gotoSchool,
            //放課後
            afterSchool,
            finStudy,
            finStudyAll,
            library = 38,
            council,
            sea,
            bad,
            reimu,
            actToilet = 18,
            mensToilet=37,
            //全校集会
            allSchoolMeetings = 30,
            //身体計測
            physicalMeasure,
            //商店へ行く
            gotoShop = 16,
            waitShop = 17,
            gotoShop2 = 26,
            waitShop2 = 27,
            //カフェ
            cafe = 34,
            cafeMaid = 35,
            //攻撃
            attack = 28,
            //会話
            talking = 19,
            FollowMe=20,
            Call=21,
            //部長がゾンビになる
            zombie=22,
            //家へ帰る
            home=24,
            home2 = 32,
            zombie2=36,
            //外へ出る
            sakura = 33,

            idle = 99,
        }
        //状態関係の情報
        struct stateInfo
        {
            public int state;
            public Vector3 goalPos;
            public GameObject goal;
            public int goalNo;
        }

        void updateEmotionFace()
        {

        }

        /// <summary>
        /// emotionFace codes: 0 normal, 1 angry, 2 scared, 3 dead.
        /// </summary>
        void DeadFace()
        {
            emotionFace = 3;
            
        }
        void AngryFace()
        {
            emotionFace = 1;
        }
        void ScaredFace()
        {
            emotionFace = 2;
        }
        void NormalFace()
        {
            emotionFace = 0;
        }

        void NormalFace0()
        {
            
        }
        void AngryFace0()
        {
            
        }
        void ScaredFace0()
        {
           
        }
        void DeadFace0()
        {
            
        }
        void JoyFace(int no2){
         }
        void SadFace(int no2)
        {
        }

        /// <summary>
        /// Only direct children are checked; the first exact match is toggled, and nothing happens
        /// if none matches.
        /// </summary>
        static void SetActive(GameObject parent, string name,bool b)
        {
            foreach (Transform tf in parent.transform)
            {
                if (tf.name == name)
                {
                    tf.gameObject.SetActive(b);
                    return;
                }
            }
        }

        public void playSound(AudioClip au)
        {
            audioSource.volume = main.environment.vol2;
            // Sounds are dropped when the camera is 20 or more units away. Volume is reread on
            // each call, so setting changes apply.
            if (distCamera < 20.0f)
            {
                audioSource.PlayOneShot(au);
            }
          }
        public void playSoundLoop(AudioClip au)
        {
            audioSource.volume = main.environment.vol2;
            // No distance check here. loop stays true after stopSound until something resets it.
            audioSource.loop = true;
            audioSource.clip = au;
            audioSource.Play();
        }
        public void stopSound()
        {
            audioSource.Stop();
        }

        void bug(int a)
        {
            Debug.Log("Bug exist "+a);
         }
        bool isFoods(GameObject ob)
        {
            for (int i = 0; i < foods.Length; i++)
            {
                if(ob==null)return false;
                // Index 13 of foods never counts as food even if the name matches; a null object,
                // or an empty foods array, gives false.
                if (ob.name == foods[i]&&i!=13)
                {
                    return true;
                }
            }
            return false;
        }
        //水分回復
        bool isDrink(GameObject ob)
        {
            if(ob==null)return false;
            // Names must match exactly and case-sensitively.
            if (  (ob.name == "Cola") ||
                (ob.name == "water_bottle") ||
                  (ob.name == "Milk"))
            {
                return true;
            }
            return false;
        }


        /// <summary>
        /// Both ranges are inclusive: 2 and 20 are true, while 11 and 15 are false.
        /// </summary>
        bool isBuyFood(int num)
        {
            if (num >= 2 && num <= 10)
            {
                return true;
            }
            if (num >= 16 && num <= 20)
            {
                return true;
            }
            return false;
        }

        //HUD (only the player has these texts)
        public void showActionText(string text)
        {
            ActionText.text = text;
        }
        public void showActionText1(string text)
        {
            ActionText1.text = text;
        }
        public void showActionText2(string text)
        {
            ActionText2.text = text;
        }
        public void showActionStatic(string text)
        {
            ActionStatic.text = text;
        }
        /// <summary>
        /// The game message stays for 5 s; Update clears it when mesTimer runs out.
        /// </summary>
        public void showMessage(string text)
        {
            gameMessage.text = text;
            mesTimer = text == string.Empty ? 0f : 5f;
        }

        /// <summary>
        /// Speech bubble for 3 s (Update hides it). What is said to the partner goes into the
        /// timeline. preTalkText keeps the text for setupNPC, as a character not yet set up has
        /// no bubble.
        /// </summary>
        public void showTalkText(string text)
        {
            preTalkText = text;
            ballonTalkTimer = text == string.Empty ? 0f : 3f;
            if (text != string.Empty)
            {
                main.addTimeline(characterNo, talkingNo, text);
            }
            if (fukidasi == null)
            {
                return;
            }
            fukidasi.text = text;
            FukidasiImage.enabled = text != string.Empty;
            Fukidasi.SetActive(text != string.Empty);
        }

        //名札
        public void UpdateStatusName()
        {
            StatusText.text = StatusTextOutline.text = "#" + (characterNo + 1) + " " + getName(characterNo);
            StatusText.color = Color.white;
        }

        /// <summary>
        /// Hats, cat ears, headphones, ribbons ... sit on the head (a scarf on the neck) with the
        /// local offset they have.
        /// </summary>
        public void AcceEquip(GameObject ob)
        {
            ob.transform.SetParent((ob.name == "scarf" ? playerNeck : playerHead).transform, false);
            holdFixed(ob);
        }

        public void itemEquipRightHand(GameObject item, GameObject hand)
        {
            item.transform.SetParent(hand.transform, false);
            item.transform.localPosition = Vector3.zero;
            item.transform.localRotation = Quaternion.identity;
            holdFixed(item);
        }

        // A carried object follows its bone: no physics, and it passes through what it touches.
        void holdFixed(GameObject ob)
        {
            if (ob.GetComponent<Rigidbody>())
            {
                ob.GetComponent<Rigidbody>().isKinematic = true;
            }
            if (ob.GetComponent<Collider>())
            {
                ob.GetComponent<Collider>().isTrigger = true;
            }
        }

        // A let-go object is a free physics body again where it is.
        void releaseItem(GameObject ob)
        {
            ob.transform.SetParent(null);
            if (ob.GetComponent<Rigidbody>())
            {
                ob.GetComponent<Rigidbody>().isKinematic = false;
                ob.GetComponent<Rigidbody>().useGravity = true;
            }
            if (ob.GetComponent<Collider>())
            {
                ob.GetComponent<Collider>().isTrigger = false;
            }
        }

        /// <summary>
        /// Drops the held item at once (for NPCs).
        /// </summary>
        public void ItemDrop()
        {
            if (holdItem == null)
            {
                return;
            }
            releaseItem(holdItem);
            holdItem = null;
            isItemHave = -1;
        }

        /// <summary>
        /// The player's drop, or throw: the throw swings (Swing3) and lets go 0.3 s into it,
        /// flying forward at 10 like the other throws.
        /// </summary>
        public IEnumerator ItemDrop(bool isThrow)
        {
            GameObject ob = holdItem;
            holdItem = null;
            isItemHave = -1;
            if (isThrow)
            {
                anim.SetTrigger("Swing3");
                yield return new WaitForSeconds(0.3f);
            }
            releaseItem(ob);
            if (isThrow && ob.GetComponent<Rigidbody>())
            {
                ob.GetComponent<Rigidbody>().velocity = transform.forward * 10f;
            }
        }

        /// <summary>
        /// After catching a thrown ball (ball2): the catchball event, going to the thrower.
        /// </summary>
        public void goCatchBall()
        {
            state = (int)CharacterState.catchball;
            goalNo = targetNo;
            newGoal();
        }

        //ダメージ
        public void getDamage(int no2, string name, Vector3 pos, Vector3 fw, float damage, float power)
        {
            getDamage2(no2, name, pos, fw, damage, power);
        }
        /// <summary>
        /// A seen hit: as getDamage2b, and a death records the killer (murderNo).
        /// </summary>
        public void getDamage2(int no2, string name, Vector3 pos, Vector3 fw, float damage, float power)
        {
            bool alive = !isDead;
            getDamage2b(no2, name, pos, fw, damage, power);
            if (alive && isDead)
            {
                murderNo = no2;
            }
        }
        /// <summary>
        /// An unseen hit (stealth shot): hp goes down by damage; at 0 the character dies (dead
        /// face, ragdoll, the attacker's deadNo is the victim). A limp body's hit part is pushed
        /// by power along fw.
        /// </summary>
        public void getDamage2b(int no2, string name, Vector3 pos, Vector3 fw, float damage, float power)
        {
            if (!isDead)
            {
                hp -= damage;
                if (hp <= 0f)
                {
                    isDead = true;
                    // The player's death is game over: Player2 stops.
                    Main.isGameOver |= characterNo == 2;
                    DeadFace();
                    Main.Characters[no2].deadNo = characterNo;
                    StopAllCoroutines();
                    restoreRagDoll(characterNo, false, false);
                }
            }
            GameObject part = FindDeep2(gameObject, name);
            if (part && part.GetComponent<Rigidbody>() && !part.GetComponent<Rigidbody>().isKinematic)
            {
                part.GetComponent<Rigidbody>().AddForce(fw * power, ForceMode.Impulse);
            }
        }

        /// <summary>
        /// The next goal by state: a character to follow (goalNo), a set position (goalPos), a
        /// fixed way point, or (isGoal or none yet) a random one of Main.waypoint; the agent
        /// heads for it.
        /// </summary>
        public void newGoal()
        {
            switch ((CharacterState)state)
            {
                case CharacterState.talking:
                case CharacterState.FollowMe:
                case CharacterState.attack:
                case CharacterState.catchball:
                    break;
                case CharacterState.gotoCapture:
                    goalNo = murderNo;
                    break;
                case CharacterState.zombie:
                case CharacterState.zombie2:
                    goalNo = 2;
                    break;
                case CharacterState.Call:
                    goalNo = -1;
                    goal = null;
                    break;
                case CharacterState.gotoAccident:
                    goalNo = -1;
                    goal = nurse;
                    break;
                case CharacterState.home:
                case CharacterState.home2:
                    goalNo = -1;
                    goal = home;
                    break;
                case CharacterState.idle:
                    goalNo = -1;
                    goal = null;
                    goalPos = transform.position;
                    break;
                default:
                    goalNo = -1;
                    if ((isGoal || goal == null) && Main.waypoint.Length > 0)
                    {
                        goal = Main.waypoint[UnityEngine.Random.Range(0, Main.waypoint.Length)];
                    }
                    break;
            }
            isGoal = false;
            if (goalNo >= 0 && Main.CharacterObjects[goalNo])
            {
                goalPos = Main.CharacterObjects[goalNo].transform.position;
            }
            else if (goal)
            {
                goalPos = goal.transform.position;
            }
            if (agent && agent.enabled)
            {
                agent.SetDestination(goalPos);
            }
        }

        /// <summary>
        /// Makes a character stand where it is: its agent's destination becomes its own spot.
        /// </summary>
        public void personalSpace()
        {
            if (agent && agent.enabled)
            {
                agent.SetDestination(transform.position);
            }
        }

        /// <summary>
        /// kinematic true: the bones follow the animation (animator and agent on); false: a limp
        /// ragdoll. trigger: the bones' colliders (not the root's) are triggers. Held items are left
        /// as they are.
        /// </summary>
        public void restoreRagDoll(int no2, bool kinematic, bool trigger)
        {
            foreach (Rigidbody r in Main.CharacterObjects[no2].GetComponentsInChildren<Rigidbody>())
            {
                if (r.gameObject == Main.Characters[no2].holdItem || r.gameObject == Main.Characters[no2].holdItem2)
                {
                    continue;
                }
                r.isKinematic = kinematic;
                if (r.gameObject != Main.CharacterObjects[no2] && r.GetComponent<Collider>())
                {
                    r.GetComponent<Collider>().isTrigger = trigger;
                }
            }
            if (Main.Characters[no2].anim)
            {
                Main.Characters[no2].anim.enabled = kinematic;
            }
            if (Main.Characters[no2].agent)
            {
                Main.Characters[no2].agent.enabled = kinematic;
            }
        }

        /// <summary>
        /// The player's right hand gets a kinematic body and a joint for what it drags.
        /// </summary>
        public void playerRightHandSetJoint()
        {
            if (playerRightHand.GetComponent<Rigidbody>() == null)
            {
                playerRightHand.AddComponent<Rigidbody>();
            }
            playerRightHand.GetComponent<Rigidbody>().isKinematic = true;
            if (playerRightHand.GetComponent<FixedJoint>() == null)
            {
                playerRightHand.AddComponent<FixedJoint>();
            }
        }

        /// <summary>
        /// After setupHair: the hair and glasses under the head are tracked as this character's
        /// own, also where they came with the model (types setupHair skips).
        /// </summary>
        public void myHairMeganeSetup()
        {
            foreach (Transform t in playerHead.GetComponentsInChildren<Transform>())
            {
                if (myMegane == null && t.name.StartsWith("megane"))
                {
                    myMegane = t.GetComponent<MeshRenderer>();
                }
                if (myHair == null && myHair2 == null && t.name.ToLower().Contains("hair"))
                {
                    myHair = t.GetComponent<MeshRenderer>();
                    myHair2 = t.GetComponent<SkinnedMeshRenderer>();
                }
            }
        }
        public string getName(int no2)
        {
            return main.getName(no2);
        }

        // How much no2 likes this character ("Eval for you").
        public float getReputation(int no2)
        {
            return Main.Characters[no2].reputation[characterNo];
        }

        public bool isAnime(string name)
        {
            return anim.GetCurrentAnimatorStateInfo(0).IsName(name);
        }

        public bool isTeacher(int type2)
        {
            return type2 >= 1 && type2 <= 4;
        }

        public float getDistance(int no2)
        {
            return Vector3.Distance(transform.position, Main.CharacterObjects[no2].transform.position);
        }

        int GetNearest()
        {
            return nearestNo(false, false);
        }

        int GetNearestHuman()
        {
            return nearestNo(true, false);
        }

        // Nearest other character in the scene, -1 when none: with human living humans only, with
        // sight only one in sight within 2 (see lookable).
        int nearestNo(bool human, bool sight)
        {
            int no2 = -1;
            float min = sight ? 2.0f : float.MaxValue;
            for (int i = 0; i < Main.CharacterObjects.Count; i++)
            {
                if (i == characterNo || Main.CharacterObjects[i] == null || !Main.CharacterObjects[i].activeInHierarchy)
                {
                    continue;
                }
                if (human && (Main.Characters[i].type >= 50 || Main.Characters[i].isDead || Main.Characters[i].isExit))
                {
                    continue;
                }
                float d = getDistance(i);
                if (d < min && (!sight || lookable(i, min)))
                {
                    min = d;
                    no2 = i;
                }
            }
            return no2;
        }

        // Sees no2: awake, within dist and in front (120 degree field of view).
        public bool lookable(int no2, float dist)
        {
            if (isDead || sleep)
            {
                return false;
            }
            Vector3 d = Main.CharacterObjects[no2].transform.position - transform.position;
            return d.magnitude < dist && Vector3.Dot(transform.forward, d.normalized) > 0.5f;
        }

        // Turns the body to face no2 at once.
        public void LookAtNow(int no2)
        {
            turnTo(no2, 1.0f);
        }

        // Turns the body toward no2 a little each frame.
        public void LookAtTarget(int no2)
        {
            lookTarget = no2;
            turnTo(no2, Time.deltaTime * 5.0f);
        }

        // no2 turns toward this character.
        void LookAtMe(int no2)
        {
            Main.Characters[no2].LookAtTarget(characterNo);
        }

        void turnTo(int no2, float t)
        {
            Vector3 d = Main.CharacterObjects[no2].transform.position - transform.position;
            d.y = 0;
            if (d.sqrMagnitude > 0.000001f)
            {
                transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.LookRotation(d), t);
            }
        }

        // Shown in place of the status name until pointTimer runs out.
        public void pointText(string text, Color color)
        {
            StatusText.text = text;
            StatusText.color = color;
            StatusTextOutline.text = text;
            pointTimer = 2.0f;
        }

        // Whether this character lets no2 start a talk: not asleep, gone, held or busy fleeing,
        // reporting, capturing or attacking, and not a witness of no2's crime.
        public bool Talkable2(int no2)
        {
            return !sleep && !isExit && !wait && murderNo != no2 && state != (int)CharacterState.escape && state != (int)CharacterState.escape2
                && state != (int)CharacterState.gotoAccident && state != (int)CharacterState.gotoCapture && state != (int)CharacterState.attack;
        }

        public void startTalk2(int no2, string text)
        {
            isCommunicate = true;
            talkingNo = no2;
            lastCommunicateNo = no2;
            if (text != string.Empty)
            {
                showTalkText(text);
            }
        }

        // Ends the talk on both sides.
        void stopTalkingEachOther()
        {
            if (talkingNo >= 0 && Main.Characters[talkingNo] != null)
            {
                Main.Characters[talkingNo].isCommunicate = false;
                Main.Characters[talkingNo].talkingNo = -1;
            }
            isCommunicate = false;
            talkingNo = -1;
        }

        // This character's reputation of no2 changes by eval; LoveMax/LoveMaxNo follow the highest.
        public void sendEval0(int no2, float eval)
        {
            reputation[no2] += eval;
            if (eval >= 0)
            {
                pointText("+" + eval.ToString("0") + "eval", new Color(1, 0.5f, 0.5f));
            }
            else
            {
                pointText(eval.ToString("0") + "eval", Color.blue);
            }
            LoveMax = 0;
            LoveMaxNo = -1;
            for (int i = 0; i < reputation.Length; i++)
            {
                if (i != characterNo && reputation[i] > LoveMax)
                {
                    LoveMax = reputation[i];
                    LoveMaxNo = i;
                }
            }
        }

        // Praise (eval > 0) or degrading said by no2 to this character: both sides' reputation of
        // each other changes, and this character turns to no2 glad or sad.
        public void sendEval(int no2, float eval)
        {
            sendEval0(no2, eval);
            Main.Characters[no2].sendEval0(characterNo, eval);
            LookAtNow(no2);
            anim.SetTrigger(eval >= 0 ? "Joy" : "Sad");
        }

        // Time left until no2 can be kissed or asked out again.
        string KissAskOutInterval(int no2)
        {
            float t = Main.Characters[no2].kissTimer;
            if (t <= 0)
            {
                return string.Empty;
            }
            if (Main.English)
            {
                return "\nKiss/AskOut possible in " + string.Format("{0:f1}", t / 60) + "min";
            }
            return "\nキス/告白可まで" + string.Format("{0:f1}", t / 60) + "分";
        }

        // Ends the talk and holds no2 facing this character.
        Character faceEachOther(int no2)
        {
            Character c = Main.Characters[no2];
            stopTalkingEachOther();
            c.wait = true;
            LookAtNow(no2);
            c.LookAtNow(characterNo);
            return c;
        }

        IEnumerator kiss(int no2)
        {
            Character c = faceEachOther(no2);
            GameObject eff = Instantiate(HeartEffect, (playerHead.transform.position + c.playerHead.transform.position) * 0.5f, Quaternion.identity);
            Destroy(eff, 3.0f);
            emotion += 30;
            pointText("+30emotion", new Color(1, 0.5f, 0.5f));
            c.emotion += 30;
            c.pointText("+30emotion", new Color(1, 0.5f, 0.5f));
            c.anim.SetTrigger("Joy");
            yield return new WaitForSeconds(2.0f);
            c.wait = false;
        }

        // Asking no2 out: yes when no2's reputation of this character is 50 or more and no2 has no
        // lover, then as when a confession is accepted; no otherwise, as when one is refused.
        IEnumerator LoveYou(int no2)
        {
            Character c = faceEachOther(no2);
            anim.SetTrigger("Greet");
            yield return new WaitForSeconds(1.5f);
            c.wait = false;
            if (c.reputation[characterNo] >= 50.0f && c.lover < 0)
            {
                c.showTalkText(Main.English ? "Of Course!" : "ありがとう");
                c.anim.SetTrigger("Greet2");
                lover = no2;
                c.lover = characterNo;
                kissTimer = 0;
                c.kissTimer = 0;
                callOver(c, (int)CharacterState.FollowMe);
                emotion += 30;
                pointText("+30emotion", new Color(1, 0.5f, 0.5f));
                c.emotion += 30;
                c.pointText("+30emotion", new Color(1, 0.5f, 0.5f));
                if (Main.English)
                {
                    Main.Characters[2].showMessage(getName(characterNo) + " and " + getName(no2) + " have become lovers");
                }
                else
                {
                    Main.Characters[2].showMessage(getName(characterNo) + "と" + getName(no2) + "は恋人になりました");
                }
            }
            else
            {
                c.showTalkText(Main.English ? "I’m sorry" : "ごめんなさい");
                c.anim.SetTrigger("Greet");
                anim.SetTrigger("Sad");
                emotion -= 30;
                pointText("-30emotion", Color.blue);
                reputation[no2] -= 10;
            }
        }

        // Exchanging SNS addresses with no2, kept in the settings.
        IEnumerator GetEmail(int no2)
        {
            Character c = faceEachOther(no2);
            anim.SetTrigger("Greet2");
            c.anim.SetTrigger("Greet2");
            yield return new WaitForSeconds(1.0f);
            c.wait = false;
            main.environment.email[no2] = 1;
            main.envSave();
            c.showTalkText(Main.English ? "Thank you!" : "ありがとう");
        }

        void sendFollowMe()
        {
            phoneMessage((int)CharacterState.FollowMe);
        }

        void sendCall()
        {
            phoneMessage((int)CharacterState.Call);
        }

        void sendByeBye()
        {
            phoneMessage((int)CharacterState.freetime);
        }

        // A phone message reaches the students who have this character's SNS address and can
        // answer. Follow me / Call: those who do not dislike this character follow it / come to
        // where it is now. Bye-bye: those following or called go back to free time.
        void phoneMessage(int st)
        {
            for (int i = 0; i < Main.CharacterObjects.Count; i++)
            {
                if (i == characterNo || Main.CharacterObjects[i] == null || main.environment.email[i] == 0)
                {
                    continue;
                }
                Character c = Main.Characters[i];
                if (c.type >= 50 || c.isDead || c.isExit || c.sleep)
                {
                    continue;
                }
                if (st == (int)CharacterState.freetime ? !((c.state == (int)CharacterState.FollowMe && c.goalNo == characterNo) || c.state == (int)CharacterState.Call) : c.reputation[characterNo] < 0)
                {
                    continue;
                }
                callOver(c, st);
            }
        }

        // c takes state st: FollowMe follows this character, Call comes to where it is now, and the
        // others take their goal from newGoal.
        void callOver(Character c, int st)
        {
            c.state = st;
            c.goal = null;
            c.goalNo = st == (int)CharacterState.FollowMe ? characterNo : -1;
            c.goalPos = transform.position;
            c.newGoal();
        }

        // The info window (HUD Text) on no2.
        void information(int no2)
        {
            Character c = Main.Characters[no2];
            string loverName = c.lover >= 0 ? getName(c.lover) : "-";
            if (Main.English)
            {
                Text.text = "#" + (no2 + 1) + " " + getName(no2) + "\nClub:" + (c.clubNo >= 100 ? "Council" : clubNameE[c.clubNo]) + "\nLover:" + loverName + "\nemotion:" + c.emotion.ToString("0")
                    + (no2 == characterNo ? "\n$" + money / 100 : "\nEval for you:" + getReputation(no2).ToString("0.0"));
            }
            else
            {
                Text.text = "#" + (no2 + 1) + " " + getName(no2) + "\n部活:" + (c.clubNo >= 100 ? "生徒会" : clubNameJ[c.clubNo]) + "\n恋人:" + loverName + "\n感情:" + c.emotion.ToString("0")
                    + (no2 == characterNo ? "\n" + money + "円" : "\nあなたへの感情:" + getReputation(no2).ToString("0.0"));
            }
        }

        //銃 (a gun is a held item with a weapon component; reload/magazine mirror its counts)
        public bool isAimWeapon()
        {
            return holdItem != null && holdItem.GetComponent<weapon>() != null;
        }

        // The held items the swing attack has a motion for.
        public bool isSwingWeapon()
        {
            return holdItem != null && System.Array.IndexOf(new string[] { "Sword", "katana", "Axe", "Shovel", "notepc", "Bat", "chair", "trashbox" }, holdItem.name) >= 0;
        }

        public void AimWeaponOn()
        {
            weapon wp = holdItem.GetComponent<weapon>();
            reload = wp.bullets;
            magazine = wp.magazine;
            gunfire = FindDeep(holdItem, "gunFire").transform;
            crosshair.enabled = true;
            crosshair2.enabled = true;
            // Pistols are held in one hand (AimP), the rest with two (Aim).
            anim.SetBool(holdItem.name == "Pistol" || holdItem.name == "Revolver" ? "AimP" : "Aim", true);
            Main.isGunUse = true;
        }

        public void AimWeaponOff()
        {
            crosshair.enabled = false;
            crosshair2.enabled = false;
            anim.SetBool("Aim", false);
            anim.SetBool("AimP", false);
            Main.isGunUse = false;
        }

        // Lowers an aimed gun before sitting, sleeping, bathing or the locker; it stays held.
        public void gunDrop()
        {
            if (isAimWeapon())
            {
                AimWeaponOff();
            }
        }

        // One round toward the aim (straight ahead while the camera faces the character).
        public void fire()
        {
            Vector3 fw = Vector3.Dot(transform.forward, cameraTransform.forward) < 0 ? transform.forward : (gunTarget.position - gunfire.position).normalized;
            shootBullet(gunfire.position, fw, holdItem.name == "RocketLauncher" || holdItem.name == "Mk98" ? 100f : 35f);
            reload--;
            holdItem.GetComponent<weapon>().bullets = reload;
        }

        // Heli weapons: 0 gun (uses reload) and 1 rocket fire ahead, 2 bomb drops; 1 and 2 use magazine
        // (the held gun's rounds and magazines).
        public void heliFire()
        {
            Vector3 fw = weaponNo == 2 ? Vector3.down : Mobile.transform.forward;
            shootBullet(Mobile.transform.position + fw * 2f, fw, weaponNo == 0 ? 35f : 100f);
            if (weaponNo == 0)
            {
                reload--;
            }
            else
            {
                magazine--;
            }
            // The held gun keeps the counts, as with fire().
            if (isAimWeapon())
            {
                holdItem.GetComponent<weapon>().bullets = reload;
                holdItem.GetComponent<weapon>().magazine = magazine;
            }
        }

        // A "Bullet" prefab (bullet.cs) flying along fw, with the muzzle flash.
        void shootBullet(Vector3 pos, Vector3 fw, float damage)
        {
            GameObject ob = Instantiate((GameObject)Resources.Load("Bullet"), pos, Quaternion.LookRotation(fw));
            ob.name = "Bullet";
            bullet blt = ob.GetComponent<bullet>();
            blt.fw = fw;
            blt.owner = characterNo;
            blt.damage = damage;
            Destroy(Instantiate(GunFireEffect, pos, Quaternion.LookRotation(fw)), 0.5f);
        }

        // A hit window for attack.cs; nowSwing stays on for 1.5 s.
        public void setNowSwing()
        {
            nowSwing = true;
            firstAttack = true;
            if (characterNo == 2)
            {
                main.inAttack = true;
                main.FirstAttack = true;
                main.attackTimer = 0;
            }
            StartCoroutine(endNowFlags());
        }

        // A murder is being done now (nowMurder, for 1.5 s).
        public void setNowMurder()
        {
            nowMurder = true;
            StartCoroutine(endNowFlags());
        }

        IEnumerator endNowFlags()
        {
            yield return new WaitForSeconds(1.5f);
            nowSwing = false;
            nowMurder = false;
        }

        //刺す: the stab lands 0.5 s into Stabbing
        public IEnumerator KnifeAttack(int no)
        {
            yield return new WaitForSeconds(0.5f);
            main.getBloodFlush(Main.Characters[no].playerTorso.transform.position, Main.CharacterObjects[no]);
            Main.Characters[no].getDamage2(characterNo, Main.Characters[no].playerTorso.name, Main.Characters[no].playerTorso.transform.position, transform.forward, 100f, 5f);
            killedVoice(no);
            yield return new WaitForSeconds(0.5f);
            freeze = false;
            if (!Main.Characters[no].isDead)
            {
                Main.Characters[no].freeze = false;
            }
        }

        /// <summary>
        /// Injection, 0.5 s into Punch, by the medicine number (the vending machine's): 0 poison
        /// kills, 1 survive liquid revives the dead, 2 sleeping liquid, 3 zombie liquid, 4 diuretic,
        /// 5 anti-zombie restores. The syringe is empty afterwards.
        /// </summary>
        public IEnumerator SyringeAttack(int no)
        {
            Syringe s = syr;
            yield return new WaitForSeconds(0.5f);
            if (s.no == 0 && !Main.Characters[no].isDead)
            {
                Main.Characters[no].noBloodkill(transform.forward, 10, characterNo);
                killedVoice(no);
            }
            else if (s.no == 1 && Main.Characters[no].isDead)
            {
                Main.Characters[no].isDead = false;
                Main.Characters[no].hp = Main.Characters[no].hpMax;
                Main.Characters[no].NormalFace();
                Main.Characters[no].restoreRagDoll(no, true, true);
                Main.Characters[no].state = (int)CharacterState.freetime;
                Main.Characters[no].newGoal();
            }
            else if (s.no == 2 && !Main.Characters[no].isDead)
            {
                // Sleeps (frozen) where it stands.
                Main.Characters[no].sleep = true;
                Main.Characters[no].anim.SetBool("Sleep", true);
            }
            else if (s.no == 3 && !Main.Characters[no].isDead && Main.Characters[no].type < 50)
            {
                // Types 45..49 become their zombie forms 52..56 (same rigs), the others 51.
                Main.Characters[no].type = Main.Characters[no].type >= 45 ? Main.Characters[no].type + 7 : 51;
                Main.Characters[no].anim.SetBool("Zombie", true);
                Main.Characters[no].state = (int)CharacterState.zombie;
                Main.Characters[no].newGoal();
            }
            else if (s.no == 4)
            {
                Main.Characters[no].urine = 100f;
            }
            else if (s.no == 5 && Main.Characters[no].type >= 51 && Main.Characters[no].type != 54)
            {
                RestoreZombie(no);
            }
            s.empty = true;
            s.mname = string.Empty;
            s.GetComponent<MeshRenderer>().material = main.syringeMat[0];
            yield return new WaitForSeconds(0.5f);
            freeze = false;
            if (!Main.Characters[no].isDead && !Main.Characters[no].sleep)
            {
                Main.Characters[no].freeze = false;
            }
        }

        // A lethal hit by no2 through the damage path, without blood.
        public void noBloodkill(Vector3 fw, float power, int no2)
        {
            getDamage2(no2, playerTorso.name, playerTorso.transform.position, fw, hp, power);
        }

        // The body twitches: ten pushes of the hips, 0.3 s apart (shakeCount counts them).
        public void shake0()
        {
            shakeCount = 0;
            IEnumerator twitch()
            {
                while (shakeCount < 10)
                {
                    shakeCount++;
                    playerHipmaster.GetComponent<Rigidbody>().AddForce(new Vector3(UnityEngine.Random.Range(-1f, 1f), 1f, UnityEngine.Random.Range(-1f, 1f)), ForceMode.VelocityChange);
                    yield return new WaitForSeconds(0.3f);
                }
            }
            StartCoroutine(twitch());
        }

        // The victim's last cry.
        public void killedVoice(int no)
        {
            Main.Characters[no].showTalkText(Main.English ? "Aaagh!" : "ぎゃー！");
        }

        public void SplashBlood(Transform t)
        {
            main.getBloodFlush(t.position, t.gameObject);
        }

        // Zombie types 52..56 go back to 45..49, 51 to an ordinary student (0).
        public void RestoreZombie(int no)
        {
            Main.Characters[no].type = Main.Characters[no].type == 51 ? 0 : Main.Characters[no].type - 7;
            Main.Characters[no].hp = Main.Characters[no].hpMax;
            Main.Characters[no].anim.SetBool("Zombie", false);
            Main.Characters[no].state = (int)CharacterState.freetime;
            Main.Characters[no].newGoal();
        }

        //噛みつく: the bite hurts 0.5 s into ZomAttack
        public IEnumerator ZombieAttack(int no)
        {
            LookAtNow(no);
            anim.SetTrigger("ZomAttack");
            yield return new WaitForSeconds(0.5f);
            Main.Characters[no].getDamage2(characterNo, Main.Characters[no].playerTorso.name, Main.Characters[no].playerTorso.transform.position, transform.forward, 25f, 5f);
        }

        //引っ張る: the limp body hangs by that bone on the right hand's joint
        public void dragConnect(int no, string bone)
        {
            Main.Characters[no].restoreRagDoll(no, false, false);
            playerRightHand.GetComponent<FixedJoint>().connectedBody = FindDeep(Main.CharacterObjects[no], bone).GetComponent<Rigidbody>();
        }

        // Lets go; a living one that is not asleep gets up and goes on.
        public void dragDisConnect(int no)
        {
            playerRightHand.GetComponent<FixedJoint>().connectedBody = null;
            if (!Main.Characters[no].isDead && !Main.Characters[no].sleep)
            {
                Main.Characters[no].restoreRagDoll(no, true, true);
                Main.Characters[no].freeze = false;
                Main.Characters[no].newGoal();
            }
        }

        // Throws the dragged body: Swing3, let go 0.3 s in, flung forward.
        public IEnumerator BodyThrow()
        {
            int no = isDrag != -1 ? isDrag : isDrag2;
            isDrag = isDrag2 = -1;
            isCrouch = false;
            anim.SetBool("Crouch", false);
            anim.SetTrigger("Swing3");
            yield return new WaitForSeconds(0.3f);
            dragDisConnect(no);
            foreach (Rigidbody r in Main.CharacterObjects[no].GetComponentsInChildren<Rigidbody>())
            {
                r.velocity = (transform.forward + Vector3.up * 0.5f) * 5f;
            }
        }

        // Digs a hole in the gravel, or fills it, burying the dead lying in it.
        public IEnumerator DigFill()
        {
            suna s = sunaObj;
            freeze = true;
            yield return new WaitForSeconds(1.5f);
            if (s.flag)
            {
                for (int i = 0; i < Main.Characters.Count; i++)
                {
                    if (Main.Characters[i] != null && Main.Characters[i].isDead && !Main.Characters[i].isExit && i != isDrag && i != isDrag2
                        && Vector3.Distance(Main.CharacterObjects[i].transform.position, s.transform.position) < 1.5f)
                    {
                        makeDeadbodyToExit(i);
                    }
                }
            }
            s.flag = !s.flag;
            freeze = false;
        }

        // The body leaves the game (sold, buried): let go if dragged, isExit, hidden.
        public void makeDeadbodyToExit(int no)
        {
            if (isDrag == no || isDrag2 == no)
            {
                dragDisConnect(no);
                isDrag = isDrag2 = -1;
            }
            Main.Characters[no].isExit = true;
            Main.CharacterObjects[no].SetActive(false);
        }

        // Nobody holds no as a murderer any more.
        public void clearMurderNo(int no)
        {
            for (int i = 0; i < Main.Characters.Count; i++)
            {
                if (Main.Characters[i] != null && Main.Characters[i].murderNo == no)
                {
                    Main.Characters[i].murderNo = -1;
                }
            }
        }

        // A served cafe customer is smitten: a heart over the head and affection for the server.
        public IEnumerator stateHeartAttack(int no)
        {
            Main.Characters[no].LookAtNow(characterNo);
            yield return new WaitForSeconds(1.0f);
            Destroy(Instantiate(HeartEffect, Main.Characters[no].playerHead.transform.position + Vector3.up * 0.3f, Quaternion.identity), 3f);
            Main.Characters[no].sendEval0(characterNo, 10);
        }

        // The stick (axis 1 and 3: the right one) moves the player, or the ridden vehicle,
        // relative to the camera; vertical speed is upspeed.
        void PlayerControl()
        {
            Joystick stick = Main.axis == 1 || Main.axis == 3 ? main._joystickR : main._joystickL;
            ax = stick.Horizontal;
            ay = stick.Vertical;
            if (freeze || wait || isCommunicate || isBus || isStraddle != -1)
            {
                ax = ay = 0f;
                anim.SetFloat("speed", 0.0f);
                return;
            }
            if (isSki)
            {
                // The board slides by itself; the stick turns and pushes it.
                skiRb.transform.Rotate(new Vector3(0, ax * 90.0f * Time.deltaTime, 0));
                skiRb.AddForce(skiRb.transform.forward * ay * 5.0f);
                return;
            }
            Vector3 f = cameraTransform.forward;
            Vector3 r = cameraTransform.right;
            f.y = r.y = 0;
            Vector3 dir = f.normalized * ay + r.normalized * ax;
            if (dir != Vector3.zero && !isMobile && (isSitdown || isSleep || isBath || sitType >= 2))
            {
                standUp();
            }
            CharacterController cc = isMobile ? MobileCC : controller;
            Transform body = isMobile ? Mobile.transform : transform;
            float speed = 3.0f;
            if (isMobile)
            {
                speed = 8.0f;
            }
            else if (isCrouch)
            {
                speed = 1.0f;
            }
            if (dir != Vector3.zero)
            {
                body.rotation = Quaternion.LookRotation(dir);
            }
            Vector3 move = dir * speed;
            if (!isMobile)
            {
                anim.SetFloat("speed", move.magnitude);
                move.y = upspeed;
            }
            else if (mobileNo == 4 && dir != Vector3.zero)
            {
                // The heli climbs while steered and sinks otherwise (Player2).
                move.y = 2.0f;
            }
            if (cc.enabled)
            {
                cc.Move(move * Time.deltaTime);
                isGround = cc.isGrounded;
            }
        }

        // Moving gets up from a seat, bed, bath or sitType pose; a bench or bed lover gets up too.
        void standUp()
        {
            if (isSleep && lover >= 0 && Main.Characters[lover].isSleep)
            {
                Main.Characters[lover].isSleep = false;
                Main.Characters[lover].anim.SetBool("Sleep", false);
            }
            if (isBath)
            {
                main.setupHair(characterNo, hairNo, HairReversed, hairColor, eyeColor, megane, cosNo);
                isCrouch = false;
                anim.SetBool("Crouch", false);
            }
            if (sitType >= 2)
            {
                sitType = 0;
                anim.CrossFade("idle", 0.0f);
            }
            isSitdown = isSleep = isBath = false;
            anim.SetBool("SitDown", false);
            anim.SetBool("SitDown2", false);
            anim.SetBool("SitDown3", false);
            anim.SetBool("Sleep", false);
            anim.SetBool("Bath", false);
            anim.SetBool("APPREHENDED", false);
            if (lastSittingChair)
            {
                lastSittingChair.reserveNo = -1;
                lastSittingChair = null;
            }
            for (int i = 0; i < Main.FreeSeats.Length; i++)
            {
                if (Main.FreeSeats[i] == characterNo)
                {
                    Main.FreeSeats[i] = -1;
                }
            }
            if (ridingLover >= 0)
            {
                Main.Characters[ridingLover].wait = false;
                Main.Characters[ridingLover].isSitdown = false;
                Main.Characters[ridingLover].anim.SetBool("SitDown", false);
                ridingLover = -1;
            }
        }

        // Item numbers: foods index, 100 + weapons index, 200 + items index (buy.cs); 99 for
        // any other thing.
        int itemNo(string name)
        {
            int i = System.Array.IndexOf(foods, name);
            if (i >= 0)
            {
                return i;
            }
            i = System.Array.IndexOf(buy.weapons, name);
            if (i >= 0)
            {
                return 100 + i;
            }
            i = System.Array.IndexOf(buy.items, name);
            return i >= 0 ? 200 + i : 99;
        }

        // True when the near thing can be carried: a loose one (with a Rigidbody) that is not in
        // buy's items (vaulting horse, vending machine).
        bool canPickup()
        {
            return pickupItemObj.GetComponent<Rigidbody>() != null && System.Array.IndexOf(buy.items, pickupItemObj.name) < 0;
        }

        // The player notes what it touches: trigger zones (basement, gravel) in triggerItemObj,
        // other things, and items others hold, in pickupItemObj. Body parts are skipped.
        void OnTriggerEnter(Collider other)
        {
            if (characterNo != 2)
            {
                return;
            }
            Character owner = other.GetComponentInParent<Character>();
            if (owner == this || (owner != null && other.gameObject != owner.holdItem && other.gameObject != owner.holdItem2))
            {
                return;
            }
            if (other.isTrigger && owner == null)
            {
                triggerItemObj = other.gameObject;
                sunaObj = other.GetComponent<suna>();
                return;
            }
            pickupItemObj = other.gameObject;
            pickupItem = itemNo(other.name);
            pickupBuy = other.GetComponent<buy>();
            pickupChair = other.GetComponent<chair>();
            pickupMed = other.GetComponent<Medicine>();
        }

        void OnTriggerExit(Collider other)
        {
            if (other.gameObject == pickupItemObj)
            {
                pickupItemObj = null;
                pickupItem = -1;
                pickupBuy = null;
                pickupChair = null;
                pickupMed = null;
            }
            if (other.gameObject == triggerItemObj)
            {
                triggerItemObj = null;
                sunaObj = null;
            }
        }

        // Invoked 0.5 s into the Pickup animation: the item reaches the hand.
        void itemPickup()
        {
            if (holdItem)
            {
                itemEquipRightHand(holdItem, playerRightHand);
            }
        }

        // The stowed item hangs on the back of the torso.
        void itemEquipTorso(GameObject item)
        {
            item.transform.SetParent(playerTorso.transform, false);
            item.transform.localPosition = new Vector3(0, 0, -0.2f);
            item.transform.localRotation = Quaternion.identity;
            holdFixed(item);
        }

        // A low throw: as ItemDrop's, but the ball is let go at the feet and rolls on at 5.
        IEnumerator ItemRolling()
        {
            GameObject ob = holdItem;
            yield return ItemDrop(true);
            ob.transform.position = transform.position + transform.forward * 0.5f + Vector3.up * 0.2f;
            ob.GetComponent<Rigidbody>().velocity = transform.forward * 5.0f;
        }

        IEnumerator stateDrink()
        {
            return consume(true);
        }

        IEnumerator stateEat()
        {
            return consume(false);
        }

        // Eating or drinking the held food takes 2 s and uses it up: food +20 hp, a drink +30
        // urine, both +10 emotion.
        IEnumerator consume(bool liquid)
        {
            GameObject food = holdItem;
            isStateEat = true;
            yield return new WaitForSeconds(2.0f);
            isStateEat = false;
            if (holdItem == food)
            {
                holdItem = null;
                isItemHave = -1;
            }
            Destroy(food);
            if (liquid)
            {
                urine += 30.0f;
            }
            else
            {
                hp = hp + 20.0f > hpMax ? hpMax : hp + 20.0f;
            }
            emotion += 10.0f;
            pointText("+10 emotion", Color.white);
            showTalkText(Main.English ? "Yummy" : "おいしい");
        }

        // Invoked after a locker or dress change: puts the chosen looks on.
        void delayedChange()
        {
            anim.applyRootMotion = false;
            main.setupHair(characterNo, hairNo, HairReversed, hairColor, eyeColor, megane, cosNo);
            myHairMeganeSetup();
        }

        // Invoked when a bare-hands kick lands.
        void punchSound()
        {
            playSound(main.SoundEffect27);
        }

        // Invoked when the kick or punch meets the ball (/ball, /ball2, /ball3): the hit window
        // for attack.cs opens, as for a bare-hands kick, and the ball flies off.
        void kick()
        {
            hitBall(ball, 5.0f);
        }

        void punch()
        {
            hitBall(ball2, 5.0f);
        }

        void kick2()
        {
            hitBall(ball3, 10.0f);
        }

        void hitBall(GameObject b, float power)
        {
            playSound(main.SoundEffect27);
            main.inAttack = true;
            main.FirstAttack = true;
            main.attackTimer = 0;
            Rigidbody brb = b.GetComponent<Rigidbody>();
            brb.isKinematic = false;
            brb.AddForce(transform.forward * power + Vector3.up * power * 0.4f, ForceMode.VelocityChange);
        }

        // Vaults over the horse in 1 s, on a 0.8 high arc, to as far beyond it as it was.
        IEnumerator tobibako()
        {
            Vector3 start = transform.position;
            Vector3 end = pickupItemObj.transform.position * 2 - start;
            end.y = start.y;
            transform.rotation = Quaternion.LookRotation(new Vector3(end.x - start.x, 0, end.z - start.z));
            freeze = true;
            controller.enabled = false;
            anim.SetInteger("FlyMove", 1);
            for (float t = 0; t < 1.0f; t += Time.deltaTime)
            {
                transform.position = start + (end - start) * t + Vector3.up * 3.2f * t * (1 - t);
                yield return null;
            }
            transform.position = end;
            anim.SetInteger("FlyMove", 0);
            controller.enabled = true;
            freeze = false;
        }

        // Gets on vehicle no2; a lover within 3 units rides behind.
        void mobileRide(int no2)
        {
            Mobile = mobiles[no2];
            MobileCC = Mobile.GetComponent<CharacterController>();
            controller.enabled = false;
            transform.parent = Mobile.transform;
            transform.localPosition = Vector3.zero;
            transform.localRotation = Quaternion.identity;
            isCrouch = false;
            anim.SetBool("Crouch", false);
            anim.SetFloat("speed", 0.0f);
            anim.SetBool("SitDown", true);
            isMobile = true;
            if (main.getLover(characterNo) >= 0)
            {
                ridingLover = lover;
                Main.Characters[lover].wait = true;
                Main.Characters[lover].freeze = true;
                Main.Characters[lover].anim.SetFloat("speed", 0.0f);
                Main.Characters[lover].anim.SetBool("SitDown", true);
                Main.Characters[lover].transform.parent = Mobile.transform;
                Main.Characters[lover].transform.localPosition = Vector3.back * 0.5f;
                Main.Characters[lover].transform.localRotation = Quaternion.identity;
            }
        }

        // Rides the lift from liftStart to liftGoal at 2 units/s.
        IEnumerator moveLift()
        {
            freeze = true;
            controller.enabled = false;
            playSound(main.SoundEffect36);
            transform.position = main.liftStart.transform.position;
            while (transform.position != main.liftGoal.transform.position)
            {
                transform.position = Vector3.MoveTowards(transform.position, main.liftGoal.transform.position, 2.0f * Time.deltaTime);
                yield return null;
            }
            controller.enabled = true;
            freeze = false;
        }

        // A drink machine within 0.6 sells item for 120 (no clerk needed); true while near it.
        bool autoVendor(GameObject machine, string item)
        {
            if (Vector3.Distance(transform.position, machine.transform.position) >= 0.6f)
            {
                return false;
            }
            if (money < 120)
            {
                showActionText1(Main.English ? "Not enough money($1.2)" : "所持金が足りない(120円)");
                return true;
            }
            showActionText1(Main.English ? "(A)Buy " + item + "($1.2)" : "(A)" + item + "を買う(120円)");
            if (main.buttonA())
            {
                playSound(main.SoundEffect35);
                money -= 120;
                pointText(Main.English ? "-$1.2" : "-120円", Color.red);
                holdItem = Instantiate((GameObject)Resources.Load("foods/" + item), machine.transform.position, Quaternion.identity);
                holdItem.name = item;
                isItemHave = itemNo(item);
                itemEquipRightHand(holdItem, playerRightHand);
            }
            return true;
        }

        // Seat heights: y is added to the position's height.
        Vector3 getPosWithY(Vector3 pos, float y)
        {
            return new Vector3(pos.x, pos.y + y, pos.z);
        }

        // Characters walking to a bench seat someone now sits on choose a new goal.
        void updateSeat()
        {
            for (int i = 0; i < Main.FreeSeats.Length; i++)
            {
                for (int j = 0; j < Main.Characters.Count && Main.FreeSeats[i] != -1; j++)
                {
                    if (Main.Characters[j] != null && j != Main.FreeSeats[i] && Main.Characters[j].goal == Main.freeSeat[i])
                    {
                        Main.Characters[j].goal = null;
                        Main.Characters[j].newGoal();
                    }
                }
            }
        }

        // A free-time goal: a random bench seat nobody sits on or walks to (reserved in
        // sittingSeat), else a random way point.
        void getFreeTimeGoal()
        {
            int n = Random.Range(0, Main.freeSeat.Length);
            goalNo = -1;
            if (Main.FreeSeats[n] == -1 && Main.sittingSeat[n] == -1)
            {
                Main.sittingSeat[n] = characterNo;
                goal = Main.freeSeat[n];
            }
            else
            {
                goal = Main.waypoint[Random.Range(0, Main.waypoint.Length)];
            }
        }

        // Kneeling calls the lover over to where the player is.
        void loverComeOn()
        {
            if (lover < 0 || Main.Characters[lover].isDead || Main.Characters[lover].type >= 50)
            {
                return;
            }
            callOver(Main.Characters[lover], (int)CharacterState.Call);
            Main.Characters[lover].showTalkText(Main.English ? "Coming!" : "今行くね");
        }

        // The lover bathes as long as the player does, then dresses and follows the player.
        IEnumerator loverAfterBath(int no2)
        {
            while (isBath)
            {
                yield return null;
            }
            Character c = Main.Characters[no2];
            main.setupHair(no2, c.hairNo, c.HairReversed, c.hairColor, c.eyeColor, c.megane, c.cosNo);
            c.anim.SetBool("Bath", false);
            c.freeze = false;
            callOver(c, (int)CharacterState.FollowMe);
        }
    }
}
