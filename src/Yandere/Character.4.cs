using UnityEngine;

namespace Yandere
{
    public partial class Character : MonoBehaviour
    {
        void setPartsCollider(string name, Rigidbody parent, bool flag)
        {
            // The name must match some descendant, or the AddComponent call below throws on a null
            // object.
            GameObject hairL = FindDeep(gameObject, name);

            // Branches match substrings, so order matters: a name containing "Head" gets only a
            // sphere; every other name gets a capsule whose defaults the part branches below
            // overwrite.
            if (name.IndexOf("Head") >= 0)
            {
                hairL.AddComponent(typeof(SphereCollider));
                hairL.GetComponent<SphereCollider>().center = new Vector3(0, 0.1f, 0);
                hairL.GetComponent<SphereCollider>().radius = 0.1f;
                hairL.GetComponent<SphereCollider>().isTrigger = flag;
            }
            else
            {
                hairL.AddComponent(typeof(CapsuleCollider));
                // Capsule direction 0 is the local X axis, 1 is Y and 2 is Z.
                hairL.GetComponent<CapsuleCollider>().direction = 0;
                hairL.GetComponent<CapsuleCollider>().height = 0.2f;
                hairL.GetComponent<CapsuleCollider>().radius = 0.1f;
                hairL.GetComponent<CapsuleCollider>().isTrigger = flag;

            }
            // "RightForeArm" contains "ForeArm" but not "RightArm", and "RightUpLeg" contains
            // "UpLeg" but not "RightLeg", so each limb lands in one branch only.
            if (name.IndexOf("RightArm") >= 0 || name.IndexOf("LeftArm") >= 0)
            {
                hairL.GetComponent<CapsuleCollider>().height = 0.2f;
                hairL.GetComponent<CapsuleCollider>().radius = 0.06f;
            }
            else if (name.IndexOf("ForeArm") >= 0)
            {
                hairL.GetComponent<CapsuleCollider>().height = 0.3f;
                hairL.GetComponent<CapsuleCollider>().radius = 0.07f;
            }
            else if (name.IndexOf("UpLeg") >= 0)
            {
                hairL.GetComponent<CapsuleCollider>().direction = 1;

                // The center is half the height, so the capsule runs from the joint down to -0.318
                // on Y instead of straddling it.
                hairL.GetComponent<CapsuleCollider>().center = new Vector3(0, -0.159f, 0);
                hairL.GetComponent<CapsuleCollider>().height = 0.318f;
                hairL.GetComponent<CapsuleCollider>().radius = 0.095f;
            }
            else if (name.IndexOf("RightLeg") >= 0 || name.IndexOf("LeftLeg") >= 0)
            {
                hairL.GetComponent<CapsuleCollider>().direction = 1;
                // The leg capsule spans Y +0.1 to -0.3 (center -0.1, half height 0.2).
                hairL.GetComponent<CapsuleCollider>().center = new Vector3(0, -0.1f, 0);
                hairL.GetComponent<CapsuleCollider>().height = 0.4f;
                hairL.GetComponent<CapsuleCollider>().radius = 0.08f;
            }
            else if (name.IndexOf("RightFoot") >= 0 || name.IndexOf("LeftFoot") >= 0)
            {
                hairL.GetComponent<CapsuleCollider>().direction = 2;
                hairL.GetComponent<CapsuleCollider>().height = 0.3f;
                hairL.GetComponent<CapsuleCollider>().radius = 0.04f;
                hairL.GetComponent<CapsuleCollider>().center = new Vector3(0, -0.04f, 0.03f);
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
        GameObject FindDeep(GameObject self, string name)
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
        GameObject FindDeep2(GameObject self, string name)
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
        void SetActive(GameObject parent, string name,bool b)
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
    }
}
