/*
 * Handles the player character's side of the game for one call of Player2. It turns main's button
 * checks into actions on this character and on others, reached through the shared Main.Characters
 * and Main.CharacterObjects lists, which are indexed by character number. The method is a long
 * chain of priorities: zombie form, vehicles, the item menu, the locker, conversations and the
 * phone come first, then nearby objects and people. The first branch that applies shows its prompt
 * through showActionText1, showActionText2 or showActionStatic and returns, so moving a block
 * changes which action wins. The pairs holdItem/isItemHave and holdItem2/isItemHave2 are changed
 * in step throughout, timer4 is the shared cooldown, and PanelImage is switched on and off to
 * match whichever window flag is set.
 */
using UnityEngine;
using UnityEngine.UI;
namespace Yandere
{
    public partial class Character : MonoBehaviour
    {
        /// <summary>
        /// Runs this character's input and context handling. Actions that take time, such as
        /// attacks, eating, kissing, the lift ride or digging, are started as coroutines or delayed
        /// Invoke calls. The method returns right after starting them, so their later effects
        /// happen outside this body.
        /// </summary>
        void Player2()
        { //プレイヤー動作
            // Once Main.isGameOver is set, nothing is handled at all, not even movement through
            // PlayerControl, so the character freezes in place from that point.
            if (Main.isGameOver)
            {
                return;
            }
            // PlayerControl runs before every branch below. Movement is therefore applied even on
            // passes that later return early from a menu, a conversation or a context prompt.
            PlayerControl();

            // While main.isZombie is set, clearMurderNo is called for this character on every
            // pass, before any other check can read the murder record.
            if (main.isZombie)
            {
                clearMurderNo(characterNo);
            }

            // The information panel is refreshed for informationNo on each pass while it is open.
            // The L handlers further down always change informationWindow and informationNo
            // together, with -1 meaning no one is shown.
            if (informationWindow && informationNo >= 0)
            {
                information(informationNo);
            }

            // With gun use enabled, the aim pose is dropped whenever the hand item is not an aim
            // weapon or the character is crouching, riding or jumping. The aim pose therefore
            // cannot survive any of those states.
            if (Main.isGunUse)
            {
                if (!isAimWeapon() || isCrouch || isMobile || isJump)
                {
                    AimWeaponOff();
                }
            }

            //プレイヤーがゾンビならジャンプか着地
            if (isJump && type >= 50)
            {
                // In zombie form a jump just ends on landing, with FlyMove 0. While airborne,
                // upspeed is pinned at -3 and FlyMove 2 plays, so this form has no upward flight
                // control.
                if (isGround)
                {
                    isJump = false;
                    anim.SetInteger("FlyMove", 0);
                }
                else
                {
                    upspeed = -3.0f;
                    anim.SetInteger("FlyMove", 2);
                }
            }

            // distp is scratch space shared by every proximity check further down. Each block
            // writes it before reading it, so its value never carries over between blocks.
            float distp;

            //プレイヤーがゾンビなら近くの人間に噛みつく
            if (type >= 50)
            {
                // GetNearestHuman gives -1 when nobody qualifies. The distance is only measured
                // for a real index; otherwise dist2 stays 0, and the range test below rejects that
                // value.
                int n = GetNearestHuman();
                float dist2 = 0.0f;
                if (n != -1)
                {
                    dist2 = Vector3.Distance(transform.position, Main.CharacterObjects[n].transform.position);
                }

                // A bite needs a target strictly between 0 and 0.7 units away and no ZomAttack
                // animation already running. The dist2 > 0 part also filters out the not-found
                // case where dist2 was left at 0.
                if (n != -1 && dist2 > 0.0f && dist2 < 0.7f && !isAnime("ZomAttack"))
                {
                    showActionText("(X)Attack");
                    // timer4 is the shared cooldown. A bite sets it to 2.0, and no other bite is
                    // accepted until it is back at 0 or below.
                    if (timer4 <= 0.0f && main.buttonX())
                    {
                        timer4 = 2.0f;
                        // The blood flush is spawned at the victim's torso on the same pass as the
                        // press, before the ZombieAttack coroutine takes over the rest of the
                        // attack.
                        main.getBloodFlush(Main.Characters[n].playerTorso.transform.position, Main.CharacterObjects[n]);
                        StartCoroutine(ZombieAttack(n));
                    }
                }

                // Zombie form returns here unconditionally. Vehicles, items, talking, shops and
                // every other human interaction below are unreachable while type is 50 or more.
                return;
            }
            else
            {
                // For humans, upspeed is reset to -3 on each pass. It is raised to 2 only while
                // main.buttonRdown() is true during a jump, so letting go brings the -3 back on
                // the next pass.
                upspeed = -3.0f;
                // Flight control applies only to a jumping character who is neither in a vehicle
                // (isMobile) nor on the board (isSki).
                if (!isMobile && isJump && !isSki)
                {
                    if (main.buttonRdown())
                    {
                        anim.SetInteger("FlyMove", 1);
                        upspeed = 2.0f;
                    }
                    else if (ax == 0 && ay == 0)
                    {
                        // When ax and ay are both 0, touching ground ends the jump and resets
                        // FlyMove to 0. Still in the air, FlyMove 2 is kept.
                        if (isGround)
                        {
                            isJump = false;
                            anim.SetInteger("FlyMove", 0);
                        }
                        else
                        {
                            anim.SetInteger("FlyMove", 2);
                        }
                    }
                }
            }

            // isHandShake follows the distance to the lover: 0.6 units or closer sets it true,
            // farther sets it false. It is also forced false when lover is -1 or this character is
            // not playerNo.
            if (characterNo == playerNo && lover >= 0)
            {
                float dist3 = Vector3.Distance(transform.position, Main.CharacterObjects[lover].transform.position);
                if (dist3 <= 0.6f)
                {
                    isHandShake = true;
                }
                else
                {
                    isHandShake = false;
                }
            }
            else
            {
                isHandShake = false;
            }

            //ハート
            if (!isHeartMoving && LoveMax >= 100.0f && LoveMaxNo >= 0)
            {
                // The heart effect starts when LoveMax has reached 100 for a valid LoveMaxNo and
                // that character is under 4 units away. isHeartMoving records that it is playing,
                // so Play is not called again on each pass.
                if (getDistance(LoveMaxNo) < 4.0f)
                {
                    if (heart)
                    {
                        heart.Play();
                        isHeartMoving = true;
                    }
                }
            }
            // The same affection test with the opposite distance check stops the effect once
            // LoveMaxNo is more than 4 units away. At exactly 4.0 units neither test passes, so
            // the effect keeps its current state.
            if (isHeartMoving && LoveMax >= 100.0f && LoveMaxNo >= 0)
            {
                if (getDistance(LoveMaxNo) > 4.0f)
                {
                    if (heart)
                    {
                        heart.Stop();
                        isHeartMoving = false;
                    }
                }
            }
            // A playing effect is also stopped, whatever the distance, once LoveMax falls below
            // 100, LoveMaxNo becomes negative or zombie mode turns on.
            if (isHeartMoving)
            {
                if (LoveMax < 100.0f || LoveMaxNo < 0 || main.isZombie)
                {
                    if (heart)
                    {
                        heart.Stop();
                        isHeartMoving = false;
                    }
                }
            }

            // Vehicle gravity is handled here before the riding check. It applies to any vehicle
            // that has both Mobile and MobileCC set, whether or not the character is currently
            // riding.
            if (Mobile != null && MobileCC != null)
            {
                // Vehicles 0, 1, 3 and 5 are pulled down on every pass. Vehicle 2 gets no gravity
                // here, and vehicle 4 is handled by its own block further down.
                if (mobileNo <= 1 || mobileNo == 3 || mobileNo == 5)
                {
                    // A small Move downward at 1 unit per second, scaled by Time.deltaTime, gives
                    // the CharacterController a chance to report isGrounded before the raycast and
                    // the extra fall are considered.
                    MobileCC.Move(-Vector3.up * Time.deltaTime * 1.0f);
                    if (MobileCC.isGrounded)
                    {
                        isGround = true;
                    }

                    // The raycast reaches at most 10 units down with layer mask 1. main.shadow is
                    // placed 0.01 above the hit point, and a hit closer than 0.1 units also counts
                    // as grounded.
                    if (Physics.Raycast(MobileCC.transform.position, Vector3.down, out hit, 10, 1))
                    {
                        main.shadow.transform.position = hit.point + new Vector3(0, 0.01f, 0);
                        if (hit.distance < 0.1f)
                        {
                            isGround = true;
                        }
                    }

                    // The extra fall at 2 units per second is applied only when neither isGrounded
                    // nor the short raycast found ground on this pass.
                    if (!isGround)
                    {
                        MobileCC.Move(-Vector3.up * Time.deltaTime * 2.0f);
                    }
                }

                //ヘリは操作がなければ降下する
                if (mobileNo == 4 && ax == 0.0f && ay == 0.0f)
                {
                    // Vehicle 4 descends only while ax and ay are both exactly 0.0, falling at 2.5
                    // units per second until grounded. Any nonzero value skips the descent.
                    if (MobileCC.isGrounded)
                    {
                        isGround = true;
                    }

                    if (Physics.Raycast(MobileCC.transform.position, Vector3.down, out hit, 10, 1))
                    {
                        main.shadow.transform.position = hit.point + new Vector3(0, 0.01f, 0);
                        if (hit.distance < 0.1f)
                        {
                            isGround = true;
                        }
                    }

                    if (!isGround)
                    {
                        MobileCC.Move(-Vector3.up * Time.deltaTime * 2.5f);
                    }
                }

                // While riding, this block always ends the pass with return, so none of the item,
                // talk or world prompts below appear until the player gets off with A.
                if (isMobile)
                {
                    if (mobileNo == 4)
                    {
                        // Vehicle 4's weapons are available on non-iOS builds, or on iOS once
                        // environment.playCount reaches 10. Otherwise only the get-off prompt is
                        // shown.
                        if (Main.iOS == false || main.environment.playCount >= 10)
                        {
                            //ヘリの武器
                            if (timer4 <= 0.0f && weaponNo == 0 && reload > 0 && main.buttonXdown())
                            {
                                timer4 = 0.3f;
                                setNowSwing();
                                playSound(main.SoundEffect1);
                                heliFire();
                                return;
                            }

                            if (timer4 <= 0.0f && weaponNo == 1 && magazine > 0 && main.buttonX())
                            {
                                timer4 = 1.5f;
                                setNowSwing();
                                playSound(main.SoundEffect1);
                                heliFire();
                                return;
                            }

                            if (timer4 <= 0.0f && weaponNo == 2 && magazine > 0 && main.buttonX())
                            {
                                timer4 = 1.5f;
                                playSound(main.SoundEffect1);
                                heliFire();
                                return;
                            }

                            if (weaponNo == 0)
                            {
                                showActionText2("(A)Get Off (B)Gun");
                            }
                            else if (weaponNo == 1)
                            {
                                showActionText2("(A)Get Off (B)Rocket");
                            }
                            else
                            {
                                showActionText2("(A)Get Off (B)Bomb");
                            }

                            // B cycles weaponNo through 0, 1 and 2. For example, from 2 it
                            // increments to 3 and wraps back to 0.
                            if (main.buttonB())
                            {
                                weaponNo++;
                                if (weaponNo >= 3)
                                {
                                    weaponNo = 0;
                                }
                            }
                        }
                        else
                        {
                            showActionText2("(A)Get Off");
                        }
                    }
                    else
                    {
                        showActionText2("(A)Get Off");
                    }

                    // Getting off detaches the character from the vehicle and re-enables its
                    // CharacterController, then places it at the vehicle's position, or 1.5 units
                    // higher for vehicle 2.
                    if (main.buttonA())
                    {
                        //ヘリから脱出
                        playSound(main.SoundEffect22);
                        gameObject.transform.parent = null;
                        controller.enabled = true;
                        transform.position = Mobile.transform.position;
                        if (mobileNo == 2)
                        {
                            transform.position = Mobile.transform.position + Vector3.up * 1.5f;
                        }

                        // Leaving vehicle 4 also drops the aim pose, which its weapons may have
                        // turned on.
                        if (mobileNo == 4)
                        {
                            AimWeaponOff();
                        }

                        isMobile = false;
                        anim.SetBool("SitDown", false);

                        // A lover riding along (ridingLover) is released only if still marked
                        // wait. They are unfrozen, unseated and unparented, then placed 1.5 units
                        // behind the vehicle, or 1 behind and 1 up for vehicle 2.
                        if (ridingLover >= 0 && Main.Characters[ridingLover].wait)
                        {
                            Main.Characters[ridingLover].wait = false;
                            Main.Characters[ridingLover].freeze = false;
                            Main.Characters[ridingLover].anim.SetBool("SitDown", false);
                            Main.Characters[ridingLover].transform.parent = null;
                            Main.Characters[ridingLover].transform.position = Mobile.transform.position - Mobile.transform.forward * 1.5f;
                            if (mobileNo == 2)
                            {
                                Main.Characters[ridingLover].transform.position = Mobile.transform.position - Mobile.transform.forward * 1.0f + Vector3.up * 1;
                            }

                            // After unparenting, a zero localRotation is also the world rotation,
                            // so the lover ends up upright, facing world forward.
                            Main.Characters[ridingLover].transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
                            if (Main.English)
                            {
                                Main.Characters[ridingLover].showTalkText("I really feel joy");
                            }
                            else
                            {
                                Main.Characters[ridingLover].showTalkText("楽しかった");
                            }
                            Main.Characters[ridingLover].LookAtNow(characterNo);
                            // Clearing ridingLover to -1 stops a later exit from trying to release
                            // the same character again.
                            ridingLover = -1;
                        }

                        // mobileNo -1 marks that no vehicle is in use, which the gravity and
                        // riding checks above rely on. stopSound is called as the ride ends.
                        mobileNo = -1;
                        stopSound();
                    }
                    // The riding branch returns whether or not a button was pressed, so vehicle
                    // prompts keep priority over everything below.
                    return;
                }
            }

            //所持アイテム
            if (itemWindow && holdItem != null)
            {
                // The item menu (itemWindow) builds a different button set per item. The Mk98 also
                // has a scope mode that takes over the whole menu while it is active.
                if (holdItem.name == "Mk98")
                {
                    //スコープ
                    if (main.isSniper)
                    {
                        // In scope mode only X and L do anything, and the branch always returns.
                        // Drop, throw and cancel below are out of reach until the scope is turned
                        // off.
                        if (Main.English)
                        {
                            showActionText2("(L)Scope Off (X)Shoot");
                        }
                        else
                        {
                            showActionText2("(L)スコープをオフ (X)射撃");
                        }

                        // A shot through the scope needs a round loaded (reload > 0) and timer4 at
                        // 0 or below, then sets a cooldown of 1.0.
                        if (main.buttonX() && reload > 0 && timer4 <= 0.0f)
                        {
                            timer4 = 1.0f;
                            setNowSwing();
                            playSound(main.SoundEffect1);
                            anim.SetTrigger("Fire");
                            fire();
                            return;
                        }

                        // L leaves scope mode and the item menu together. ScopeFrame.enabled and
                        // main.isSniper are the pair that marks scope mode, and they are cleared
                        // together.
                        if (main.buttonL())
                        {
                            itemWindow = false;
                            main.ScopeFrame.enabled = false;
                            main.isSniper = false;
                            return;
                        }
                        return;
                    }
                    else
                    {
                        // The R label depends on the second slot. With holdItem2 occupied, R swaps
                        // the two items. With it empty, R stores the hand item there.
                        if (holdItem2 != null)
                        {
                            if (Main.English)
                            {
                                showActionText1("Item " + holdItem.name + "\n(B)Cancel (A)Drop (L)Scope On (R)Change");
                            }
                            else
                            {
                                showActionText1("アイテム " + holdItem.name + "\n(B)キャンセル (A)落とす (L)スコープを使う (R)交換");
                            }
                        }
                        else
                        {
                            if (Main.English)
                            {
                                showActionText1("Item " + holdItem.name + "\n(B)Cancel (A)Drop (L)Scope On (R)Storage");
                            }
                            else
                            {
                                showActionText1("アイテム " + holdItem.name + "\n(B)キャンセル (A)落とす (L)スコープを使う (R)格納");
                            }
                        }


                        // Turning the scope on hides the panel but leaves itemWindow true, so the
                        // next pass enters the scope branch above instead of redrawing this menu.
                        if (main.buttonL())
                        {
                            PanelImage.enabled = false;
                            main.ScopeFrame.enabled = true;
                            main.isSniper = true;
                            return;
                        }
                    }
                }
                else if (isFoods(holdItem))
                {
                    // Food items offer R to consume. isDrink chooses stateDrink, and any other
                    // food uses stateEat. The menu is closed before the coroutine plays out.
                    if (isDrink(holdItem))
                    {
                        //飲む
                        if (Main.English)
                        {
                            showActionText1("Item " + holdItem.name + "\n(B)Cancel (A)Drop (L)Throw (R)Drink");
                        }
                        else
                        {
                            showActionText1("アイテム " + holdItem.name + "\n(B)キャンセル (A)落とす (L)投げる (R)飲む");
                        }
                        if (main.buttonR())
                        {
                            StartCoroutine(stateDrink());
                            itemWindow = false;
                            PanelImage.enabled = false;
                            return;
                        }
                    }
                    else
                    {
                        //食べる
                        if (Main.English)
                        {
                            showActionText1("Item " + holdItem.name + "\n(B)Cancel (A)Drop (L)Throw (R)Eat");
                        }
                        else
                        {
                            showActionText1("アイテム " + holdItem.name + "\n(B)キャンセル (A)落とす (L)投げる (R)食べる");
                        }
                        if (main.buttonR())
                        {
                            StartCoroutine(stateEat());
                            itemWindow = false;
                            PanelImage.enabled = false;
                            return;
                        }
                    }
                }
                else if (holdItem.name != "chair")
                {
                    // Ordinary items, meaning anything that is not food and not named chair, show
                    // Change or Storage on R depending on whether holdItem2 is occupied.
                    if (holdItem2 != null)
                    {
                        if (Main.English)
                        {
                            showActionText1("Item (B)Cancel (A)Drop" + "\n(L)Throw (R)Change");
                        }
                        else
                        {
                            showActionText1("アイテム (B)キャンセル (A)落とす" + "\n(L)投げる (R)交換");
                        }
                    }
                    else
                    {
                        if (Main.English)
                        {
                            showActionText1("Item (B)Cancel (A)Drop" + "\n(L)Throw (R)Storage");
                        }
                        else
                        {
                            showActionText1("アイテム (B)キャンセル (A)落とす" + "\n(L)投げる (R)格納");
                        }
                    }
                }
                else
                {
                    // A held chair gets no R option. Both labels are the same because the R
                    // handlers below refuse a chair in either case.
                    if (holdItem2 != null)
                    {
                        if (Main.English)
                        {
                            showActionText1("Item (B)Cancel (A)Drop (L)Throw");
                        }
                        else
                        {
                            showActionText1("アイテム (B)キャンセル (A)落とす (L)投げる");
                        }
                    }
                    else
                    {
                        if (Main.English)
                        {
                            showActionText1("Item (B)Cancel (A)Drop (L)Throw");
                        }
                        else
                        {
                            showActionText1("アイテム (B)キャンセル (A)落とす (L)投げる");
                        }
                    }
                }

                // A drops the item unless Swing3 is still playing. Scope mode is cleared as well,
                // in case the Mk98 was being used.
                if (main.buttonA() && !isAnime("Swing3"))
                {
                    //落とす
                    playSound(main.SoundEffect22);
                    StartCoroutine(ItemDrop(false));
                    main.ScopeFrame.enabled = false;
                    main.isSniper = false;
                    itemWindow = false;
                    PanelImage.enabled = false;
                    return;
                }
                else if (main.buttonL())
                {
                    //投げる
                    playSound(main.SoundEffect22);
                    // An item named lowball is rolled with ItemRolling. Every other item is thrown
                    // with ItemDrop(true), while the plain drop above uses ItemDrop(false).
                    if (holdItem.name == "lowball")
                    {
                        StartCoroutine(ItemRolling());
                    }
                    else
                    {
                        StartCoroutine(ItemDrop(true));
                    }
                    itemWindow = false;
                    PanelImage.enabled = false;
                    return;
                }
                else if (main.buttonB())
                {
                    //キャンセル
                    playSound(main.SoundEffect22);
                    itemWindow = false;
                    PanelImage.enabled = false;
                    return;
                }
                else if (main.buttonR() && holdItem2 != null && holdItem.name != "chair")
                {
                    //手持ち交換
                    if (holdItem.name == "cart")
                    {
                        // A cart can be neither swapped nor stored. Returning here leaves the menu
                        // open, with no sound played.
                        return;
                    }
                    playSound(main.SoundEffect22);
                    // Bringing an Anbumask out of storage into the hand clears this character's
                    // murder record through clearMurderNo. The one-hand equip at the end of the
                    // method does the same.
                    if (holdItem2.name == "Anbumask")
                    {
                        clearMurderNo(characterNo);
                    }

                    // Aim is dropped before the swap so the pose of the old hand item does not
                    // carry over. It is turned on again below only if the new hand item is an aim
                    // weapon.
                    if (isAimWeapon())
                    {
                        AimWeaponOff();
                    }

                    // Three-way swap of both pairs. Afterwards holdItem is the former stored item
                    // and holdItem2 the former hand item, with each number matching its object.
                    int heldItemNo = isItemHave;
                    isItemHave = isItemHave2;
                    isItemHave2 = heldItemNo;
                    GameObject heldItemObj = holdItem;
                    holdItem = holdItem2;
                    holdItem2 = heldItemObj;

                    // The newly stored item is attached by kind: hats and cat-ear items
                    // (main.isNekoMimi) become accessories, and everything else goes on the torso.
                    if (main.isHat(holdItem2.name))
                    {
                        AcceEquip(holdItem2);
                    }
                    else if (main.isNekoMimi(holdItem2.name))
                    {
                        AcceEquip(holdItem2);
                    }
                    else
                    {
                        itemEquipTorso(holdItem2);
                    }

                    // itemEquipRightHand attaches the new hand item. For a syringe, syr caches its
                    // Syringe component, which the injection checks further down read through
                    // syr.empty.
                    itemEquipRightHand(holdItem, playerRightHand);

                    if (holdItem.name == "syringe")
                    {
                        syr = holdItem.GetComponent<Syringe>();
                    }

                    // If kasa exists, it is destroyed whenever the new hand item is an aim weapon
                    // or a swing weapon. For aim weapons this happens before AimWeaponOn.
                    if (isAimWeapon())
                    {
                        if (kasa != null)
                        {
                            Destroy(kasa);
                        }
                        AimWeaponOn();
                    }

                    if (isSwingWeapon() && kasa != null)
                    {
                        Destroy(kasa);
                    }

                    itemWindow = false;
                    PanelImage.enabled = false;
                    return;
                }
                else if (main.buttonR() && holdItem2 == null && holdItem.name != "chair")
                {
                    //片手しまう
                    if (holdItem.name == "cart")
                    {
                        return;
                    }
                    playSound(main.SoundEffect22);
                    if (isAimWeapon())
                    {
                        AimWeaponOff();
                    }

                    // Storing moves both the number and the object of the hand item into the empty
                    // second slot, then marks the hand slot empty with -1 and null.
                    isItemHave2 = isItemHave;
                    holdItem2 = holdItem;
                    isItemHave = -1;
                    holdItem = null;

                    if (main.isHat(holdItem2.name))
                    {
                        AcceEquip(holdItem2);
                    }
                    else if (holdItem2.name == "Neko01" || holdItem2.name == "Neko02" || holdItem2.name == "Neko03")
                    {
                        // Here the cat-ear case is matched by the names Neko01, Neko02 and Neko03
                        // directly, while the swap branch above asks main.isNekoMimi.
                        AcceEquip(holdItem2);
                    }
                    else
                    {
                        itemEquipTorso(holdItem2);
                    }

                    itemWindow = false;
                    PanelImage.enabled = false;
                    return;
                }
            }

            //ロッカー使用中
            if (lockerWindow)
            {
                // changeDelay is how long after the roll delayedChange swaps the costume.
                float changeDelay = 1.4f;
                // The locker menu closes by itself once the character is more than 1.5 units from
                // myLocker. The door is snapped back to identity rotation and zero position, and
                // root motion is switched off.
                float lockerdist = Vector3.Distance(transform.position, myLocker.transform.position);
                if (lockerdist > 1.5f)
                {
                    anim.applyRootMotion = false;
                    GameObject door;
                    // The door path depends on sex. For 0 it is locker number characterNo + 1
                    // (character 4 opens locker5). For any other value it is always
                    // Menslockers/locker1.
                    if (sex == 0)
                    {
                        door = GameObject.Find("/SCHOOL_ALL/lockers/locker" + (characterNo + 1) + "/door");
                    }
                    else
                    {
                        door = GameObject.Find("/SCHOOL_ALL/Menslockers/locker1/door");
                    }
                    door.transform.localRotation = Quaternion.identity;
                    door.transform.localPosition = Vector3.zero;
                    lockerWindow = false;
                    PanelImage.enabled = false;
                    return;
                }
                else
                {
                    if (Main.English)
                    {
                        showActionText1("(A)Cancel (B)Costume (X)HairColor\n (Y)EyeColor (R)HairStyle (L)EyeGlasses");
                    }
                    else
                    {
                        showActionText1("(A)キャンセル (B)服装 (X)髪色 \n(Y)瞳色 (R)髪型 (L)メガネ");
                    }

                    //着替えなど
                    if (main.buttonA())
                    {
                        // A closes the locker the same way as walking away does: door reset, root
                        // motion off, window and panel closed.
                        playSound(main.SoundEffect22);
                        GameObject door;
                        if (sex == 0)
                        {
                            door = GameObject.Find("/SCHOOL_ALL/lockers/locker" + (characterNo + 1) + "/door");
                        }
                        else
                        {
                            door = GameObject.Find("/SCHOOL_ALL/Menslockers/locker1/door");
                        }
                        door.transform.localRotation = Quaternion.identity;
                        door.transform.localPosition = Vector3.zero;
                        anim.applyRootMotion = false;
                        lockerWindow = false;
                        PanelImage.enabled = false;
                        return;
                    }
                    else if (main.buttonB())
                    {
                        playSound(main.SoundEffect22);
                        // cosNo cycles with jumps. For sex 0 it goes from 13 to 30, and it wraps
                        // to 0 on reaching 36 with model 1 or 39 with model 0. For sex 1 it wraps
                        // to 0 above 7. Example for sex 0: 12 → 13 → 30.
                        cosNo++;
                        if (sex == 0 && cosNo == 13)
                        {
                            cosNo = 30; //スクール水着
                        }

                        if (sex == 0 && model == 1 && cosNo == 36)
                        {
                            cosNo = 0;
                        }
                        if (sex == 0 && model == 0 && cosNo == 39)
                        {
                            cosNo = 0; //体操服
                        }

                        if (sex == 1 && cosNo > 7)
                        {
                            cosNo = 0;
                        }
                        // Root motion is on for the roll animation. delayedChange fires after
                        // changeDelay (1.4 s).
                        anim.applyRootMotion = true;
                        anim.SetTrigger("Roll");
                        // The costume only changes when delayedChange runs, so cosNo already holds
                        // the new value throughout the roll animation.
                        Invoke("delayedChange", changeDelay);
                        return;
                    }
                    else if (main.buttonX())
                    {
                        playSound(main.SoundEffect22);
                        // hairColor wraps to 0 after 10 for sex 0 and after 4 for sex 1. The look
                        // is refreshed through delayedChange with no delay.
                        hairColor++;
                        if (sex == 0 && hairColor > 10)
                        {
                            hairColor = 0;
                        }

                        if (sex == 1 && hairColor > 4)
                        {
                            hairColor = 0;
                        }
                        Invoke("delayedChange", 0.0f);
                        return;
                    }
                    else if (main.buttonY())
                    {
                        playSound(main.SoundEffect22);
                        // eyeColor wraps to 0 after 6 for sex 0 and after 4 for sex 1, for example
                        // 6 → 7 → 0 for sex 0.
                        eyeColor++;
                        if (sex == 0 && eyeColor > 6)
                        {
                            eyeColor = 0;
                        }

                        if (sex == 1 && eyeColor > 4)
                        {
                            eyeColor = 0;
                        }
                        Invoke("delayedChange", 0.0f);
                        return;
                    }
                    else if (main.buttonL())
                    {
                        playSound(main.SoundEffect22);
                        // megane cycles 0, 1, 2 and back to 0 for both sexes.
                        megane++;
                        if (megane > 2)
                        {
                            megane = 0;
                        }
                        Invoke("delayedChange", 0.0f);
                        return;
                    }
                    else if (main.buttonR())
                    {
                        playSound(main.SoundEffect22);
                        // For sex 0, hairNo wraps from 16 back to 1, so this cycle never produces
                        // 0. For sex 1, any increment is reset to 0, so it stays at 0.
                        hairNo++;
                        if (sex == 0 && hairNo > 16)
                        {
                            hairNo = 1;
                        }

                        if (sex == 1 && hairNo > 0)
                        {
                            hairNo = 0;
                        }
                        Invoke("delayedChange", 0.0f);
                        return;
                    }
                }
            }

            //会話中
            if (type < 50 && isCommunicate && talkingNo >= 0)
            {
                // During a conversation the player is held still, the speed parameter is zeroed
                // and the panel is forced on every pass. The block ends with return, so nothing
                // outside the conversation runs until isCommunicate is cleared.
                ax = ay = 0f;
                anim.SetFloat("speed", 0f);
                PanelImage.enabled = true;
                LookAtMe(talkingNo);
                // lookTarget stays on the partner's index for as long as the conversation lasts.
                lookTarget = talkingNo;
                LookAtTarget(talkingNo);
                // clubtext is the optional R prompt. offeredClubNo stays 0 when the partner leads
                // nothing, and the R handler at the end of the conversation requires a value above
                // 0.
                string clubtext = string.Empty;
                int offeredClubNo = 0;
                // A partner whose clubNo is 100 offers membership stored as clubNo 102. The label
                // switches between join and quit by comparing that value with the player's own
                // clubNo.
                if (Main.Characters[talkingNo].clubNo == 100) //生徒会長なら
                {
                    offeredClubNo = 102;
                    if (Main.English)
                    {
                        if (clubNo == offeredClubNo)
                        {
                            clubtext = "(R)Quit Council ";
                        }
                        if (clubNo != offeredClubNo)
                        {
                            clubtext = "(R)Join Council ";
                        }
                    }
                    else
                    {
                        if (clubNo == offeredClubNo)
                        {
                            clubtext = "(R)生徒会退会 ";
                        }
                        if (clubNo != offeredClubNo)
                        {
                            clubtext = "(R)生徒会入会 ";
                        }
                    }
                }
                else
                {
                    // Otherwise main.leaders slots 1 to 9 are compared with talkingNo. A match
                    // sets offeredClubNo to that slot, and if the partner appears in several slots
                    // the highest wins, because later checks overwrite earlier ones.
                    if (main.leaders[1] == talkingNo)
                    {
                        offeredClubNo = 1;
                    }

                    if (main.leaders[2] == talkingNo)
                    {
                        offeredClubNo = 2;
                    }

                    if (main.leaders[3] == talkingNo)
                    {
                        offeredClubNo = 3;
                    }

                    if (main.leaders[4] == talkingNo)
                    {
                        offeredClubNo = 4;
                    }

                    if (main.leaders[5] == talkingNo)
                    {
                        offeredClubNo = 5;
                    }

                    if (main.leaders[6] == talkingNo)
                    {
                        offeredClubNo = 6;
                    }

                    if (main.leaders[7] == talkingNo)
                    {
                        offeredClubNo = 7;
                    }

                    if (main.leaders[8] == talkingNo)
                    {
                        offeredClubNo = 8;
                    }

                    if (main.leaders[9] == talkingNo)
                    {
                        offeredClubNo = 9;
                    }

                    if (Main.English)
                    {
                        // Club names are read from clubNameE or clubNameJ at index offeredClubNo,
                        // so both arrays need entries for indices 1 through 9.
                        if (offeredClubNo >= 1 && clubNo == offeredClubNo)
                        {
                            clubtext = "(R)Quit " + clubNameE[offeredClubNo] + " club ";
                        }

                        if (offeredClubNo >= 1 && clubNo != offeredClubNo)
                        {
                            clubtext = "(R)Join " + clubNameE[offeredClubNo] + " club ";
                        }
                    }
                    else
                    {
                        if (offeredClubNo >= 1 && clubNo == offeredClubNo)
                        {
                            clubtext = "(R)" + clubNameJ[offeredClubNo] + "部退部 ";
                        }

                        if (offeredClubNo >= 1 && clubNo != offeredClubNo)
                        {
                            clubtext = "(R)" + clubNameJ[offeredClubNo] + "部入部 ";
                        }
                    }
                }

                // kissable requires that the partner's kissTimer has run down to 0 or below and
                // that the partner names this character as lover.
                bool kissable = false;
                bool canAskOut = false;
                if (Main.Characters[talkingNo].kissTimer <= 0.0f && Main.Characters[talkingNo].lover == characterNo)
                {
                    kissable = true;
                }
                // canAskOut requires a clear kissTimer, a partner who is not already this
                // character's lover, and Main.Characters[characterNo].reputation[talkingNo] of at
                // least 50. The Length check keeps talkingNo inside that array.
                if (talkingNo < Main.Characters[characterNo].reputation.Length && Main.Characters[talkingNo].kissTimer <= 0.0f && Main.Characters[talkingNo].lover != characterNo && Main.Characters[characterNo].reputation[talkingNo] >= 50.0f)
                {
                    canAskOut = true;
                }

                // Zombie mode removes both romantic options, even if their conditions held.
                if (main.isZombie)
                {
                    kissable = canAskOut = false;
                }

                // story is extra status text from KissAskOutInterval. It is computed once here and
                // appended to every conversation prompt below.
                string story = KissAskOutInterval(talkingNo);
                // Branch order: a pending request (isWantAny), then a confession (isConfess), then
                // giving or selling an item, kiss, ask out, SNS exchange and plain talk. The first
                // two return, and the other five fall through to the shared X, Y, B, L and R
                // handlers.
                if (Main.Characters[talkingNo].isWantAny)
                {
                    if (Main.English)
                    {
                        showActionText1("deliver? (X)Skip\n (Y)Yes (B)No (L)Info.\n#" + (talkingNo + 1) + " " + getName(talkingNo) + "\nEval for you:" + getReputation(talkingNo).ToString("0.0"));
                    }
                    else
                    {
                        showActionText1("届ける？ (X)Skip\n (Y)はい (B)いいえ (L)情報.\n#" + (talkingNo + 1) + " " + getName(talkingNo) + "\nあなたへの感情:" + getReputation(talkingNo).ToString("0.0"));
                    }
                    // Y accepts the request. isWantAny is cleared, but wantAny keeps the wanted
                    // food index, which the gift branch later compares with the handed item's
                    // name.
                    if (main.buttonY()) //はい
                    {
                        playSound(main.SoundEffect22);
                        Main.Characters[talkingNo].isWantAny = false;
                        if (Main.English)
                        {
                            showTalkText("Okay\n");
                        }
                        else
                        {
                            showTalkText("いいよ");
                        }
                        if (Main.English)
                        {
                            // The partner's reply names the wanted item by looking up
                            // foods[wantAny].
                            Main.Characters[talkingNo].showTalkText("thanks!\n" + foods[Main.Characters[talkingNo].wantAny] + "\nI'm waiting");
                        }
                        else
                        {
                            Main.Characters[talkingNo].showTalkText("ありがとう!\n" + foods[Main.Characters[talkingNo].wantAny] + "\n待ってるね");
                        }
                        anim.SetTrigger("Greet2");
                        PanelImage.enabled = false;
                        isCommunicate = false;
                    }
                    else if (main.buttonB()) //いいえ
                    {
                        // B refuses. The partner loses 30 emotion and 10 from reputation[2], and
                        // both isWantAny and wantAny are cleared, so the request cannot be
                        // fulfilled later.
                        playSound(main.SoundEffect22);
                        if (Main.English)
                        {
                            showTalkText("Sorry\nI7m busy");
                        }
                        else
                        {
                            showTalkText("ごめん\n忙しい");
                        }
                        anim.SetTrigger("Greet");
                        Main.Characters[talkingNo].showTalkText(".....");
                        Main.Characters[talkingNo].anim.SetTrigger("Sad");
                        Main.Characters[talkingNo].emotion -= 30;
                        Main.Characters[talkingNo].pointText("-30emotion", Color.blue);
                        Main.Characters[talkingNo].reputation[2] -= 10;
                        Main.Characters[talkingNo].isWantAny = false;
                        Main.Characters[talkingNo].wantAny = -1;
                        PanelImage.enabled = false;
                        isCommunicate = false;
                    }
                    else if (main.buttonL())
                    {
                        // L toggles the information window for the partner without ending the
                        // conversation. The next pass redraws the same prompt.
                        playSound(main.SoundEffect22);
                        if (informationWindow)
                        {
                            Text.text = string.Empty;
                            informationWindow = false;
                            informationNo = -1;
                        }
                        else
                        {
                            informationWindow = true;
                            informationNo = talkingNo;
                        }
                    }
                    else if (main.buttonX())
                    {
                        //パス
                        Main.Characters[talkingNo].isWantAny = false;
                        // Skip clears the request, resets both sides' lastCommunicateNo to -1, and
                        // sets the partner's timer2 to 5.0 and the player's to 0 before
                        // stopTalkingEachOther ends the exchange.
                        Main.Characters[talkingNo].wantAny = -1;
                        playSound(main.SoundEffect22);
                        PanelImage.enabled = false;
                        Main.Characters[talkingNo].lastCommunicateNo = -1;
                        Main.Characters[talkingNo].timer2 = 5.0f;
                        lastCommunicateNo = -1;
                        timer2 = 0.0f;
                        stopTalkingEachOther();
                    }
                    return;
                }
                else if (isConfess && lover != talkingNo && Main.Characters[talkingNo].lover != characterNo)
                {
                    // A confession is offered while isConfess is set and neither side already
                    // names the other as lover. It uses the same Y, B, L and X layout as the
                    // request branch.
                    if (Main.English)
                    {
                        showActionText1("Confess (X)Skip\n (Y)Yes (B)No (L)Info.\n#" + (talkingNo + 1) + " " + getName(talkingNo) + "\nEval for you:" + getReputation(talkingNo).ToString("0.0"));
                    }
                    else
                    {
                        showActionText1("告白 (X)Skip\n (Y)はい (B)いいえ (L)情報.\n#" + (talkingNo + 1) + " " + getName(talkingNo) + "\nあなたへの感情:" + getReputation(talkingNo).ToString("0.0"));
                    }

                    if (main.buttonY()) //はい
                    {
                        playSound(main.SoundEffect22);
                        if (Main.English)
                        {
                            showTalkText("Of Course!");
                        }
                        else
                        {
                            showTalkText("ありがとう");
                        }

                        anim.SetTrigger("Greet2");
                        // The lover link is set both ways. The partner then follows the player
                        // (FollowMe, goalNo = player), the same as Follow me.
                        lover = talkingNo;
                        Main.Characters[talkingNo].lover = characterNo;
                        // Both kissTimers are zeroed, so the kiss option, which needs kissTimer at
                        // 0 or below, is open to the new couple right away.
                        kissTimer = 0;
                        Main.Characters[talkingNo].kissTimer = 0;
                        Main.Characters[talkingNo].state = (int)CharacterState.FollowMe;
                        Main.Characters[talkingNo].goal = null;
                        Main.Characters[talkingNo].goalNo = characterNo;
                        // newGoal runs after state, goal and goalNo are all set, so the partner's
                        // new plan uses the FollowMe target rather than the old goal.
                        Main.Characters[talkingNo].newGoal();
                        emotion += 30;
                        pointText("+30emotion", new Color(1, 0.5f, 0.5f));
                        Main.Characters[talkingNo].emotion += 30;
                        Main.Characters[talkingNo].pointText("+30emotion", new Color(1, 0.5f, 0.5f));
                        if (Main.English)
                        {
                            // The announcement is shown through Main.Characters[2].showMessage,
                            // not this character's own showMessage.
                            Main.Characters[2].showMessage(getName(characterNo) + " and " + getName(talkingNo) + " have become lovers");
                        }
                        else
                        {
                            Main.Characters[2].showMessage(getName(characterNo) + "と" + getName(talkingNo) + "は恋人になりました");
                        }

                        PanelImage.enabled = false;
                        isCommunicate = false;
                        stopTalkingEachOther();
                    }
                    else if (main.buttonB())
                    {
                        //いいえ
                        playSound(main.SoundEffect22);
                        if (Main.English)
                        {
                            showTalkText("I’m sorry");
                        }
                        else
                        {
                            showTalkText("ごめんなさい");
                        }

                        anim.SetTrigger("Greet");
                        Main.Characters[talkingNo].showTalkText(".....");
                        Main.Characters[talkingNo].anim.SetTrigger("Sad");
                        Main.Characters[talkingNo].emotion -= 30;
                        Main.Characters[talkingNo].pointText("-30emotion", Color.blue);
                        Main.Characters[talkingNo].reputation[2] -= 10;
                        PanelImage.enabled = false;
                        isCommunicate = false;
                        stopTalkingEachOther();
                    }
                    else if (main.buttonL())
                    {
                        playSound(main.SoundEffect22);
                        if (informationWindow)
                        {
                            Text.text = string.Empty;
                            informationWindow = false;
                            informationNo = -1;
                        }
                        else
                        {
                            informationWindow = true;
                            informationNo = talkingNo;
                        }
                    }
                    else if (main.buttonX())
                    {
                        //パス
                        playSound(main.SoundEffect22);
                        PanelImage.enabled = false;
                        Main.Characters[talkingNo].lastCommunicateNo = -1;
                        Main.Characters[talkingNo].timer2 = 5.0f;
                        lastCommunicateNo = -1;
                        timer2 = 0.0f;
                        stopTalkingEachOther();
                    }
                    return;
                }
                else if (isItemHave != -1 && Main.Characters[talkingNo].holdItem == null)
                {
                    // The item branch applies when the player holds something (isItemHave is not
                    // -1) and the partner's hand is empty. A partner of type 2 is offered a sale
                    // instead of a gift for item numbers below 100.
                    if (Main.Characters[talkingNo].type == 2 && isItemHave < 100)
                    {
                        if (Main.Spanish)
                        {
                            showActionText1("hablando (X)Omitir\n (Y)Alabanza (B)Degradar\n(A)Vender " + clubtext + "(L)Info.\n#" + (talkingNo + 1) + " " + getName(talkingNo) + "\nEval for you:" + getReputation(talkingNo).ToString("0.0") + story);
                        }
                        else if (Main.English)
                        {
                            showActionText1("TALKING (X)Skip\n (Y)Praise (B)Degrade\n(A)Sell " + holdItem.name + " " + clubtext + "(L)Info.\n#" + (talkingNo + 1) + " " + getName(talkingNo) + "\nEval for you:" + getReputation(talkingNo).ToString("0.0") + story);
                        }
                        else
                        {
                            showActionText1("会話中 (X)Skip\n (Y)ほめる (B)けなす\n(A)" + holdItem.name + "を売る " + clubtext + "(L)情報\n#" + (talkingNo + 1) + " " + getName(talkingNo) + "\nあなたへの感情:" + getReputation(talkingNo).ToString("0.0") + story);
                        }
                    }
                    else
                    {
                        if (Main.Spanish)
                        {
                            showActionText1("hablando (X)Omitir\n (Y)Alabanza (B)Degradar\n(A)Dar " + holdItem.name + " " + clubtext + "(L)Info.\n#" + (talkingNo + 1) + " " + getName(talkingNo) + "\nEval for you:" + getReputation(talkingNo).ToString("0.0") + story);
                        }
                        else if (Main.English)
                        {
                            showActionText1("TALKING (X)Skip\n (Y)Praise (B)Degrade\n(A)Give " + holdItem.name + " " + clubtext + "(L)Info.\n#" + (talkingNo + 1) + " " + getName(talkingNo) + "\nEval for you:" + getReputation(talkingNo).ToString("0.0") + story);
                        }
                        else
                        {
                            showActionText1("会話中 (X)Skip\n (Y)ほめる (B)けなす\n(A)" + holdItem.name + "を渡す " + clubtext + "(L)情報\n#" + (talkingNo + 1) + " " + getName(talkingNo) + "\nあなたへの感情:" + getReputation(talkingNo).ToString("0.0") + story);
                        }
                    }
                    // The A handler checks holdItem and the partner's empty hand again, because
                    // the prompt was chosen from isItemHave alone.
                    if (main.buttonA() && holdItem && Main.Characters[talkingNo].holdItem == null)
                    {
                        playSound(main.SoundEffect22);

                        // Any item numbered below 100 completes mission 4 as soon as A is pressed,
                        // even if the sale then fails for lack of money or the gift is refused.
                        if (isItemHave < 100)
                        {
                            main.SetMissionComplete(4);
                        }

                        if (Main.Characters[talkingNo].type == 2 && isItemHave < 100)
                        {
                            //生徒会長に売る
                            playSound(main.SoundEffect11);
                            // The price defaults to 50. Tuna and item number 11 raise it to 100.
                            // Item numbers 11 and 12 are checked after the names, so they override
                            // any name-based price.
                            int price = 50;
                            if (holdItem.name == "Shark")
                            {
                                price = 50;
                            }

                            if (holdItem.name == "Tuna")
                            {
                                price = 100;
                            }

                            if (holdItem.name == "Orca")
                            {
                                price = 50;
                            }

                            if (holdItem.name == "Dolphin")
                            {
                                price = 50;
                            }

                            if (holdItem.name == "Turtle")
                            {
                                price = 50;
                            }

                            if (isItemHave == 11)
                            {
                                price = 100;
                            }

                            if (isItemHave == 12)
                            {
                                price = 50;
                            }

                            // The sale goes through only if the buyer's own money covers the
                            // price. The money moves from buyer to player, and the item object is
                            // destroyed rather than handed over.
                            if (Main.Characters[talkingNo].money >= price)
                            {
                                money += price;
                                if (Main.English)
                                {
                                    // English divides by 100 with integer division, so a price of
                                    // 100 shows +$1, while Japanese shows the raw value with 円.
                                    pointText("+$" + price / 100, Color.yellow);
                                }
                                else
                                {
                                    pointText("+" + price + "円", Color.yellow);
                                }

                                Destroy(holdItem);
                                holdItem = null;
                                isItemHave = -1;
                                Main.Characters[talkingNo].anim.SetTrigger("Greet");
                                Main.Characters[talkingNo].money -= price;
                                Main.Characters[talkingNo].LookAtNow(characterNo);
                                if (Main.English)
                                {
                                    Main.Characters[talkingNo].showTalkText("Thank you!\nI buy it");
                                }
                                else
                                {
                                    Main.Characters[talkingNo].showTalkText("ありがとう\n買い取った");
                                }
                                PanelImage.enabled = false;
                                isCommunicate = false;
                                return;
                            }
                            else
                            {
                                // Without enough money the sale is refused and the conversation
                                // ends, but the item stays in the player's hand.
                                if (Main.English)
                                {
                                    Main.Characters[talkingNo].showTalkText("I'm sorry\nI can't buy it\nbecause I'm short on money");
                                }
                                else
                                {
                                    Main.Characters[talkingNo].showTalkText("所持金が足りないので\n今は買えません");
                                }
                                PanelImage.enabled = false;
                                isCommunicate = false;
                                return;
                            }
                        }
                        else
                        {
                            //友好度がマイナスの相手には物を渡せない
                            if (Main.Characters[talkingNo].reputation[characterNo] < 0)
                            {
                                // A partner whose reputation for this character is negative
                                // refuses. This return leaves isCommunicate set, so the
                                // conversation stays open.
                                if (Main.English)
                                {
                                    Main.Characters[talkingNo].showTalkText("Not for me");
                                }
                                else
                                {
                                    Main.Characters[talkingNo].showTalkText("いらない");
                                }
                                return;
                            }

                            //爆弾処理
                            if (holdItem.name == "TimeBomb" || holdItem.name == "BigTimeBomb")
                            {
                                // A TimeBomb or BigTimeBomb has its trigger flag set on its
                                // TimeBomb component before it is handed over. A Mine or BigMine
                                // has the flag set on its Mime component. The gift then continues
                                // normally.
                                holdItem.GetComponent<TimeBomb>().trigger = true;
                            }

                            if (holdItem.name == "Mine" || holdItem.name == "BigMine")
                            {
                                holdItem.GetComponent<Mime>().trigger = true;
                            }

                            //ネコ耳をあげた場合は退散する
                            if (holdItem && main.isNekoMimi(holdItem.name) && Main.Characters[talkingNo].nekoMimi == 0)
                            {
                                // A cat-ear item goes straight onto a partner whose nekoMimi is 0,
                                // as an accessory. Their evaluation of this character rises by
                                // Random.Range(15, 35); that is the int overload, so the gain is
                                // 15 to 34.
                                Main.Characters[talkingNo].AcceEquip(holdItem);
                                Main.Characters[talkingNo].nekoMimi = main.nekoMimiNo(holdItem.name);
                                holdItem = null;
                                isItemHave = -1;
                                float eval = UnityEngine.Random.Range(15, 35);
                                Main.Characters[talkingNo].sendEval0(characterNo, eval);
                                PanelImage.enabled = false;
                                isCommunicate = false;
                                return;
                            }

                            //帽子を渡した場合は退散する
                            if (holdItem && main.isHat(holdItem.name) && Main.Characters[talkingNo].hatNo == 0)
                            {
                                // A hat follows the same path for a partner whose hatNo is 0,
                                // setting hatNo from main.hatNo and giving the same 15 to 34
                                // evaluation gain.
                                Main.Characters[talkingNo].AcceEquip(holdItem);
                                Main.Characters[talkingNo].hatNo = main.hatNo(holdItem.name);
                                holdItem = null;
                                isItemHave = -1;
                                float eval = UnityEngine.Random.Range(15, 35);
                                Main.Characters[talkingNo].sendEval0(characterNo, eval);
                                PanelImage.enabled = false;
                                isCommunicate = false;
                                return;
                            }

                            // Any other item becomes the partner's hand item and is attached to
                            // their right hand. Their isItemHave is copied from this character's,
                            // so their pair stays matched.
                            Main.Characters[talkingNo].holdItem = holdItem;
                            Main.Characters[talkingNo].itemEquipRightHand(Main.Characters[talkingNo].holdItem, Main.Characters[talkingNo].playerRightHand);
                            Main.Characters[talkingNo].isItemHave = isItemHave;
                            // Handing over the requested food (foods[wantAny] equal to the item
                            // name) doubles the gain: Random.Range(20, 50) is 20 to 49, so times 2
                            // it becomes 40 to 98. wantAny is then cleared.
                            if (Main.Characters[talkingNo].wantAny != -1 && foods[Main.Characters[talkingNo].wantAny] == holdItem.name) //欲しいもの
                            {
                                //欲しいものを渡した場合
                                if (Main.English)
                                {
                                    Main.Characters[talkingNo].showTalkText("Thank you!\nI believe you");
                                }
                                else
                                {
                                    Main.Characters[talkingNo].showTalkText("ありがとう\n信じてたよ");
                                }

                                float eval2 = UnityEngine.Random.Range(20, 50) * 2;
                                Main.Characters[talkingNo].sendEval0(characterNo, eval2);
                                Main.Characters[talkingNo].wantAny = -1;
                                holdItem = null;
                                isItemHave = -1;
                                PanelImage.enabled = false;
                                isCommunicate = false;
                                return;
                            }

                            // Handing over an aim weapon drops this character's aim. The partner's
                            // gunfire point, reload and magazine are then loaded from the weapon
                            // so their counters match the item.
                            if (isAimWeapon())
                            {
                                AimWeaponOff();
                                Main.Characters[talkingNo].gunfire = Main.Characters[talkingNo].holdItem.transform.Find("gunFire");
                                Main.Characters[talkingNo].reload = Main.Characters[talkingNo].holdItem.GetComponent<weapon>().bullets;
                                Main.Characters[talkingNo].magazine = Main.Characters[talkingNo].holdItem.GetComponent<weapon>().magazine;
                            }

                            //物を渡した場合の相手のコメント
                            Main.Characters[talkingNo].LookAtNow(characterNo);
                            // The reply depends on the item: a cart, a bag given to a partner of
                            // type 1 to 4, a food other than the one requested, or plain thanks.
                            // Only plain thanks adds evaluation, 20 to 49.
                            if (holdItem.name == "cart")
                            {
                                if (Main.English)
                                {
                                    Main.Characters[talkingNo].showTalkText("This is heavy");
                                }
                                else
                                {
                                    Main.Characters[talkingNo].showTalkText("重いよ");
                                }
                            }
                            else if (holdItem.name == "bag" && (Main.Characters[talkingNo].type >= 1 && Main.Characters[talkingNo].type <= 4))
                            {
                                if (Main.English)
                                {
                                    Main.Characters[talkingNo].showTalkText("You don't\n need a\n textbook?");
                                }
                                else
                                {
                                    Main.Characters[talkingNo].showTalkText("教科書\n無くても\nいいのか？");
                                }
                            }
                            else if (Main.Characters[talkingNo].wantAny != -1 && foods[Main.Characters[talkingNo].wantAny] != holdItem.name) //欲しいものと違う
                            {
                                if (Main.English)
                                {
                                    Main.Characters[talkingNo].showTalkText(foods[Main.Characters[talkingNo].wantAny] + "\nquite unlike");
                                }
                                else
                                {
                                    Main.Characters[talkingNo].showTalkText(foods[Main.Characters[talkingNo].wantAny] + "と違う");
                                }
                            }
                            else
                            {
                                if (Main.English)
                                {
                                    Main.Characters[talkingNo].showTalkText("Thank you!");
                                }
                                else
                                {
                                    Main.Characters[talkingNo].showTalkText("ありがとう");
                                }
                                float eval = UnityEngine.Random.Range(20, 50);
                                Main.Characters[talkingNo].sendEval0(characterNo, eval);
                            }

                            //所持アイテムを相手に渡した
                            holdItem = null;
                            // The object is not destroyed here, because it now belongs to the
                            // partner. Only this side's two hand references are cleared.
                            isItemHave = -1;
                            PanelImage.enabled = false;
                            isCommunicate = false;
                            return;
                        }
                    }
                }
                else if (kissable)
                {
                    if (Main.Spanish)
                    {
                        showActionText1("Hablando (X)Omitir\n (Y)Alabanza (B)Degradar\n(A)Kiss" + clubtext + "(L)Info.\n#" + (talkingNo + 1) + " " + getName(talkingNo) + "\nEval for you:" + getReputation(talkingNo).ToString("0.0") + story);
                    }
                    else if (Main.English)
                    {
                        showActionText1("TALKING (X)Skip\n (Y)Praise (B)Degrade\n (A)Kiss" + clubtext + " (L)Info.\n#" + (talkingNo + 1) + " " + getName(talkingNo) + "\nEval for you:" + getReputation(talkingNo).ToString("0.0") + story);
                    }
                    else
                    {
                        showActionText1("会話中 (X)Skip\n (Y)ほめる (B)けなす\n (A)キス " + clubtext + "(L)情報\n#" + (talkingNo + 1) + " " + getName(talkingNo) + "\nあなたへの感情:" + getReputation(talkingNo).ToString("0.0") + story);
                    }

                    // A kiss is refused 10% of the time, when Random.Range(0, 10000) is below
                    // 1000. A refusal sets the partner's kissTimer to 15 and ends the talk.
                    // Otherwise kissTimer becomes 240 and the kiss coroutine runs.
                    if (main.buttonA() && kissable)
                    {
                        playSound(main.SoundEffect22);

                        //キスを断られた場合1/10で照れ隠し
                        if (UnityEngine.Random.Range(0, 10000) < 1000)
                        {
                            if (Main.Characters[talkingNo].sex == 1)
                            {
                                if (Main.English)
                                {
                                    Main.Characters[talkingNo].showTalkText("kiss\nJust a moment");
                                }
                                else
                                {
                                    Main.Characters[talkingNo].showTalkText("ちょっと待ってろ");
                                }
                            }
                            else
                            {
                                if (Main.English)
                                {
                                    Main.Characters[talkingNo].showTalkText("kiss\nJust a moment");
                                }
                                else
                                {
                                    Main.Characters[talkingNo].showTalkText("えー\nちょっと待ってよ");
                                }
                            }
                            Main.Characters[talkingNo].kissTimer = 15;
                            PanelImage.enabled = false;
                            Main.Characters[talkingNo].lastCommunicateNo = -1;
                            Main.Characters[talkingNo].timer2 = 0.0f;
                            stopTalkingEachOther();
                        }
                        else
                        {
                            Main.Characters[talkingNo].kissTimer = 240;
                            PanelImage.enabled = false;
                            StartCoroutine(kiss(talkingNo));
                        }
                        return;
                    }
                }
                else if (canAskOut)
                {
                    if (Main.Spanish)
                    {
                        showActionText1("Hablando (X)Omitir\n (Y)Alabanza (B)Degradar\n(A)Para salir" + clubtext + "(L)Info.\n#" + (talkingNo + 1) + " " + getName(talkingNo) + "\nEval for you:" + getReputation(talkingNo).ToString("0.0") + story);
                    }
                    else if (Main.English)
                    {
                        showActionText1("TALKING (X)Skip\n (Y)Praise (B)Degrade\n (A)AskOut" + clubtext + " (L)Info.\n#" + (talkingNo + 1) + " " + getName(talkingNo) + "\nEval for you:" + getReputation(talkingNo).ToString("0.0") + story);
                    }
                    else
                    {
                        showActionText1("会話中 (X)Skip\n (Y)ほめる (B)けなす\n (A)告白 " + clubtext + "(L)情報\n#" + (talkingNo + 1) + " " + getName(talkingNo) + "\nあなたへの感情:" + getReputation(talkingNo).ToString("0.0") + story);
                    }

                    // Asking out puts 240 on the partner's kissTimer before LoveYou starts. Both
                    // kiss and ask-out need kissTimer at 0 or below, so both stay closed until it
                    // runs down.
                    if (main.buttonA() && canAskOut)
                    {
                        playSound(main.SoundEffect22);
                        Main.Characters[talkingNo].kissTimer = 240;
                        PanelImage.enabled = false;
                        StartCoroutine(LoveYou(talkingNo));
                        return;
                    }
                }
                else if (Main.Characters[talkingNo].type < 40 && main.environment.email[talkingNo] == 0
                    && Main.Characters[talkingNo].reputation[characterNo] >= 20 && reputation[talkingNo] >= 20)
                {
                    // The SNS exchange is offered to partners with type below 40 and
                    // environment.email[talkingNo] equal to 0, when reputation is at least 20 in
                    // both directions.
                    if (Main.Spanish)
                    {
                        showActionText1("Hablando (X)Omitir\n (Y)Alabanza (B)Degradar\n(A)GetSNS " + clubtext + "(L)Info.\n#" + (talkingNo + 1) + " " + getName(talkingNo) + "\nEval for you:" + getReputation(talkingNo).ToString("0.0") + story);
                    }
                    else if (Main.English)
                    {
                        showActionText1("TALKING (X)Skip\n (Y)Praise (B)Degrade\n (A)GetSNS " + clubtext + " (L)Info.\n#" + (talkingNo + 1) + " " + getName(talkingNo) + "\nEval for you:" + getReputation(talkingNo).ToString("0.0") + story);
                    }
                    else
                    {
                        showActionText1("会話中 (X)Skip\n (Y)ほめる (B)けなす\n (A)SNS交換 " + clubtext + "(L)情報\n#" + (talkingNo + 1) + " " + getName(talkingNo) + "\nあなたへの感情:" + getReputation(talkingNo).ToString("0.0") + story);
                    }

                    if (main.buttonA())
                    {
                        playSound(main.SoundEffect22);
                        PanelImage.enabled = false;
                        StartCoroutine(GetEmail(talkingNo));
                        return;
                    }
                }
                else
                {
                    if (Main.Spanish)
                    {
                        showActionText1("Hablando (X)Omitir\n (Y)Alabanza (B)Degradar\n " + clubtext + " (L)Info.\n#" + (talkingNo + 1) + " " + getName(talkingNo) + "\nEval for you:" + getReputation(talkingNo).ToString("0.0") + story);
                    }
                    else if (Main.English)
                    {
                        showActionText1("TALKING (X)Skip\n (Y)Praise (B)Degrade\n " + clubtext + " (L)Info.\n#" + (talkingNo + 1) + " " + getName(talkingNo) + "\nEval for you:" + getReputation(talkingNo).ToString("0.0") + story);
                    }
                    else
                    {
                        showActionText1("会話中 (X)Skip\n (Y)ほめる (B)けなす\n " + clubtext + "(L)情報\n#" + (talkingNo + 1) + " " + getName(talkingNo) + "\nあなたへの感情:" + getReputation(talkingNo).ToString("0.0") + story);
                    }
                }

                // These shared handlers serve the item, kiss, ask-out, SNS and plain branches. X
                // leaves the conversation with the same bookkeeping as Skip in the request branch.
                if (main.buttonX())
                {
                    //立ち去る
                    playSound(main.SoundEffect22);
                    PanelImage.enabled = false;
                    Main.Characters[talkingNo].lastCommunicateNo = -1;
                    Main.Characters[talkingNo].timer2 = 5.0f;
                    lastCommunicateNo = -1;
                    timer2 = 0.0f;
                    stopTalkingEachOther();
                }
                else if (main.buttonY())
                {
                    // Y praises. For sex 0 the line comes from good2E or good2. For other values
                    // English still uses good2E and Japanese uses b_good2. Mission 2 completes,
                    // and sendEval adds 15 to 34.
                    playSound(main.SoundEffect22);
                    if (sex == 0)
                    {
                        if (Main.English)
                        {
                            showTalkText(good2E[UnityEngine.Random.Range(0, good2E.Length)]);
                        }
                        else
                        {
                            showTalkText(good2[UnityEngine.Random.Range(0, good2.Length)]);
                        }
                    }
                    else
                    {
                        if (Main.English)
                        {
                            showTalkText(good2E[UnityEngine.Random.Range(0, good2E.Length)]);
                        }
                        else
                        {
                            showTalkText(b_good2[UnityEngine.Random.Range(0, b_good2.Length)]);
                        }
                    }

                    main.SetMissionComplete(2);
                    float eval = UnityEngine.Random.Range(15, 35);
                    Main.Characters[talkingNo].sendEval(characterNo, eval);
                    PanelImage.enabled = false;
                    isCommunicate = false;
                }
                else if (main.buttonB())
                {
                    //駄目出し
                    playSound(main.SoundEffect22);
                    // B criticises, lowering the partner's evaluation through sendEval by 5 to 14,
                    // the int Random.Range result negated.
                    if (Main.English)
                    {
                        showTalkText(bad2E[UnityEngine.Random.Range(0, bad2E.Length)]);
                    }
                    else
                    {
                        showTalkText(bad2[UnityEngine.Random.Range(0, bad2.Length)]);
                    }

                    float eval = UnityEngine.Random.Range(5, 15);
                    Main.Characters[talkingNo].sendEval(characterNo, -eval);
                    PanelImage.enabled = false;
                    isCommunicate = false;
                }
                else if (main.buttonL())
                {
                    playSound(main.SoundEffect22);
                    if (informationWindow)
                    {
                        Text.text = string.Empty;
                        informationWindow = false;
                        informationNo = -1;
                    }
                    else
                    {
                        informationWindow = true;
                        informationNo = talkingNo;
                    }
                }
                else if (main.buttonR() && offeredClubNo > 0)
                {
                    //部活もしくは生徒会への入退会
                    playSound(main.SoundEffect22);
                    // R joins or leaves the offered club, and the change is saved through
                    // main.envSave at the end. offeredClubNo 102 takes the council path, which
                    // also handles the arm band.
                    PanelImage.enabled = false;
                    Main.Characters[talkingNo].LookAtNow(characterNo);
                    if (offeredClubNo == 102) //生徒会
                    {
                        if (clubNo == offeredClubNo)
                        {
                            if (Main.English)
                            {
                                Main.Characters[talkingNo].showTalkText("Bye");
                            }
                            else
                            {
                                Main.Characters[talkingNo].showTalkText("じゃあね");
                            }

                            if (Main.English)
                            {
                                showMessage(getName(characterNo) + " quit Council");
                            }
                            else
                            {
                                showMessage(getName(characterNo) + "は生徒会を退会した");
                            }

                            // Leaving the council resets clubNo to 0, clears isArmBand and hides
                            // the arm band renderer. The band object itself is left in place.
                            clubNo = 0;
                            isArmBand = false;
                            armBand.enabled = false;
                        }
                        else
                        {
                            main.SetMissionComplete(16);
                            clubNo = offeredClubNo;
                            if (Main.English)
                            {
                                Main.Characters[talkingNo].showTalkText("Welcome!");
                            }
                            else
                            {
                                Main.Characters[talkingNo].showTalkText("歓迎する");
                            }

                            if (Main.English)
                            {
                                showMessage(getName(characterNo) + " joined Council");
                            }
                            else
                            {
                                showMessage(getName(characterNo) + "は生徒会に入会した");
                            }

                            isArmBand = true;
                            // The band is instantiated under the LeftArm bone of
                            // Main.CharacterObjects[2], placed with fixed local offsets, and given
                            // main.armBands[3] as its material.
                            Transform leftArm = FindDeep(Main.CharacterObjects[2], "LeftArm").transform;
                            GameObject armBandObj = Instantiate((GameObject)Resources.Load("Yandere/ArmBand"), Vector3.zero, Quaternion.identity, leftArm);
                            // Removing "(Clone)" keeps the instance name equal to the prefab name.
                            // Instantiate adds that suffix to copies.
                            armBandObj.name = armBandObj.name.Replace("(Clone)", string.Empty);
                            armBandObj.transform.localPosition = new Vector3(-0.08f, -0.008f, 0.003f);
                            armBandObj.transform.localRotation = Quaternion.Euler(-85.36f, 194.9f, 73.9f);
                            armBand = armBandObj.GetComponent<MeshRenderer>();
                            armBand.enabled = true;
                            armBand.sharedMaterial = main.armBands[3];
                        }
                    }
                    else
                    {
                        if (clubNo == offeredClubNo)
                        {
                            if (Main.English)
                            {
                                Main.Characters[talkingNo].showTalkText("Bye");
                            }
                            else
                            {
                                Main.Characters[talkingNo].showTalkText("じゃあね");
                            }

                            if (Main.English)
                            {
                                showMessage(getName(characterNo) + " quit " + clubNameE[clubNo] + " club");
                            }
                            else
                            {
                                showMessage(getName(characterNo) + "は" + clubNameJ[clubNo] + "部を退部した");
                            }

                            clubNo = 0;
                        }
                        else
                        {
                            main.SetMissionComplete(16);
                            clubNo = offeredClubNo;
                            if (Main.English)
                            {
                                Main.Characters[talkingNo].showTalkText("Welcome!");
                            }
                            else
                            {
                                Main.Characters[talkingNo].showTalkText("歓迎する");
                            }

                            if (Main.English)
                            {
                                showMessage(getName(characterNo) + " joined " + clubNameE[clubNo] + " club");
                            }
                            else
                            {
                                showMessage(getName(characterNo) + "は" + clubNameJ[clubNo] + "部に入部した");
                            }
                        }
                    }
                    Main.Characters[talkingNo].anim.SetTrigger("Greet2");
                    anim.SetTrigger("Greet");
                    // Both sides greet, and envSave stores the membership change before the
                    // conversation is closed.
                    main.envSave();
                    isCommunicate = false;
                }
                return;
            }

            //ここから会話中でない場合
            if (!isCommunicate && !itemWindow && !lockerWindow && !messageWindow)
            {
                // With no window flag set, the panel is hidden. Each window turns PanelImage back
                // on when it opens.
                PanelImage.enabled = false;
            }

            // The item and locker blocks above return only when a button is handled, and the
            // conversation block needs talkingNo at 0 or more. These three returns keep every
            // world action below from running while a window is open.
            if (isCommunicate)
            {
                return;
            }

            //所持アイテム
            if (itemWindow)
            {
                return;
            }

            //ロッカー使用中
            if (lockerWindow)
            {
                return;
            }

            //SMS
            if (!messageWindow && main.buttonY())
            {
                // Y opens the phone window. The same press is not also handled inside it, because
                // this branch returns at once.
                messageWindow = true;
                PanelImage.enabled = true;
                return;
            }
            else if (messageWindow)
            {
                // Before the camera is on, the phone offers follow, call and bye. R turns on
                // SmartPhoneFrame, which switches the window to photo mode from the next pass.
                if (!main.SmartPhoneFrame.enabled)
                {
                    if (Main.English)
                    {
                        showActionText1("(Y)Cancel (R)Camera On\n(X)Follow me (A)Call \n(B)ByeBye");
                    }
                    else
                    {
                        showActionText1("(Y)キャンセル (R)カメラ使う\n(X)ついてきて (A)来て \n(B)ByeBye");
                    }

                    if (main.buttonR())
                    {
                        main.SmartPhoneFrame.enabled = true;
                        return;
                    }
                }
                else
                {
                    //写真撮影中
                    PanelImage.enabled = false;

                    // In photo mode, bystanders within 2.2 units stop, face the player and cheer.
                    // Skipped are slot 2, zombies, the dead or exited, talking or sleeping
                    // characters, dragged bodies, and those escaping or going to the counselling
                    // room, to a capture, to the toilet or to the classroom.
                    for (int i = 0; i < Main.CharacterObjects.Count; i++)
                    {
                        if (i == 2 || Main.CharacterObjects[i] == null)
                        {
                            continue;
                        }

                        if (Main.Characters[i].type >= 50)
                        {
                            continue;
                        }

                        if (Main.Characters[i].isDead || Main.Characters[i].isExit)
                        {
                            continue;
                        }

                        if (Main.Characters[i].isCommunicate || Main.Characters[i].sleep)
                        {
                            continue;
                        }

                        if (isDrag == i || isDrag2 == i)
                        {
                            continue;
                        }

                        if (Main.Characters[i].state == (int)CharacterState.gotoAccident)
                        {
                            continue;
                        }

                        if (Main.Characters[i].state == (int)CharacterState.gotoCapture)
                        {
                            continue;
                        }

                        if (Main.Characters[i].state == (int)CharacterState.escape)
                        {
                            continue;
                        }

                        if (Main.Characters[i].state == (int)CharacterState.escape2)
                        {
                            continue;
                        }

                        if (Main.Characters[i].state == (int)CharacterState.actToilet)
                        {
                            continue;
                        }

                        if (Main.Characters[i].state == (int)CharacterState.gotoClassRoom)
                        {
                            continue;
                        }

                        // Bystanders within range get personalSpace, wait and LookAtNow again on
                        // every pass. Their Joy trigger fires only when their own timer4 has run
                        // out, and it is then reloaded with a random 3 to 10.
                        float dist2 = Vector3.Distance(Main.CharacterObjects[i].transform.position, transform.position);
                        if (dist2 <= 2.2f)
                        {
                            Main.Characters[i].personalSpace();
                            Main.Characters[i].wait = true;
                            Main.Characters[i].LookAtNow(playerNo);
                            if (Main.Characters[i].skinRender)
                            {
                                // The skin quality is switched to Bone2 for posing bystanders. The
                                // assignment is skipped when it already has that value.
                                if (Main.Characters[i].skinRender.quality != SkinQuality.Bone2)
                                {
                                    Main.Characters[i].skinRender.quality = SkinQuality.Bone2;
                                }
                            }
                            if (Main.Characters[i].timer4 <= 0)
                            {
                                Main.Characters[i].anim.SetTrigger("Joy");
                                Main.Characters[i].timer4 = UnityEngine.Random.Range(3f, 10f);
                            }
                        }
                    }

                    if (Main.English)
                    {
                        showActionText2("(Y)Cancel (L)Capture (R)Capture+SNS");
                    }
                    else
                    {
                        showActionText2("(Y)キャンセル (L)撮影のみ (R)撮影+SNS投稿");
                    }

                    // Y releases wait on the same set of characters as the cheer loop, this time
                    // also skipping riders (isMobile), then closes both the phone window and the
                    // camera frame.
                    if (main.buttonY())
                    {
                        for (int i = 0; i < Main.CharacterObjects.Count; i++)
                        {
                            if (i == 2 || Main.CharacterObjects[i] == null)
                            {
                                continue;
                            }

                            if (Main.Characters[i].type >= 50)
                            {
                                continue;
                            }

                            if (Main.Characters[i].isDead || Main.Characters[i].isExit)
                            {
                                continue;
                            }

                            if (Main.Characters[i].isCommunicate || Main.Characters[i].sleep || Main.Characters[i].isMobile)
                            {
                                continue;
                            }

                            if (isDrag == i || isDrag2 == i)
                            {
                                continue;
                            }

                            if (Main.Characters[i].state == (int)CharacterState.gotoAccident)
                            {
                                continue;
                            }

                            if (Main.Characters[i].state == (int)CharacterState.gotoCapture)
                            {
                                continue;
                            }

                            if (Main.Characters[i].state == (int)CharacterState.escape)
                            {
                                continue;
                            }

                            if (Main.Characters[i].state == (int)CharacterState.escape2)
                            {
                                continue;
                            }

                            if (Main.Characters[i].state == (int)CharacterState.actToilet)
                            {
                                continue;
                            }

                            if (Main.Characters[i].state == (int)CharacterState.gotoClassRoom)
                            {
                                continue;
                            }

                            if (Main.Characters[i].wait)
                            {
                                Main.Characters[i].wait = false;
                            }
                        }
                        messageWindow = false;
                        main.SmartPhoneFrame.enabled = false;
                        return;
                    }
                    else if (main.buttonR())
                    {
                        // R shares and L only captures, each through a main coroutine. The camera
                        // stays on afterwards, and this branch returns on every pass until Y is
                        // pressed.
                        playSound(main.SoundEffect38);
                        StartCoroutine(main.Share());
                    }
                    else if (main.buttonL())
                    {
                        playSound(main.SoundEffect38);
                        StartCoroutine(main.Capture());
                    }
                    return;
                }

                // Each send helper closes the phone window as soon as it is called. Y alone closes
                // it without sending anything.
                if (main.buttonX())
                {
                    sendFollowMe();
                    anim.SetTrigger("Greet2");
                    messageWindow = false;
                    PanelImage.enabled = false;
                }
                else if (main.buttonA())
                {
                    sendCall();
                    anim.SetTrigger("Greet2");
                    messageWindow = false;
                    PanelImage.enabled = false;
                }
                else if (main.buttonB())
                {
                    sendByeBye();
                    anim.SetTrigger("Greet2");
                    messageWindow = false;
                    PanelImage.enabled = false;
                }
                else if (main.buttonY())
                {
                    messageWindow = false;
                    PanelImage.enabled = false;
                }
                return;
            }

            //行動オプション
            if (Main.Spanish)
            {
                // The help text is rebuilt on every pass from the crouch state and the hand item.
                // Item numbers 100 to 106 show a swing line, aim weapons a shoot line, and
                // anything else the kick line.
                string crouchOption = "(B)Agacharse\n";
                if (isCrouch)
                {
                    crouchOption = "(B)Levántate\n";
                }

                string attackOption = "(X)Patada\n";
                if (isItemHave >= 100 && isItemHave <= 106)
                {
                    attackOption = "(X)Oscilación\n";
                }
                else if (isAimWeapon())
                {
                    attackOption = "(X)Disparar\n";
                }

                showActionStatic(crouchOption + attackOption + "(Y)Mensaje\n(R)Vuelo\n(L)Info");
            }
            else if (Main.English)
            {
                string crouchOption = "(B)Crouch\n";
                if (isCrouch)
                {
                    crouchOption = "(B)StandUp\n";
                }

                string attackOption = "(X)Kick\n";
                if (Main.iOS)
                {
                    attackOption = string.Empty;
                }

                if (isItemHave >= 100 && isItemHave <= 106)
                {
                    attackOption = "(X)Swing\n";
                }
                else if (isAimWeapon())
                {
                    attackOption = "(X)Shoot\n";
                }

                showActionStatic(crouchOption + attackOption + "(Y)Message\n(R)Fly\n(L)Info");
            }
            else
            {
                string crouchOption = "(B)しゃがむ\n";
                if (isCrouch)
                {
                    crouchOption = "(B)起立\n";
                }

                string attackOption = "(X)キック\n";
                if (Main.iOS)
                {
                    attackOption = string.Empty;
                }

                if (isItemHave >= 100 && isItemHave <= 106)
                {
                    attackOption = "(X)斬撃\n";
                }
                else if (isAimWeapon())
                {
                    attackOption = "(X)射撃\n";
                }

                showActionStatic(crouchOption + attackOption + "(Y)呼びかけ\n(R)飛行\n(L)情報");
            }

            // With Main.vr equal to 1, the help text that was just built is replaced with an empty
            // string.
            if (Main.vr == 1)
            {
                showActionStatic(string.Empty);
            }

            // Network ghosts within 0.7 units can receive food. netGhost must exist with non-empty
            // name text, and netGhostIsItemHave -1 marks a ghost with an empty hand.
            for (int i = 0; i < main.environment.ghostMax; i++) //ゴースト本配信
            {
                if (main.netGhost[i] != null && main.netGhostName[i].text != string.Empty)
                {
                    float dist2 = Vector3.Distance(transform.position, main.netGhost[i].transform.position);
                    if (dist2 < 0.7f)
                    {
                        if (holdItem != null)
                        {
                            if (main.netGhostIsItemHave[i] == -1 && isFoods(holdItem))
                            {
                                if (Main.English)
                                {
                                    showActionText1("(A)Give " + holdItem.name);
                                }
                                else
                                {
                                    showActionText1("(A)" + holdItem.name + "を渡す");
                                }
                                if (main.buttonA())
                                {
                                    playSound(main.SoundEffect22);
                                    // The sender name comes from whichever canvas exists, Ghost
                                    // before Chat. If neither is found, A does nothing and the
                                    // food is kept.
                                    if (GameObject.Find("/Canvas/Ghost"))
                                    {
                                        // The position is sent before the give command, and the
                                        // food is destroyed locally only after both calls have
                                        // been made.
                                        main.webPosSendNow(main.GhostNameField.text);
                                        main.webCmdSend(main.GhostNameField.text, main.netGhostName[i].text, "give," + holdItem.name);
                                        Destroy(holdItem);
                                        holdItem = null;
                                        isItemHave = -1;
                                    }
                                    else if (GameObject.Find("/Canvas/Chat"))
                                    {
                                        main.webPosSendNow(main.ChatNameField.text);
                                        main.webCmdSend(main.ChatNameField.text, main.netGhostName[i].text, "give," + holdItem.name);
                                        Destroy(holdItem);
                                        holdItem = null;
                                        isItemHave = -1;
                                    }
                                }

                                // The pass returns once the first matching ghost has shown a
                                // prompt, whether A was pressed or not.
                                return;
                            }
                        }
                    }
                }
            }

            //投げナイフを投げる
            if (holdItem != null && holdItem.name == "ThrowingKnife" && main.buttonX())
            {
                // Each throw spawns a new ThrowingKnife from Resources and decrements zansu on the
                // held one. The held stack is destroyed when zansu reaches 0, so a stack of 3
                // allows three throws.
                playSound(main.SoundEffect22);
                anim.SetTrigger("Swing3");
                holdItem.GetComponent<ball2>().zansu--;
                main.zanKnife = holdItem.GetComponent<ball2>().zansu;
                GameObject knife = Instantiate((GameObject)Resources.Load("ThrowingKnife"), Vector3.zero, Quaternion.identity);
                knife.name = knife.name.Replace("(Clone)", string.Empty);
                Rigidbody rbknife = knife.GetComponent<Rigidbody>();
                // With gravity off, not kinematic, and the BoxCollider not a trigger, the copy
                // flies straight and collides. AddTorque spins it, and maxAngularVelocity caps the
                // spin at 20.
                rbknife.useGravity = false;
                rbknife.isKinematic = false;
                rbknife.AddTorque(0, 5f, 0, ForceMode.Force);
                rbknife.maxAngularVelocity = 20;
                knife.GetComponent<BoxCollider>().isTrigger = false;
                knife.transform.position = holdItem.transform.position;
                knife.transform.rotation = holdItem.transform.rotation;
                StartCoroutine(main.setTrowingKnife(knife, characterNo));
                // If the character faces away from the camera (a dot product of the two forward
                // vectors below 0), the knife flies along transform.forward. Otherwise it flies
                // from gunfire toward gunTarget. Both give a speed of 10.
                float dot = Vector3.Dot(transform.forward, cameraTransform.forward);
                if (dot < 0)
                {
                    rbknife.velocity = transform.forward * 10;
                }
                else
                {
                    rbknife.velocity = (gunTarget.position - gunfire.position).normalized * 10f;
                }
                if (holdItem.GetComponent<ball2>().zansu <= 0)
                {
                    Destroy(holdItem);
                    holdItem = null;
                    isItemHave = -1;
                }
                return;
            }

            //ボールの殴打
            if (holdItem != null)
            {
                // A held ball is launched on X. bball and vball play Swing3, and sball plays Kick
                // with its own sound. ball2.owner records who launched it, and its timer is set to
                // 4.0 for sball and 3.0 for the others.
                if (holdItem.name == "sball" || holdItem.name == "bball" || holdItem.name == "vball")
                {
                    if (main.buttonX())
                    {
                        if (holdItem.name == "bball" || holdItem.name == "vball")
                        {
                            playSound(main.SoundEffect22);
                            anim.SetTrigger("Swing3");
                        }
                        if (holdItem.name == "sball")
                        {
                            playSound(main.SoundEffect27);
                            anim.SetTrigger("Kick");
                        }

                        // thrownBall keeps the reference because holdItem is cleared below.
                        // Unparenting turns the ball into a free rigidbody.
                        GameObject thrownBall = holdItem;
                        thrownBall.transform.parent = null;
                        thrownBall.GetComponent<Rigidbody>().useGravity = false;
                        thrownBall.GetComponent<Rigidbody>().isKinematic = false;
                        thrownBall.GetComponent<SphereCollider>().isTrigger = false;
                        thrownBall.GetComponent<ball2>().owner = characterNo;
                        if (holdItem.name == "sball")
                        {
                            thrownBall.GetComponent<ball2>().timer = 4.0f;
                        }
                        if (holdItem.name == "vball")
                        {
                            thrownBall.GetComponent<ball2>().timer = 3.0f;
                        }

                        if (holdItem.name == "bball")
                        {
                            thrownBall.GetComponent<ball2>().timer = 3.0f;
                        }
                        float dot = Vector3.Dot(transform.forward, cameraTransform.forward);
                        if (dot < 0)
                        {
                            thrownBall.GetComponent<Rigidbody>().velocity = transform.forward * 10;
                        }
                        else
                        {
                            thrownBall.GetComponent<Rigidbody>().velocity = (gunTarget.position - gunfire.position).normalized * 10f;
                        }

                        // After the launch, aim is dropped and the hand pair cleared. holdItem2 is
                        // left untouched.
                        AimWeaponOff();
                        isItemHave = -1;
                        holdItem = null;
                        return;
                    }
                }
            }

            //社会科準備室のポスター
            if (isSitdown && money >= 1000)
            {
                // The rumor posters need the character seated with at least 1000 money.
                // wayPoints[15] spreads a bad rumor and wayPoints[16] a good one, each within 0.6
                // units.
                distp = Vector3.Distance(transform.position, main2.wayPoints[15].transform.position);
                if (distp < 0.6f)
                {
                    if (Main.English)
                    {
                        showActionText1("(A)post Bad Rumor($10)");
                    }
                    else
                    {
                        showActionText1("(A)悪い噂を流す(1000円)");
                    }

                    if (main.buttonA()) //悪い噂
                    {
                        playSound(main.SoundEffect33);
                        // The spreader is found with up to 300 random draws over the character
                        // list. It must not be the player, must be type 0 and alive, and must have
                        // no pending bad rumor. If all 300 draws miss, nothing is charged.
                        int from = -1;
                        for (int i2 = 0; i2 < 300; i2++)
                        {
                            from = UnityEngine.Random.Range(0, Main.CharacterObjects.Count);
                            if (from != playerNo && Main.Characters[from] != null && Main.Characters[from].type == 0 && !Main.Characters[from].isDead && Main.Characters[from].badRumorNo == -1)
                            {
                                break;
                            }
                            // Resetting to -1 after each miss means an exhausted loop leaves -1,
                            // not the last rejected index.
                            from = -1;
                        }

                        if (from == -1)
                        {
                            return;
                        }

                        // The target is drawn the same way but only has to differ from the
                        // spreader, be type 0 and be alive, so the player can be picked.
                        int rumorTarget = -1;
                        for (int i3 = 0; i3 < 300; i3++)
                        {
                            rumorTarget = UnityEngine.Random.Range(0, Main.CharacterObjects.Count);
                            if (rumorTarget != from && Main.Characters[rumorTarget] != null && Main.Characters[rumorTarget].type == 0 && !Main.Characters[rumorTarget].isDead)
                            {
                                break;
                            }
                            rumorTarget = -1;
                        }

                        if (rumorTarget == -1)
                        {
                            return;
                        }
                        // Money is taken only after both draws succeed. badRumorPower is an int
                        // from 30 to 69.
                        money -= 1000;
                        Main.Characters[from].badRumorNo = rumorTarget;
                        Main.Characters[from].badRumorPower = UnityEngine.Random.Range(30, 70);
                        if (Main.English)
                        {
                            showMessage("#" + (from + 1) + getName(from) + " received #" + (rumorTarget + 1) + getName(rumorTarget) + "'s bad rumor");
                        }
                        else
                        {
                            showMessage("#" + (rumorTarget + 1) + getName(rumorTarget) + "の悪い噂を#" + (from + 1) + getName(from) + "に流した");
                        }
                    }
                    // Returning while in range keeps every lower-priority prompt from replacing
                    // the poster prompt.
                    return;
                }

                distp = Vector3.Distance(transform.position, main2.wayPoints[16].transform.position);
                if (distp < 0.6f)
                {
                    if (Main.English)
                    {
                        showActionText1("(A)post Good Rumor($10)");
                    }
                    else
                    {
                        showActionText1("(A)良い噂を流す(1000円)");
                    }

                    if (main.buttonA()) //良い噂
                    {
                        playSound(main.SoundEffect22);
                        int from2 = -1;
                        // Same selection as the bad rumor, checking goodRumorNo instead of
                        // badRumorNo, and the target draw below likewise allows the player.
                        for (int i4 = 0; i4 < 300; i4++)
                        {
                            from2 = UnityEngine.Random.Range(0, Main.CharacterObjects.Count);
                            if (from2 != playerNo && Main.Characters[from2] != null && Main.Characters[from2].type == 0 && !Main.Characters[from2].isDead && Main.Characters[from2].goodRumorNo == -1)
                            {
                                break;
                            }
                            from2 = -1;
                        }

                        if (from2 == -1)
                        {
                            return;
                        }

                        int rumorTarget2 = -1;
                        for (int i5 = 0; i5 < 300; i5++)
                        {
                            rumorTarget2 = UnityEngine.Random.Range(0, Main.CharacterObjects.Count);
                            if (rumorTarget2 != from2 && Main.Characters[rumorTarget2] != null && Main.Characters[rumorTarget2].type == 0 && !Main.Characters[rumorTarget2].isDead)
                            {
                                break;
                            }
                            rumorTarget2 = -1;
                        }

                        if (rumorTarget2 == -1)
                        {
                            return;
                        }
                        money -= 1000;
                        Main.Characters[from2].goodRumorNo = rumorTarget2;
                        Main.Characters[from2].goodRumorPower = UnityEngine.Random.Range(30, 70);
                        if (Main.English)
                        {
                            showMessage("#" + (from2 + 1) + getName(from2) + " received #" + (rumorTarget2 + 1) + getName(rumorTarget2) + "'s good rumor");
                        }
                        else
                        {
                            showMessage("#" + (rumorTarget2 + 1) + getName(rumorTarget2) + "の良い噂を#" + (from2 + 1) + getName(from2) + "に流した");
                        }
                    }
                    return;
                }
            }

            //焼却炉
            distp = Vector3.Distance(transform.position, main.points[22].transform.position);
            // Within 1 unit of points[22], the prompt depends on incinerator.state. State 1 lets A
            // write sw 1, state 0 lets A write sw 2, and X writes sw 3 in both. Any other state
            // falls through.
            if (distp < 1)
            {
                if (main.incinerator.state == 1) //焼却炉が開いている
                {
                    if (Main.English)
                    {
                        showActionText1("(A)Close Incinerator\n(X)Burn");
                    }
                    else
                    {
                        showActionText1("(A)焼却炉を閉める\n(X)火をつける");
                    }

                    if (main.buttonA()) //焼却炉を閉める
                    {
                        playSound(main.SoundEffect22);
                        main.incinerator.sw = 1;
                    }
                    if (main.buttonX()) //炎上
                    {
                        playSound(main.SoundEffect33);
                        main.incinerator.sw = 3;
                    }
                    return;
                }
                else if (main.incinerator.state == 0) //焼却炉が閉じている
                {
                    if (Main.English)
                    {
                        showActionText1("(A)Open Incinerator\n(X)Burn");
                    }
                    else
                    {
                        showActionText1("(A)焼却炉を開ける\n(X)火をつける");
                    }

                    if (main.buttonA()) //焼却炉を開ける
                    {
                        playSound(main.SoundEffect22);
                        main.incinerator.sw = 2;
                    }
                    if (main.buttonX()) //炎上
                    {
                        playSound(main.SoundEffect33);
                        main.incinerator.sw = 3;
                    }
                    return;
                }
            }

            // dist is reused. Here it holds the distance to the nearest character, and the bed
            // search later resets it to 999 for its own use.
            float dist = 0;

            // lookableNearestNo is reused as the nearest character. If its object has been
            // destroyed, GetNearest recomputes it, and the cached field is updated too.
            int nearest = lookableNearestNo;
            if (lookableNearestNo >= 0 && Main.CharacterObjects[lookableNearestNo] == null)
            {
                lookableNearestNo = nearest = GetNearest();
            }

            // When nearest is -1, dist stays 0, so the checks needing dist > 0.1 reject it along
            // with their nearest != -1 tests.
            if (nearest != -1)
            {
                dist = Vector3.Distance(transform.position, Main.CharacterObjects[nearest].transform.position);
            }

            // An injection needs a living target under 1 unit away, a held syringe whose cached
            // syr is not empty, and no Punch playing. Both characters are frozen and placed before
            // SyringeAttack starts.
            if (holdItem != null && nearest != -1 && dist < 1 && holdItem.name == "syringe" && syr != null && !syr.empty && !Main.Characters[nearest].isDead && !isAnime("Punch"))
            {
                if (Main.English)
                {
                    showActionText1("(X)Injection");
                }
                else
                {
                    showActionText1("(X)注入");
                }

                if (main.buttonX())
                {
                    playSound(main.SoundEffect22);
                    timer4 = 1.2f;
                    freeze = true;
                    Main.Characters[nearest].isCrouch = false;
                    Main.Characters[nearest].anim.SetBool("Crouch", false);
                    Main.Characters[nearest].anim.SetBool("SitDown", false);
                    Main.Characters[nearest].freeze = true;
                    LookAtNow(nearest);
                    // The player is set 0.5 units behind and 0.2 to the left of the target. These
                    // are measured along the player's own axes after LookAtNow has turned it
                    // toward the target.
                    gameObject.transform.position = Main.Characters[nearest].transform.position - transform.forward * 0.5f - transform.right * 0.2f;
                    if (!isCrouch)
                    {
                        anim.SetTrigger("Punch");
                    }
                    StartCoroutine(SyringeAttack(nearest));
                }
                return;
            }

            //刃物
            if (isItemHave == 102 || isItemHave == 105)
            {
                // A blade attack with item 102 or 105 needs a clear cooldown, a living target
                // under 1 unit who is not crouching, and no Stabbing animation. setNowMurder is
                // called before KnifeAttack starts.
                if (timer4 <= 0 && nearest != -1 && !Main.Characters[nearest].isDead && dist < 1 && !isAnime("Stabbing") && !Main.Characters[nearest].isCrouch)
                {
                    showActionText1("(X)Attack");

                    if (main.buttonX())
                    {
                        timer4 = 1.5f;
                        setNowMurder();
                        freeze = true;
                        Main.Characters[nearest].isCrouch = false;
                        Main.Characters[nearest].anim.SetBool("Crouch", false);
                        Main.Characters[nearest].anim.SetBool("SitDown", false);
                        Main.Characters[nearest].freeze = true;
                        LookAtNow(nearest);
                        gameObject.transform.position = Main.Characters[nearest].transform.position - transform.forward * 0.5f - transform.right * 0.2f;
                        anim.SetTrigger("Stabbing");
                        StartCoroutine(KnifeAttack(nearest));
                    }
                    return;
                }
            }

            //火炎放射器
            if (isItemHave == 114)
            {
                // Item 114 burns a living target under 1 unit away. A fire effect is parented to
                // the target's torso and destroyed after 15 seconds, followed by noBloodkill,
                // shake0 and killedVoice.
                if (timer4 <= 0 && nearest != -1 && !Main.Characters[nearest].isDead && dist < 1)
                {
                    showActionText1("(X)Burn");

                    if (main.buttonX())
                    {
                        playSound(main.SoundEffect33);
                        timer4 = 1;
                        setNowMurder();
                        GameObject eff = Instantiate((GameObject)Resources.Load("Eff_Fire_Fix"), Vector3.zero, Quaternion.identity, Main.Characters[nearest].playerTorso.transform);
                        Destroy(eff.gameObject, 15.0f);

                        Main.Characters[nearest].freeze = true;
                        Main.Characters[nearest].noBloodkill(transform.forward, 10, 2);
                        Main.Characters[nearest].shake0();
                        // The effect was created at world zero with identity rotation. Setting its
                        // local pose after parenting places it on the torso with a 90 degree yaw.
                        eff.transform.localPosition = Vector3.zero;
                        eff.transform.localRotation = Quaternion.Euler(0.0f, 90.0f, 0.0f);
                        anim.SetTrigger("Punch");
                        killedVoice(nearest);
                    }
                    return;
                }
            }

            //武器：近接攻撃
            if (holdItem && timer4 <= 0 && isSwingWeapon() && main.buttonX())
            {
                // A melee swing clears every sit, sleep and crouch flag in both the animator and
                // the fields, and resets main's attack bookkeeping (inAttack, FirstAttack,
                // attackTimer).
                timer4 = 1.5f;
                anim.SetBool("Sleep", false);
                anim.SetBool("Crouch", false);
                anim.SetBool("SitDown", false);
                anim.SetBool("SitDown2", false);
                anim.SetBool("SitDown3", false);
                isCrouch = false;
                isSitdown = false;
                main.inAttack = true;
                main.FirstAttack = true;
                main.attackTimer = 0;

                // With someone nearby, the player turns to face them before the swing.
                if (nearest != -1)
                {
                    LookAtNow(nearest);
                    LookAtTarget(nearest);
                }

                // The animation trigger depends on the item name: Swing3 for trashbox, chair and
                // Bat, Swing for Axe, Shovel and notepc, and Swing2 for katana and Sword. Other
                // swing weapons set no trigger here.
                if (holdItem.name == "trashbox")
                {
                    anim.SetTrigger("Swing3");
                }

                if (holdItem.name == "chair")
                {
                    anim.SetTrigger("Swing3");
                }

                if (holdItem.name == "Axe")
                {
                    anim.SetTrigger("Swing");
                }

                if (holdItem.name == "Shovel")
                {
                    anim.SetTrigger("Swing");
                }

                if (holdItem.name == "notepc")
                {
                    anim.SetTrigger("Swing");
                }

                if (holdItem.name == "Bat")
                {
                    anim.SetTrigger("Swing3");
                }

                if (holdItem.name == "katana")
                {
                    anim.SetTrigger("Swing2");
                }

                if (holdItem.name == "Sword")
                {
                    anim.SetTrigger("Swing2");
                }

                // setNowSwing is skipped only for Bat and chair. Every other swing weapon calls
                // it.
                if (holdItem.name != "Bat" && holdItem.name != "chair")
                {
                    setNowSwing();
                }
                return;
            }

            //武器：遠隔攻撃
            if (holdItem && isAimWeapon())
            {
                // A ranged shot needs a loaded round and timer4 at 0 or below. UZI fires on
                // buttonXdown every 0.3, and every other gun fires on buttonX.
                if (reload > 0 && timer4 <= 0)
                {
                    if (holdItem.name == "UZI" && main.buttonXdown())
                    {
                        timer4 = 0.3f;
                        anim.SetBool("Sleep", false);
                        anim.SetBool("Crouch", false);
                        anim.SetBool("SitDown", false);
                        anim.SetBool("SitDown2", false);
                        anim.SetBool("SitDown3", false);
                        isCrouch = false;
                        isSitdown = false;
                        setNowSwing();
                        playSound(main.SoundEffect1);
                        fire();
                        return;
                    }
                    else if (main.buttonX())
                    {
                        anim.SetBool("Sleep", false);
                        anim.SetBool("Crouch", false);
                        anim.SetBool("SitDown", false);
                        anim.SetBool("SitDown2", false);
                        anim.SetBool("SitDown3", false);
                        isCrouch = false;
                        isSitdown = false;

                        // Cooldowns per weapon: RocketLauncher 1.5, Ak-47 0.6, Mk98 1.0, Shotgun
                        // 2.0, M4_Rifle 0.3, and Pistol, Revolver and flamegun 1.3. Only the first
                        // five set the Fire trigger.
                        if (holdItem.name == "RocketLauncher" && reload > 0)
                        {
                            timer4 = 1.5f;
                            setNowSwing();
                            playSound(main.SoundEffect1);
                            anim.SetTrigger("Fire");
                            fire();
                            return;
                        }

                        if (holdItem.name == "Ak-47" && reload > 0)
                        {
                            timer4 = 0.6f;
                            setNowSwing();
                            playSound(main.SoundEffect1);
                            anim.SetTrigger("Fire");
                            fire();
                            return;
                        }

                        if (holdItem.name == "Mk98" && reload > 0)
                        {
                            timer4 = 1.0f;
                            setNowSwing();
                            playSound(main.SoundEffect1);
                            anim.SetTrigger("Fire");
                            fire();
                            return;
                        }

                        if (holdItem.name == "Shotgun" && reload > 0)
                        {
                            timer4 = 2.0f;
                            setNowSwing();
                            playSound(main.SoundEffect1);
                            anim.SetTrigger("Fire");
                            fire();
                            return;
                        }

                        if (holdItem.name == "M4_Rifle" && reload > 0)
                        {
                            timer4 = 0.3f;
                            setNowSwing();
                            playSound(main.SoundEffect1);
                            anim.SetTrigger("Fire");
                            fire();
                            return;
                        }

                        if (holdItem.name == "Pistol" && reload > 0)
                        {
                            timer4 = 1.3f;
                            setNowSwing();
                            playSound(main.SoundEffect2);
                            fire();
                            return;
                        }

                        if (holdItem.name == "Revolver" && reload > 0)
                        {
                            timer4 = 1.3f;
                            setNowSwing();
                            playSound(main.SoundEffect2);
                            fire();
                            return;
                        }

                        if (holdItem.name == "flamegun" && reload > 0)
                        {
                            timer4 = 1.3f;
                            setNowSwing();
                            playSound(main.SoundEffect33);
                            fire();
                            return;
                        }
                        // An aim weapon with none of these names takes the X press and returns
                        // without firing.
                        return;
                    }
                }
            }

            //素手
            if (holdItem == null || (isItemHave >= 0 && isItemHave < 100) || (isItemHave >= 109 && isItemHave <= 118) || isItemHave >= 122)
            {
                // Unarmed kicks apply when nothing is held, or when the item number is 0 to 99,
                // 109 to 118, or 122 and up. Numbers 100 to 108 and 119 to 121 never kick here.
                if (main.buttonX() && timer4 <= 0)
                {
                    // punchSound is scheduled 0.4 seconds later through Invoke, while the kick
                    // animation is triggered on this pass.
                    Invoke("punchSound", 0.4f);
                    timer4 = 1.5f;
                    if (nearest != -1)
                    {
                        LookAtNow(nearest);
                        LookAtTarget(nearest);
                    }

                    anim.SetFloat("speed", 0.0f);
                    anim.SetBool("Sleep", false);
                    anim.SetBool("Crouch", false);
                    anim.SetBool("SitDown", false);
                    anim.SetBool("SitDown2", false);
                    anim.SetBool("SitDown3", false);
                    isCrouch = false;
                    isSitdown = false;
                    main.inAttack = true;
                    main.FirstAttack = true;
                    main.attackTimer = 0;

                    // kickCombo counts kicks. The third in a row plays Kick2 and resets the count,
                    // giving the sequence Kick, Kick, Kick2, Kick.
                    kickCombo++;
                    if (kickCombo >= 3)
                    {
                        anim.SetTrigger("Kick2");
                        kickCombo = 0;
                    }
                    else
                    {
                        anim.SetTrigger("Kick");
                    }
                    return;
                }
            }

            //ジャンプ
            if (!isMobile && !isSki && isStraddle == -1)
            {
                // A jump turns agent off and the CharacterController on, clears every pose flag,
                // sets FlyMove 1 and isJump, then nudges the character upward.
                if (main.buttonRdown() && !isJump)
                {
                    if (agent.enabled)
                    {
                        agent.enabled = false;
                    }

                    if (!controller.enabled)
                    {
                        controller.enabled = true;
                    }
                    isCrouch = false;
                    isSitdown = false;
                    anim.SetBool("Sleep", false);
                    anim.SetBool("SitDown", false);
                    anim.SetBool("SitDown2", false);
                    anim.SetBool("SitDown3", false);
                    anim.SetBool("CrouchAim", false);
                    anim.SetBool("Crouch", false);
                    anim.SetBool("Swim", false);
                    anim.SetBool("Aim", false);
                    anim.SetBool("AimP", false);
                    anim.SetFloat("speed", 0.0f);
                    anim.SetInteger("FlyMove", 1);
                    isJump = true;
                    if (controller.enabled)
                    {
                        // The 0.6 upward Move is guarded by controller.enabled, which the lines
                        // above have just made true.
                        controller.Move(Vector3.up * 0.6f);
                    }
                }
            }

            //リフト 7F
            distp = Vector3.Distance(transform.position, main.liftStart.transform.position);
            // Within 2 units of liftStart, A clears the prompt and starts moveLift. The return
            // keeps this prompt above everything below while in range.
            if (distp < 2.0f)
            {
                if (Main.English)
                {
                    showActionText1("(A)ride lift");
                }
                else
                {
                    showActionText1("(A)リフトに乗る");
                }

                if (main.buttonA())
                {
                    playSound(main.SoundEffect22);
                    showActionText1(string.Empty);
                    StartCoroutine(moveLift());
                }
                return;
            }

            //体重
            distp = Vector3.Distance(transform.position, nurse3.transform.position);
            if (distp < 0.6f)
            {
                if (Main.English)
                {
                    showActionText1("(A)Mesure Weight");
                }
                else
                {
                    showActionText1("(A)体重測る");
                }

                if (main.buttonA())
                {
                    playSound(main.SoundEffect22);
                    transform.rotation = nurse3.transform.rotation;
                    transform.position = nurse3.transform.position;
                    // Weight scales with height from a base of 53, or 62 for sex 1. Height 1.1
                    // gives 53 + 0.1 × 53 = 58.3. Model 1 then multiplies by 0.98 and model 2 by
                    // 0.9.
                    float weightKg = 53 + (height - 1.0f) * 53;
                    if (sex == 1)
                    {
                        weightKg = 62 + (height - 1.0f) * 62;
                    }

                    if (model == 1)
                    {
                        weightKg *= 0.98f;
                    }

                    if (model == 2)
                    {
                        weightKg = weightKg * 0.9f;
                    }

                    if (Main.English)
                    {
                        showTalkText("My weight is\n" + weightKg.ToString("0.0") + "kg");
                    }
                    else
                    {
                        showTalkText("体重" + weightKg.ToString("0.0") + "kg");
                    }
                }
                return;
            }

            //身長
            distp = Vector3.Distance(transform.position, nurse2.transform.position);
            if (distp < 0.6f)
            {
                if (Main.English)
                {
                    showActionText1("(A)Mesure Height");
                }
                else
                {
                    showActionText1("(A)身長測る");
                }

                if (main.buttonA())
                {
                    playSound(main.SoundEffect22);
                    transform.rotation = nurse2.transform.rotation;
                    transform.position = nurse2.transform.position;
                    // Height uses the same scaling from 158, or 170 for sex 1. Height 1.1 gives
                    // 158 + 15.8 = 173.8. Model 1 multiplies by 0.95, and models 2 and 3 by 0.9.
                    float heightCm = 158 + (height - 1.0f) * 158;
                    if (sex == 1)
                    {
                        heightCm = 170 + (height - 1.0f) * 170;
                    }

                    if (model == 1)
                    {
                        heightCm = heightCm * 0.95f;
                    }

                    if (model == 2)
                    {
                        heightCm = heightCm * 0.9f;
                    }

                    if (model == 3)
                    {
                        heightCm = heightCm * 0.9f;
                    }

                    if (Main.English)
                    {
                        showTalkText("My height is\n" + heightCm.ToString("0.0") + "cm");
                    }
                    else
                    {
                        showTalkText("身長" + heightCm.ToString("0.0") + "cm");
                    }
                }
                return;
            }

            //校長室の卓上電話
            distp = Vector3.Distance(transform.position, principalDesk.transform.position);
            if (distp < 1.2f)
            {
                // The mission reward needs the desk within 1.2 and character TeacherStartNo +
                // classMax + 1 within 1.5. If that character is farther, this falls through to the
                // later checks.
                dist = Vector3.Distance(transform.position, Main.Characters[Main.TeacherStartNo + Main.classMax + 1].transform.position);
                if (dist < 1.5f) //先生と近い
                {
                    if (Main.English)
                    {
                        showActionText1("(A)Get the mission reward");
                    }
                    else
                    {
                        showActionText1("(A)ミッション報酬受け取り");
                    }

                    if (main.buttonA())
                    {
                        main.GetMissionReward();
                    }
                    return;
                }
            }

            //着替え
            distp = Vector3.Distance(transform.position, dress.transform.position);
            // The dress point cycles cosNo with its own wrap values. For sex 0, 13 jumps to 30 and
            // 32 wraps to 0. For sex 1 it wraps above 6.
            if (distp < 1.2f)
            {
                if (Main.English)
                {
                    showActionText1("(A)Change Costume");
                }
                else
                {
                    showActionText1("(A)着替える");
                }

                if (main.buttonA())
                {
                    playSound(main.SoundEffect22);
                    cosNo++;
                    if (sex == 0 && cosNo == 13)
                    {
                        cosNo = 30; //スクール水着
                    }

                    if (sex == 0 && cosNo == 32)
                    {
                        cosNo = 0; //体操服
                    }

                    if (sex == 1 && cosNo > 6)
                    {
                        cosNo = 0;
                    }
                    // The same roll and delayed costume swap as at the locker, with the 1.4 second
                    // delay written inline.
                    anim.applyRootMotion = true;
                    anim.SetTrigger("Roll");
                    Invoke("delayedChange", 1.4f);
                    return;
                }
            }

            //テーブル横ボール
            distp = Vector3.Distance(transform.position, ball.transform.position);
            // Three fixed balls. ball within 0.6 is kicked, with Kick2 30% of the time
            // (Random.Range(0, 1000) < 300). ball2 within 1.0 is punched, and ball3 within 1.0 is
            // kicked. The physics follows 0.4 seconds later through Invoke.
            if (distp < 0.6f)
            {
                showActionText1("(A)Kick ball");
                if (main.buttonA())
                {
                    isCrouch = false;
                    if (UnityEngine.Random.Range(0, 1000) < 300)
                    {
                        anim.SetTrigger("Kick2");
                    }
                    else
                    {
                        anim.SetTrigger("Kick");
                    }

                    Invoke("kick", 0.4f);
                }
                return;
            }

            //テーブル横ボール2
            distp = Vector3.Distance(transform.position, ball2.transform.position);
            if (distp < 1.0f)
            {
                showActionText1("(A)Punch ball");
                if (main.buttonA())
                {
                    isCrouch = false;
                    anim.SetTrigger("Punch");
                    Invoke("punch", 0.4f);
                }
                return;
            }

            //校舎通学路ボール
            distp = Vector3.Distance(transform.position, ball3.transform.position);
            if (distp < 1.0f)
            {
                showActionText1("(A)Kick ball");
                if (main.buttonA())
                {
                    isCrouch = false;
                    anim.SetTrigger("Kick2");
                    Invoke("kick2", 0.4f);
                }
                return;
            }

            distp = Vector3.Distance(transform.position, Main.busStop.transform.position);
            // Boarding parents the player to /bus/seat at zero local offset. A body dragged
            // through isDrag is parented to the seat as well, so both move with the bus.
            if (distp < 0.6f && isDrag2 == -1)
            {
                if (Main.English)
                {
                    showActionText1("(A)Take the Bus");
                }
                else
                {
                    showActionText1("(A)バスに乗る");
                }

                if (main.buttonA())
                {
                    playSound(main.SoundEffect22);
                    isBus = true;
                    busName = "bus";
                    transform.parent = GameObject.Find("/bus/seat").transform;
                    transform.localPosition = Vector3.zero;
                    if (isDrag != -1)
                    {
                        Main.CharacterObjects[isDrag].transform.parent = GameObject.Find("/bus/seat").transform;
                    }

                    if (isDrag2 != -1)
                    {
                        Main.CharacterObjects[isDrag2].transform.parent = GameObject.Find("/bus/seat").transform;
                    }
                }
                return;
            }

            distp = Vector3.Distance(transform.position, shop.transform.position);
            // clerkDist defaults to 99, so a missing or dead shopperNo counts as no clerk. Selling
            // and buying here need the shop character within 2.0 of the shop.
            float clerkDist = 99;
            if (Main.shopperNo >= 0 && Main.Characters[Main.shopperNo] != null && !Main.Characters[Main.shopperNo].isDead)
            {
                clerkDist = Vector3.Distance(Main.CharacterObjects[Main.shopperNo].transform.position, shop.transform.position); //店員
            }

            // A dragged zombie body can be sold at the shop. English pays 100 (shown as +$1).
            // Japanese pays 200 for type 54 and 100 otherwise. makeDeadbodyToExit removes the body
            // and isDrag is cleared.
            if (distp < 0.6f && isDrag >= 0 && Main.Characters[isDrag].type >= 50 && !Main.Characters[isDrag].isExit)
            {
                if (Main.English)
                {
                    if (clerkDist > 2.0f)
                    {
                        showActionText1("You can't buy\nbecause no clerk");
                    }
                    else
                    {
                        showActionText1("(A)sell zombie(+$1)");

                        if (main.buttonA())
                        {
                            playSound(main.SoundEffect11);
                            Main.Characters[Main.shopperNo].showTalkText("Thank you");
                            Main.Characters[Main.shopperNo].anim.SetTrigger("Greet");
                            money += 100;
                            pointText("+$1", Color.yellow);
                            makeDeadbodyToExit(isDrag);
                            isDrag = -1;
                        }
                    }
                }
                else
                {
                    if (clerkDist > 2.0f)
                    {
                        showActionText1("店員がいないので\n買えない");
                    }
                    else
                    {
                        if (Main.Characters[isDrag].type == 54)
                        {
                            showActionText1("(A)ゾンビを売る(+200円)");
                        }
                        else
                        {
                            showActionText1("(A)ゾンビを売る(+100円)");
                        }

                        if (main.buttonA())
                        {
                            playSound(main.SoundEffect11);
                            Main.Characters[Main.shopperNo].showTalkText("ありがとう\n買い取りました");
                            Main.Characters[Main.shopperNo].anim.SetTrigger("Greet");
                            if (Main.Characters[isDrag].type == 54)
                            {
                                money += 200;
                                pointText("+200円", Color.yellow);
                            }
                            else
                            {
                                money += 100;
                                pointText("+100円", Color.yellow);
                            }

                            makeDeadbodyToExit(isDrag);
                            isDrag = -1;
                        }
                    }
                }
                return;
            }
            else if (distp < 0.6f && holdItem && isAimWeapon())
            {
                // Bullets cost 500, paid to the shop character. Each purchase adds one to both
                // magazine and the weapon component's magazine, keeping the two counts equal.
                if (Main.English)
                {
                    if (clerkDist > 2.0f)
                    {
                        showActionText1("bullets:You can't buy\nbecause no clerk");
                    }
                    else if (money < 500)
                    {
                        showActionText1("bullets:Not enough money($5)");
                    }
                    else
                    {
                        showActionText1("(A)Buy bullets($5)");
                        if (main.buttonA())
                        {
                            playSound(main.SoundEffect11);
                            Main.Characters[Main.shopperNo].anim.SetTrigger("Greet");
                            Main.Characters[Main.shopperNo].money += 500;
                            money -= 500;
                            pointText("-$5", Color.red);
                            magazine++;
                            holdItem.GetComponent<weapon>().magazine += 1;
                        }
                    }
                }
                else
                {
                    if (clerkDist > 2.0f)
                    {
                        showActionText1("弾丸:店員がいないので\n買えない");
                    }
                    else if (money < 500)
                    {
                        showActionText1("弾丸:所持金が足りない(500円)");
                    }
                    else
                    {
                        showActionText1("(A)弾丸を買う(500円)");
                        if (main.buttonA())
                        {
                            playSound(main.SoundEffect11);
                            Main.Characters[Main.shopperNo].anim.SetTrigger("Greet");
                            Main.Characters[Main.shopperNo].money += 500;
                            money -= 500;
                            pointText("-500円", Color.red);
                            magazine++;
                            holdItem.GetComponent<weapon>().magazine += 1;
                        }
                    }
                }
                return;
            }
            else if (!isMobile && !isSki && isStraddle == -1)
            {
                //乗り物チェック
                if (holdItem == null || holdItem.name != "cart")
                {
                    // Vehicles 0 to 5 are checked in order. 0 and 1 are in reach within 1.2 units,
                    // 2 and up within 2.0, and the first in reach wins. Holding a cart prevents
                    // riding.
                    for (int i = 0; i <= 5; i++)
                    {
                        if (mobiles[i] == null)
                        {
                            continue;
                        }

                        distp = Vector3.Distance(transform.position, mobiles[i].transform.position);
                        // This local height hides the field of the same name, which the weight and
                        // height measuring above reads.
                        float height = 1.2f;
                        if (i >= 2)
                        {
                            height = 2.0f;
                        }

                        if (distp < height)
                        {
                            if (Main.English)
                            {
                                showActionText1("(A)Ride " + mobiles[i].name);
                            }
                            else
                            {
                                showActionText1("(A)" + mobiles[i].name + "に乗る");
                            }

                            if (main.buttonA())
                            {
                                playSound(main.SoundEffect22);
                                mobileNo = i;
                                // The jump state is cleared before mobileRide, so the ride starts
                                // from the ground pose.
                                isJump = false;
                                anim.SetInteger("FlyMove", 0);
                                mobileRide(i);
                            }
                            return;
                        }
                    }
                }
            }

            // Reloading needs an empty chamber (reload 0) and a spare magazine. reload is filled
            // to maxBullets and both magazine counters drop by one.
            if (reload == 0 && magazine > 0 && holdItem != null && isAimWeapon())
            {
                showActionText2("(A)Reload");
                if (main.buttonA() && holdItem.GetComponent<weapon>().magazine > 0)
                {
                    pointText("Reload", Color.white);
                    playSound(main.SoundEffect9);
                    reload = holdItem.GetComponent<weapon>().maxBullets;
                    holdItem.GetComponent<weapon>().bullets = reload;
                    magazine--;
                    holdItem.GetComponent<weapon>().magazine--;
                }
                return;
            }
            else if (pickupItemObj != null && pickupItemObj.name == "vaulting horse")
            {
                // A vaulting horse in pickup range offers only the vault; A starts tobibako, and
                // the return keeps item pickup out of reach while it is in range.
                showActionText1("(A)Tobibako ");
                if (main.buttonA())
                {
                    StartCoroutine(tobibako());
                }
                return;
            }

            // isOtherHave is true when another character holds pickupItemObj in either slot.
            // Objects named item and objects tagged CafeFood skip the scan and keep false.
            bool isOtherHave = false;
            if (pickupItemObj != null && pickupItemObj.name != "item" && pickupItemObj.tag != "CafeFood")
            {
                for (int i = 0; i < Main.CharacterObjects.Count; i++)
                {
                    if (Main.Characters[i] == null)
                    {
                        continue;
                    }

                    if (i == playerNo)
                    {
                        continue;
                    }

                    if (Main.Characters[i].holdItem == pickupItemObj)
                    {
                        isOtherHave = true;
                        break;
                    }
                    else if (Main.Characters[i].holdItem2 == pickupItemObj)
                    {
                        isOtherHave = true;
                        break;
                    }
                }
            }

            // Taking a cart first clears it from any other character's hand slot, then equips it
            // in this character's right hand.
            if (holdItem == null && pickupItemObj != null && pickupItemObj.name == "cart")
            {
                if (Main.English)
                {
                    showActionText1("(A)use cart ");
                }
                else
                {
                    showActionText1("(A)カートを使う");
                }

                if (main.buttonA())
                {
                    playSound(main.SoundEffect22);
                    for (int i = 0; i < Main.CharacterObjects.Count; i++)
                    {
                        if (Main.Characters[i] == null)
                        {
                            continue;
                        }

                        if (i == playerNo)
                        {
                            continue;
                        }

                        if (Main.Characters[i].holdItem == pickupItemObj)
                        {
                            Main.Characters[i].isItemHave = -1;
                            Main.Characters[i].holdItem = null;
                        }
                    }

                    isItemHave = pickupItem;
                    holdItem = pickupItemObj;
                    itemEquipRightHand(pickupItemObj, playerRightHand);
                }
                return;
            }
            else if (pickupItemObj != null && pickupItemObj.tag == "CafeFood" && holdItem == null && money >= 120)
            {
                // Cafe food costs 120 and needs an empty hand. A fresh copy is loaded from foods/
                // using the picked object's name, and itemPickup attaches it 0.5 seconds later.
                if (Main.English)
                {
                    showActionText1("(A)Select " + pickupItemObj.name + "(cafe)");
                }
                else
                {
                    showActionText1("(A)" + pickupItemObj.name + "を選ぶ(cafe)");
                }

                if (main.buttonA()) //カフェで食べる
                {
                    playSound(main.SoundEffect22);
                    GameObject foodobj = Instantiate((GameObject)Resources.Load("foods/" + pickupItemObj.name), Vector3.zero, Quaternion.identity);
                    // Removing "(Clone)" keeps the copy's name equal to the prefab name. This
                    // method tells items apart by name throughout, including cafe orders and
                    // requests.
                    foodobj.name = foodobj.name.Replace("(Clone)", string.Empty);
                    isItemHave = pickupItem;
                    holdItem = foodobj;
                    money -= 120;
                    if (Main.English)
                    {
                        pointText("-$1.2", Color.red);
                    }
                    else
                    {
                        pointText("-120円", Color.red);
                    }

                    Invoke("itemPickup", 0.5f);
                }
                return;
            }
            else if (pickupItemObj != null && pickupItemObj.name == "item" && holdItem == null) //自販機
            {
                // At a vending spot, pickupBuy describes the offer. Medicines get a display name
                // from pickupBuy.no 0 to 5, and other items show itemName. English prices are
                // price / 100 with integer division.
                if (pickupBuy.price <= money)
                {
                    string medname = string.Empty;
                    if (pickupBuy.itemName == "medicine")
                    {
                        if (Main.English)
                        {
                            if (pickupBuy.no == 0)
                            {
                                medname = "Poison";
                            }
                            else if (pickupBuy.no == 1)
                            {
                                medname = "Survive liquid";
                            }
                            else if (pickupBuy.no == 2)
                            {
                                medname = "Sleeping liquid";
                            }
                            else if (pickupBuy.no == 3)
                            {
                                medname = "Zombie liquid";
                            }
                            else if (pickupBuy.no == 4)
                            {
                                medname = "Diuretic";
                            }
                            else if (pickupBuy.no == 5)
                            {
                                medname = "AntiZombie liquid";
                            }
                            showActionText1("(A)Buy " + medname + "($" + pickupBuy.price / 100 + ")");
                        }
                        else
                        {
                            if (pickupBuy.no == 0)
                            {
                                medname = "毒薬";
                            }
                            else if (pickupBuy.no == 1)
                            {
                                medname = "蘇生薬";
                            }
                            else if (pickupBuy.no == 2)
                            {
                                medname = "睡眠薬";
                            }
                            else if (pickupBuy.no == 3)
                            {
                                medname = "ゾンビ薬";
                            }
                            else if (pickupBuy.no == 4)
                            {
                                medname = "利尿薬";
                            }
                            else if (pickupBuy.no == 5)
                            {
                                medname = "抗ゾンビ薬";
                            }
                            showActionText1("(A)" + medname + "を買う(" + pickupBuy.price + "円)");
                        }
                    }
                    else
                    {
                        if (Main.English)
                        {
                            showActionText1("(A)Buy " + pickupBuy.itemName + "($" + pickupBuy.price / 100 + ")");
                        }
                        else
                        {
                            showActionText1("(A)" + pickupBuy.itemName + "を買う(" + pickupBuy.price + "円)");
                        }
                    }

                    if (main.buttonA())
                    {
                        playSound(main.SoundEffect22);
                        // The price is charged before the object is created. Hats load from hats/
                        // and other items from the Resources root, and the new object becomes the
                        // hand item at once.
                        money -= pickupBuy.price;
                        if (main.isHat(pickupBuy.itemName))
                        {
                            GameObject hatobj = Instantiate((GameObject)Resources.Load("hats/" + pickupBuy.itemName), Vector3.zero, Quaternion.identity);
                            hatobj.name = hatobj.name.Replace("(Clone)", string.Empty);
                            isItemHave = pickupBuy.no;
                            holdItem = hatobj;
                        }
                        else
                        {
                            GameObject obj = Instantiate((GameObject)Resources.Load(pickupBuy.itemName), Vector3.zero, Quaternion.identity);
                            obj.name = obj.name.Replace("(Clone)", string.Empty);
                            isItemHave = pickupBuy.no;
                            holdItem = obj;
                            if (pickupBuy.itemName == "medicine")
                            {
                                // Assigning med.name renames the GameObject itself, since a
                                // component's name is its object's name. The bought medicine then
                                // carries the display name instead of medicine.
                                Medicine med = obj.GetComponent<Medicine>();
                                med.name = medname;
                                med.no = pickupBuy.no;
                                med.empty = false;
                            }
                        }
                        // itemPickup runs 0.5 seconds later to finish attaching. holdItem is
                        // already set, so the empty-hand checks stop matching from this pass on.
                        Invoke("itemPickup", 0.5f);
                    }
                }
                else
                {
                    if (Main.English)
                    {
                        showActionText1("Not enough money($" + pickupBuy.price / 100 + ")");
                    }
                    else
                    {
                        showActionText1("お金が足りない(" + pickupBuy.price + "円)");
                    }
                }
                return;
            }

            //椅子に座る
            else if (pickupItem >= 0 && pickupItemObj != null && pickupItemObj.name == "Chair" && !isAnime("SitDown") && pickupChair != null && pickupChair.reserveNo == -1)
            {
                // Sitting needs a free chair (pickupChair.reserveNo -1) and no SitDown already
                // playing. Sitting reserves the chair with characterNo and remembers it in
                // lastSittingChair.
                if (Main.Spanish)
                {
                    showActionText1("(A)Sitdown");
                }
                else if (Main.English)
                {
                    showActionText1("(A)Sitdown");
                }
                else
                {
                    showActionText1("(A)座る");
                }

                if (main.buttonA())
                {
                    playSound(main.SoundEffect22);
                    // Sitting at myChair completes mission 0 and leaves a bag on myDesk at a fixed
                    // local offset. The hand slot is checked before the stored slot.
                    if (pickupItemObj == myChair)
                    {
                        main.SetMissionComplete(0);
                        if (holdItem != null && holdItem.name == "bag")
                        {
                            holdItem.transform.SetParent(myDesk.transform);
                            holdItem.transform.localPosition = new Vector3(0.39f, 0.055f, 0.0018f);
                            holdItem.transform.localRotation = Quaternion.Euler(new Vector3(0, 90f, 0));
                            holdItem = null;
                            isItemHave = -1;
                        }
                        else if (holdItem2 != null && holdItem2.name == "bag")
                        {
                            holdItem2.transform.SetParent(myDesk.transform);
                            holdItem2.transform.localPosition = new Vector3(0.39f, 0.055f, 0.0018f);
                            holdItem2.transform.localRotation = Quaternion.Euler(new Vector3(0, 90f, 0));
                            holdItem2 = null;
                            isItemHave2 = -1;
                        }
                    }

                    if (isAimWeapon())
                    {
                        AimWeaponOff();
                    }

                    pickupChair.reserveNo = characterNo;
                    lastSittingChair = pickupChair;
                    transform.position = pickupItemObj.transform.position;
                    transform.rotation = pickupItemObj.transform.rotation;
                    anim.SetFloat("speed", 0.0f);
                    anim.SetBool("Crouch", false);
                    isCrouch = false;
                    // SitDown plays 70% of the time (Random.Range(0, 10000) < 7000), and SitDown2
                    // the rest.
                    if (UnityEngine.Random.Range(0, 10000) < 7000)
                    {
                        anim.SetBool("SitDown", true);
                    }
                    else
                    {
                        anim.SetBool("SitDown2", true);
                    }

                    isSitdown = true;

                    // At a CafeChair with an empty hand and at least 150 money, an order is drawn
                    // from foods[0] to foods[10]. Random.Range(0, 11) excludes 11. cafeState is
                    // then set to 2.
                    if (holdItem == null && money >= 150 && pickupItemObj.tag == "CafeChair")
                    {
                        int food = UnityEngine.Random.Range(0, 11);
                        cafeOrder = foods[food];
                        cafeTargeted = -1;
                        cafeState = 2;
                        if (Main.English)
                        {
                            showTalkText("I'd like\n the " + cafeOrder);
                        }
                        else
                        {
                            showTalkText(cafeOrder + "を頂戴");
                        }
                    }
                }
                return;
            }

            //スキー
            if (isSki)
            {
                // On the board only getting off is offered. It detaches the character, re-enables
                // the controller and drops skiRb.
                if (Main.English)
                {
                    showActionText2("(A)Get off Board");
                }
                else
                {
                    showActionText2("(A)ボードを降りる");
                }

                if (main.buttonA())
                {
                    playSound(main.SoundEffect22);
                    transform.parent = null;
                    isSki = false;
                    controller.enabled = true;
                    skiRb = null;
                }
                return;
            }

            else if (pickupItemObj != null && pickupItemObj.name == "sball" && holdItem != pickupItemObj && holdItem2 != pickupItemObj && !isOtherHave)
            {
                // Dribbling makes the ball kinematic and parents it to the character's own
                // transform, 0.15 up, rather than to the hand.
                if (Main.English)
                {
                    showActionText1("(A)dribble");
                }
                else
                {
                    showActionText1("(A)ドリブル");
                }

                if (main.buttonA())
                {
                    playSound(main.SoundEffect22);
                    isItemHave = pickupItem;
                    holdItem = pickupItemObj;
                    holdItem.GetComponent<Rigidbody>().isKinematic = true;
                    holdItem.transform.parent = gameObject.transform;
                    holdItem.transform.localPosition = new Vector3(0, 0.15f, 0);
                    gunfire = FindDeep(holdItem, "gunFire").transform;
                    crosshair.enabled = true;
                    crosshair2.enabled = true;
                }
                return;
            }

            if (pickupItemObj != null)
            {
                // bball and vball are picked up through itemPickup. Like sball, they look up
                // gunFire with FindDeep for aiming and turn on both crosshairs.
                if (pickupItemObj.name == "bball" || pickupItemObj.name == "vball")
                {
                    if (holdItem != pickupItemObj && holdItem2 != pickupItemObj && !isOtherHave)
                    {
                        if (Main.English)
                        {
                            showActionText1("(A)Pickup ball");
                        }
                        else
                        {
                            showActionText1("(A)ボールを拾う");
                        }

                        if (main.buttonA())
                        {
                            playSound(main.SoundEffect22);
                            anim.SetBool("SitDown", false);
                            anim.SetTrigger("Pickup");
                            isItemHave = pickupItem;
                            holdItem = pickupItemObj;
                            Invoke("itemPickup", 0.5f);
                            gunfire = FindDeep(holdItem, "gunFire").transform;
                            crosshair.enabled = true;
                            crosshair2.enabled = true;
                        }
                        return;
                    }
                }
            }

            // A ThrowingKnife on the ground becomes the held stack when the hand is empty.
            // main.zanKnife mirrors its zansu.
            if (pickupItemObj != null && pickupItemObj.name == "ThrowingKnife" && holdItem == null && !isOtherHave)
            {
                if (Main.English)
                {
                    showActionText1("(A)Pickup ThrowingKnife");
                }
                else
                {
                    showActionText1("(A)投げナイフを拾う");
                }

                if (main.buttonA())
                {
                    playSound(main.SoundEffect22);
                    anim.SetBool("SitDown", false);
                    anim.SetTrigger("Pickup");
                    isItemHave = pickupItem;
                    holdItem = pickupItemObj;
                    Invoke("itemPickup", 0.5f);
                    main.zanKnife = holdItem.GetComponent<ball2>().zansu;
                    gunfire = FindDeep(holdItem, "gunFire").transform;
                    crosshair.enabled = true;
                    crosshair2.enabled = true;
                }
                return;
            }
            else if (pickupItemObj != null && pickupItemObj.name == "ThrowingKnife" && holdItem != null && holdItem.name == "ThrowingKnife" && holdItem != pickupItemObj && !isOtherHave)
            {
                if (Main.English)
                {
                    showActionText1("(A)Restock ThrowingKnife");
                }
                else
                {
                    showActionText1("(A)投げナイフを補充");
                }

                if (main.buttonA())
                {
                    playSound(main.SoundEffect22);
                    anim.SetBool("SitDown", false);
                    anim.SetTrigger("Pickup");
                    // Restocking adds the ground knife's zansu to the held one, so a held 2 plus a
                    // ground 3 gives 5, then destroys the ground copy and clears the pickup
                    // references.
                    holdItem.GetComponent<ball2>().zansu += pickupItemObj.GetComponent<ball2>().zansu;
                    main.zanKnife = holdItem.GetComponent<ball2>().zansu;
                    Destroy(pickupItemObj);
                    pickupItem = -1;
                    pickupItemObj = null;
                }
                return;
            }

            // A board in neither slot offers A to ride or B to pick up. Riding aligns the board
            // with the character, parents the character to it and takes its Rigidbody as skiRb.
            if (!isSki && pickupItemObj != null && pickupItemObj.name == "Ski" && holdItem != pickupItemObj && holdItem2 != pickupItemObj)
            {
                //スキー
                if (holdItem == null || holdItem.name != "Ski")
                {
                    if (holdItem2 == null || holdItem2.name != "Ski")
                    {
                        if (Main.English)
                        {
                            showActionText1("Board\n(A)Ride (B)Pickup");
                        }
                        else
                        {
                            showActionText1("ボード\n(A)乗る (B)拾う");
                        }

                        if (main.buttonA())
                        {
                            skiTrail = FindDeep(pickupItemObj, "SkiTrail").GetComponent<TrailRenderer>();
                            skiTrail.enabled = true;
                            playSound(main.SoundEffect22);
                            anim.SetFloat("speed", 0.0f);
                            pickupItemObj.transform.rotation = transform.rotation;
                            transform.SetParent(pickupItemObj.transform);
                            transform.localPosition = Vector3.zero;
                            transform.localRotation = Quaternion.identity;
                            skiRb = pickupItemObj.GetComponent<Rigidbody>();
                            isSki = true;
                        }
                        else if (main.buttonB())
                        {
                            skiTrail = FindDeep(pickupItemObj, "SkiTrail").GetComponent<TrailRenderer>();
                            skiTrail.enabled = false;
                            playSound(main.SoundEffect22);
                            anim.SetBool("SitDown", false);
                            anim.SetTrigger("Pickup");
                            isItemHave = pickupItem;
                            holdItem = pickupItemObj;
                            Invoke("itemPickup", 0.5f);
                        }
                        return;
                    }
                }
            }

            //何か拾う
            if (pickupItem >= 0 && holdItem == null && pickupItemObj != null && pickupItemObj != holdItem && pickupItemObj != holdItem2)
            {
                // Bags held by someone else cannot be stolen. Any other item is picked up with A
                // when free, or stolen with B when isOtherHave is set, as long as canPickup allows
                // it.
                if (!isOtherHave || pickupItemObj.name != "bag")
                {
                    if (canPickup())
                    {
                        if (isOtherHave)
                        {
                            if (Main.Spanish)
                            {
                                showActionText1("(B)Steal " + pickupItemObj.name);
                            }
                            else if (Main.English)
                            {
                                showActionText1("(B)Steal " + pickupItemObj.name);
                            }
                            else
                            {
                                showActionText1("(B)盗む " + pickupItemObj.name);
                            }
                        }
                        else
                        {
                            // A loose chair can also be sat on with B, placed 0.3 units in front
                            // along the chair's forward.
                            if (pickupItemObj.name == "chair")
                            {
                                if (Main.Spanish)
                                {
                                    showActionText1("(A)Recoger " + pickupItemObj.name + "\n(B)Sitdown");
                                }
                                else if (Main.English)
                                {
                                    showActionText1("(A)Pickup " + pickupItemObj.name + "\n(B)Sitdown");
                                }
                                else
                                {
                                    showActionText1("(A)拾う " + pickupItemObj.name + "\n(B)座る");
                                }

                                if (main.buttonB() && !isOtherHave) //座る
                                {
                                    playSound(main.SoundEffect22);
                                    transform.position = pickupItemObj.transform.position + pickupItemObj.transform.forward * 0.3f;
                                    transform.rotation = pickupItemObj.transform.rotation;
                                    anim.SetFloat("speed", 0.0f);
                                    anim.SetBool("Crouch", false);
                                    isCrouch = false;
                                    isSitdown = true;
                                    anim.SetBool("SitDown", true);
                                }
                            }
                            else if (pickupItemObj.name == "medicine" && pickupMed != null)
                            {
                                if (Main.Spanish)
                                {
                                    showActionText1("(A)Recoger " + pickupMed.name);
                                }
                                else if (Main.English)
                                {
                                    showActionText1("(A)Pickup " + pickupMed.name);
                                }
                                else
                                {
                                    showActionText1("(A)拾う " + pickupMed.name);
                                }
                            }
                            else
                            {
                                if (Main.Spanish)
                                {
                                    showActionText1("(A)Recoger " + pickupItemObj.name);
                                }
                                else if (Main.English)
                                {
                                    showActionText1("(A)Pickup " + pickupItemObj.name);
                                }
                                else
                                {
                                    showActionText1("(A)拾う " + pickupItemObj.name);
                                }
                            }
                        }

                        if (main.buttonA() && !isOtherHave)
                        {
                            //誰も持っていないなら
                            for (int i = 0; i < Main.CharacterObjects.Count; i++)
                            {
                                // The list is scanned again, this time including the player. If
                                // any character holds the item in either slot, A does nothing.
                                if (Main.Characters[i] == null)
                                {
                                    continue;
                                }

                                if (Main.Characters[i].holdItem == pickupItemObj)
                                {
                                    return;
                                }
                                else if (Main.Characters[i].holdItem2 == pickupItemObj)
                                {
                                    return;
                                }
                            }

                            playSound(main.SoundEffect22);
                            anim.SetBool("SitDown", false);
                            anim.SetTrigger("Pickup");
                            isItemHave = pickupItem;
                            holdItem = pickupItemObj;
                            Invoke("itemPickup", 0.5f);

                            // Hints are shown on each pickup, chosen by item name or number. A
                            // syringe also caches syr for the injection checks.
                            if (holdItem.name == "syringe")
                            {
                                syr = holdItem.GetComponent<Syringe>();
                                if (Main.English)
                                {
                                    showMessage("You can inject after you suck a medicine");
                                }
                                else
                                {
                                    showMessage("薬液を注射器で吸えば注射できる");
                                }
                            }

                            if (holdItem.name == "medicine")
                            {
                                if (Main.English)
                                {
                                    showMessage("You can inject after you suck a medicine");
                                }
                                else
                                {
                                    showMessage("薬液を注射器で吸えば注射できる");
                                }
                            }

                            if (holdItem.name == "Cauldron")
                            {
                                if (Main.English)
                                {
                                    showMessage("You can restore the zombie classmates to humans");
                                }
                                else
                                {
                                    showMessage("ゾンビ同級生を人間に戻せる");
                                }
                            }

                            if (holdItem.name == "Axe")
                            {
                                if (Main.English)
                                {
                                    showMessage("You can attack the crawler zombies with the axe");
                                }
                                else
                                {
                                    showMessage("斧なら這いずるゾンビを攻撃できる");
                                }
                            }

                            if (isItemHave == 108)
                            {
                                if (Main.English)
                                {
                                    showMessage("The classmates attack zombies if you give a pistol");
                                }
                                else
                                {
                                    showMessage("ピストルを渡せば同級生も戦う");
                                }
                            }

                            if (isItemHave == 107)
                            {
                                if (Main.English)
                                {
                                    showMessage("You can buy spare bullets in the school store");
                                }
                                else
                                {
                                    showMessage("追加弾丸は売店で買えます");
                                }
                            }

                            if (holdItem.name == "Mk98")
                            {
                                if (Main.English)
                                {
                                    showMessage("You can use telescope");
                                }
                                else
                                {
                                    showMessage("スコープで遠くを狙撃できます");
                                }
                            }

                            if (holdItem.name == "ThrowingKnife")
                            {
                                if (Main.English)
                                {
                                    showMessage("You can restock after throwing");
                                }
                                else
                                {
                                    showMessage("投げた後ひろって補充できる");
                                }
                            }

                            // Picking up an aim weapon removes kasa if present and turns on aim. A
                            // swing weapon only removes kasa.
                            if (isAimWeapon())
                            {
                                if (kasa != null)
                                {
                                    Destroy(kasa);
                                }
                                AimWeaponOn();
                            }

                            if (isSwingWeapon() && kasa != null)
                            {
                                Destroy(kasa);
                            }
                        }

                        if (main.buttonB() && isOtherHave)
                        {
                            //盗む
                            for (int i = 0; i < Main.CharacterObjects.Count; i++)
                            {
                                // When stealing, the victim complains, lowers their evaluation by
                                // 30 through sendEval0, turns to the thief and loses the item from
                                // whichever slot held it. The thief equips it directly in the
                                // right hand.
                                if (Main.Characters[i] == null)
                                {
                                    continue;
                                }

                                if (i == playerNo)
                                {
                                    continue;
                                }

                                if (Main.Characters[i].holdItem == pickupItemObj || Main.Characters[i].holdItem2 == pickupItemObj)
                                {
                                    playSound(main.SoundEffect22);
                                    if (Main.English)
                                    {
                                        Main.Characters[i].showTalkText("I'll never forgive you");
                                    }
                                    else
                                    {
                                        Main.Characters[i].showTalkText("ゆるせない！");
                                    }

                                    // Mission 5 completes only when the stolen item's number is
                                    // below 100.
                                    if (pickupItem < 100)
                                    {
                                        main.SetMissionComplete(5);
                                    }
                                    Main.Characters[i].sendEval0(characterNo, -30);
                                    Main.Characters[i].LookAtNow(characterNo);
                                    if (Main.Characters[i].holdItem == pickupItemObj)
                                    {
                                        Main.Characters[i].isItemHave = -1;
                                        Main.Characters[i].holdItem = null;
                                    }
                                    else if (Main.Characters[i].holdItem2 == pickupItemObj)
                                    {
                                        Main.Characters[i].isItemHave2 = -1;
                                        Main.Characters[i].holdItem2 = null;
                                    }
                                    isItemHave = pickupItem;
                                    holdItem = pickupItemObj;
                                    itemEquipRightHand(pickupItemObj, playerRightHand);
                                    if (holdItem.name == "syringe")
                                    {
                                        syr = holdItem.GetComponent<Syringe>();
                                    }
                                    if (isAimWeapon())
                                    {
                                        AimWeaponOn();
                                    }

                                    // Taking a hat or cat-ear item resets the victim's hatNo or
                                    // nekoMimi to 0.
                                    if (Main.Characters[i].hatNo > 0 && main.isHat(holdItem.name))
                                    {
                                        Main.Characters[i].hatNo = 0;
                                    }

                                    if (Main.Characters[i].nekoMimi > 0 && main.isNekoMimi(holdItem.name))
                                    {
                                        Main.Characters[i].nekoMimi = 0;
                                    }

                                    // Stealing from a teacher, or while type is 48, makes the
                                    // victim go after the player (gotoCapture, reason 4).
                                    if (isTeacher(Main.Characters[i].type))
                                    {
                                        Main.Characters[i].murderNo = playerNo;
                                        Main.Characters[i].state = (int)CharacterState.gotoCapture;
                                        Main.Characters[i].captureReason = 4;
                                        Main.Characters[i].newGoal();
                                    }

                                    if (type == 48)
                                    {
                                        Main.Characters[i].murderNo = playerNo;
                                        Main.Characters[i].state = (int)CharacterState.gotoCapture;
                                        Main.Characters[i].captureReason = 4;
                                        Main.Characters[i].newGoal();
                                    }
                                    return;
                                }
                            }
                        }
                        // The pass returns whenever a pickup or steal prompt has been shown,
                        // whether a button was pressed or not.
                        return; //拾うのみ
                    }
                }
            }

            // Holding a syringe near a medicine offers to draw it. The Syringe takes the
            // medicine's name and number, stops being empty and gets syringeMat[1], then the
            // medicine is destroyed and every pickup reference cleared.
            if (pickupItem >= 0 && holdItem != null && holdItem.name == "syringe" && pickupItemObj != null && pickupItemObj.name == "medicine")
            {
                if (Main.Spanish)
                {
                    showActionText1("(A)Suck " + pickupMed.name);
                }
                else if (Main.English)
                {
                    showActionText1("(A)Suck " + pickupMed.name);
                }
                else
                {
                    showActionText1("(A)吸う " + pickupMed.name);
                }

                if (main.buttonA())
                {
                    playSound(main.SoundEffect22);
                    holdItem.GetComponent<Syringe>().mname = pickupMed.name;
                    holdItem.GetComponent<Syringe>().no = pickupMed.no;
                    holdItem.GetComponent<Syringe>().empty = false;
                    if (Main.English)
                    {
                        showTalkText("I sucked " + pickupMed.name + "\nwith my syringe");
                    }
                    else
                    {
                        showTalkText(pickupMed.name + "を吸った");
                    }

                    MeshRenderer syrrenderer = holdItem.GetComponent<MeshRenderer>();
                    syrrenderer.material = main.syringeMat[1];
                    Destroy(pickupItemObj.gameObject);
                    pickupItem = -1;
                    pickupItemObj = null;
                    pickupMed = null;
                }
                return;
            }

            // With one item in hand and slot 2 empty, picking up another first moves the current
            // item to the torso slot, then equips the new one in the hand.
            if (pickupItem >= 0 && holdItem != null && holdItem2 == null && holdItem.name != "cart" && canPickup() && !isOtherHave && pickupItemObj != holdItem && pickupItemObj != holdItem2)
            {
                if (Main.Spanish)
                {
                    showActionText1("(A)Recoger " + pickupItemObj.name);
                }
                else if (Main.English)
                {
                    showActionText1("(A)Pickup " + pickupItemObj.name);
                }
                else
                {
                    showActionText1("(A)拾う " + pickupItemObj.name);
                }

                if (main.buttonA())
                {
                    playSound(main.SoundEffect22);
                    if (isAimWeapon())
                    {
                        AimWeaponOff();
                    }

                    isItemHave2 = isItemHave;
                    holdItem2 = holdItem;
                    itemEquipTorso(holdItem);
                    isItemHave = pickupItem;
                    holdItem = pickupItemObj;
                    itemEquipRightHand(pickupItemObj, playerRightHand);
                    if (holdItem.name == "syringe")
                    {
                        syr = holdItem.GetComponent<Syringe>();
                    }

                    if (isAimWeapon())
                    {
                        AimWeaponOn();
                    }
                }
                return;
            }

            //人間に戻す
            if (nearest != -1 && dist < 1 && isItemHave == 11 && Main.Characters[nearest].type >= 51 && !Main.Characters[nearest].isDead && Main.Characters[nearest].type != 54)
            {
                // Item 11 within 1 unit turns a living character of type 51 or more, other than
                // 54, back through RestoreZombie and uses up the item. No return follows, so later
                // prompts can still appear on this pass.
                if (Main.English)
                {
                    showActionText1("(A)Restore for human from zombie");
                }
                else
                {
                    showActionText1("(A)ゾンビを人間に戻す");
                }

                if (main.buttonA())
                {
                    playSound(main.SoundEffect22);
                    RestoreZombie(nearest);
                    Main.Characters[nearest].freeze = false;
                    Destroy(holdItem);
                    holdItem = null;
                    isItemHave = -1;
                }
            }

            // A dead body within 2 units can be grabbed when neither drag slot is in use and no
            // cart is held. With a loaded syringe, the option becomes injection instead.
            if (nearest != -1 && isDrag == -1 && dist < 2.0f && isDrag2 == -1 && Main.Characters[nearest].isDead)
            {
                if (holdItem == null || holdItem.name != "cart")
                {
                    // syr has to hold the syringe's component here. It is set wherever a syringe
                    // is equipped or picked up above.
                    if (holdItem != null && holdItem.name == "syringe" && !syr.empty && !isAnime("Punch"))
                    {
                        if (Main.English)
                        {
                            showActionText1("(X)Injection");
                        }
                        else
                        {
                            showActionText1("(X)注入");
                        }

                        if (main.buttonX())
                        {
                            playSound(main.SoundEffect22);
                            LookAtNow(nearest);
                            gameObject.transform.position = Main.Characters[nearest].transform.position - transform.forward * 0.5f - transform.right * 0.2f;
                            if (!isCrouch)
                            {
                                anim.SetTrigger("Punch");
                            }
                            StartCoroutine(SyringeAttack(nearest));
                        }
                    }
                    else
                    {
                        if (Main.Characters[nearest].type >= 50 && !Main.Characters[nearest].isExit)
                        {
                            if (Main.English)
                            {
                                showActionText1("(A)Drag DeadZombie");
                            }
                            else
                            {
                                showActionText1("(A)死んだゾンビを引っ張る");
                            }
                        }
                        else
                        {
                            if (Main.English)
                            {
                                showActionText1("(A)Drag " + getName(nearest) + "(Dead)");
                            }
                            else
                            {
                                showActionText1("(A)引っ張る " + getName(nearest) + "(死体)");
                            }
                        }

                        LookAtTarget(nearest);
                        if (main.buttonA()) //死体を少し離れた場所から引張る
                        {
                            playSound(main.SoundEffect22);
                            // A body with o2 above 0 splashes blood from its head when grabbed.
                            if (Main.Characters[nearest].o2 > 0f)
                            {
                                SplashBlood(Main.Characters[nearest].playerHead.transform);
                            }

                            // Grabbing sets isDrag and crouches the player. The bone depends on
                            // type: Root_M or a knee for 45, 47, 52, 53 and 54; RightKnee for 49
                            // and 56; RightLeg for 48 and 55; a foot or Torso for 50; a foot or
                            // Spine otherwise. Each random pick comes from Random.Range(0, 3).
                            isDrag = nearest;
                            isCrouch = true;
                            anim.SetBool("Crouch", true);
                            if (Main.Characters[nearest].type == 45 || Main.Characters[nearest].type == 47 || Main.Characters[nearest].type == 54 || Main.Characters[nearest].type == 52 || Main.Characters[nearest].type == 53)
                            {
                                int boneChoice = UnityEngine.Random.Range(0, 3);
                                if (boneChoice == 0)
                                {
                                    dragConnect(nearest, "Root_M");
                                }
                                else if (boneChoice == 1)
                                {
                                    dragConnect(nearest, "Knee_L");
                                }
                                else
                                {
                                    dragConnect(nearest, "Knee_R");
                                }
                            }
                            else if (Main.Characters[nearest].type == 49 || Main.Characters[nearest].type == 56)
                            {
                                dragConnect(nearest, "RightKnee");
                            }
                            else if (Main.Characters[nearest].type == 48 || Main.Characters[nearest].type == 55)
                            {
                                dragConnect(nearest, "RightLeg");
                            }
                            else if (Main.Characters[nearest].type == 50)
                            {
                                int boneChoice = UnityEngine.Random.Range(0, 3);
                                if (boneChoice == 0)
                                {
                                    dragConnect(nearest, "LeftFoot");
                                }
                                else if (boneChoice == 1)
                                {
                                    dragConnect(nearest, "RightFoot");
                                }
                                else
                                {
                                    dragConnect(nearest, "Torso");
                                }
                            }
                            else
                            {
                                int boneChoice = UnityEngine.Random.Range(0, 3);
                                if (boneChoice == 0)
                                {
                                    dragConnect(nearest, "LeftFoot");
                                }
                                else if (boneChoice == 1)
                                {
                                    dragConnect(nearest, "RightFoot");
                                }
                                else
                                {
                                    dragConnect(nearest, "Spine");
                                }
                            }
                        }
                    }
                    return;
                }
            }

            //地下室
            if (triggerItemObj != null && triggerItemObj.name == "basement")
            {
                // The basement triggers warp Main.Characters[2] to wayPoints[6], or back to
                // wayPoints[5], after clearing SitDown and Sleep.
                if (Main.English)
                {
                    showActionText1("(A)go to basement");
                }
                else
                {
                    showActionText1("(A)地下室へ行く");
                }

                if (main.buttonA())
                {
                    playSound(main.SoundEffect22);
                    anim.SetBool("SitDown", false);
                    anim.SetBool("Sleep", false);
                    main.warp(Main.Characters[2], main2.wayPoints[6].transform.position);
                }
                return;
            }
            else if (triggerItemObj != null && triggerItemObj.name == "basement2")
            {
                if (Main.English)
                {
                    showActionText1("(A)return to my room");
                }
                else
                {
                    showActionText1("(A)部屋へ戻る");
                }

                if (main.buttonA())
                {
                    playSound(main.SoundEffect22);
                    anim.SetBool("SitDown", false);
                    anim.SetBool("Sleep", false);
                    main.warp(Main.Characters[2], main2.wayPoints[5].transform.position);
                }
                return;
            }

            //穴掘り・埋め立て
            if (triggerItemObj != null && triggerItemObj.name == "gravel" && sunaObj != null && holdItem != null && holdItem.name == "Shovel")
            {
                // Digging needs the gravel trigger, sunaObj and a held Shovel. With sunaObj.flag
                // false, A digs; with it true, B fills. Both start DigFill.
                if (!sunaObj.flag)
                {
                    if (Main.English)
                    {
                        showActionText1("(A)Dig");
                    }
                    else
                    {
                        showActionText1("(A)掘る");
                    }

                    if (main.buttonA())
                    {
                        playSound(main.SoundEffect36);
                        anim.SetTrigger("Dig");
                        StartCoroutine(DigFill());
                    }
                }
                else
                {
                    if (Main.English)
                    {
                        showActionText1("(B)Fill");
                    }
                    else
                    {
                        showActionText1("(B)埋める");
                    }

                    if (main.buttonB())
                    {
                        playSound(main.SoundEffect36);
                        anim.SetTrigger("Dig");
                        StartCoroutine(DigFill());
                    }
                }
                return;
            }

            //プレイヤーがゾンビなら近くの人間のピストルを装填する
            if (main.isZombie && nearest != -1 && Main.Characters[nearest].type < 50 && !Main.Characters[nearest].isDead && dist > 0.1f && dist < 1.0f && Main.Characters[nearest].holdItem && Main.Characters[nearest].reload <= 0)
            {
                // In zombie mode the player can reload a nearby human's empty Pistol. reload is
                // refilled to maxBullets, one magazine is taken from both counters, and the
                // human's talk text is cleared.
                if (Main.Characters[nearest].holdItem.name == "Pistol" && Main.Characters[nearest].magazine > 0)
                {
                    // This prompt prints nearest as stored, while the other prompts print nearest
                    // + 1.
                    showActionText1("(A) " + getName(nearest) + "(#" + nearest + ") Reload");
                    if (main.buttonA())
                    {
                        weapon wp = Main.Characters[nearest].holdItem.GetComponent<weapon>();
                        Main.Characters[nearest].pointText("Reload", Color.white);
                        Main.Characters[nearest].playSound(main.SoundEffect9);
                        Main.Characters[nearest].reload = wp.maxBullets;
                        wp.bullets = Main.Characters[nearest].reload;
                        Main.Characters[nearest].magazine--;
                        wp.magazine--;
                        Main.Characters[nearest].showTalkText(string.Empty);
                    }
                    return;
                }
            }

            if (nearest != -1 && dist > 0.1f && dist < 1.0f && Main.Characters[nearest].type < 50
                   && !Main.Characters[nearest].isDead && !Main.Characters[nearest].freeze && Main.Characters[nearest].state == (int)CharacterState.cafe && Main.Characters[nearest].cafeOrder != string.Empty)
            {
                // Serving needs a living, unfrozen human in cafe state with a non-empty cafeOrder,
                // between 0.1 and 1 unit away. A hands over whatever is held; only an exact name
                // match pays 150 and starts stateHeartAttack.
                LookAtTarget(nearest);
                if (holdItem != null)
                {
                    if (Main.English)
                    {
                        showActionText1("(A)Give (B)Recheck order\n#" + (nearest + 1) + " " + getName(nearest));
                    }
                    else
                    {
                        showActionText1("(A)渡す (B)注文を確認\n#" + (nearest + 1) + " " + getName(nearest));
                    }

                    if (main.buttonA())
                    {
                        playSound(main.SoundEffect22);
                        Main.Characters[nearest].holdItem = holdItem;
                        Main.Characters[nearest].itemEquipRightHand(Main.Characters[nearest].holdItem, Main.Characters[nearest].playerRightHand);
                        Main.Characters[nearest].isItemHave = isItemHave;
                        if (Main.Characters[nearest].cafeOrder == holdItem.name)
                        {
                            if (Main.English)
                            {
                                pointText("+$1.5", Color.yellow);
                            }
                            else
                            {
                                pointText("+150円", Color.yellow);
                            }
                            money += 150;
                            StartCoroutine(stateHeartAttack(nearest));
                        }
                        // The hand is cleared even when the order does not match. The item stays
                        // with the customer.
                        holdItem = null;
                        isItemHave = -1;
                        return;
                    }
                }
                else
                {
                    if (Main.English)
                    {
                        showActionText1("(B)Recheck order\n#" + (nearest + 1) + " " + getName(nearest));
                    }
                    else
                    {
                        showActionText1("(B)注文を確認\n#" + (nearest + 1) + " " + getName(nearest));
                    }
                }

                if (main.buttonB())
                {
                    playSound(main.SoundEffect22);
                    if (Main.English)
                    {
                        Main.Characters[nearest].showTalkText(Main.Characters[nearest].cafeOrder + ",\nplease");
                    }
                    else
                    {
                        Main.Characters[nearest].showTalkText(Main.Characters[nearest].cafeOrder + "だよ");
                    }
                }
                return;
            }
            else if (nearest != -1 && Main.Characters[nearest].type < 50 && Main.Characters[nearest].sleep && dist > 0.1f && dist < 1.0f)
            {
                // A sleeping human between 0.1 and 1 unit away can be inspected or dragged.
                // Dragging stops the sleeper's coroutines, attaches at a bone chosen by type, and
                // is recorded in isDrag2.
                if (Main.Spanish)
                {
                    showActionText1("(R)Arrastrar (L)Info.\n#" + (nearest + 1) + " " + getName(nearest));
                }
                else if (Main.English)
                {
                    showActionText1("(R)Drag (L)Info.\n#" + (nearest + 1) + " " + getName(nearest));
                }
                else
                {
                    showActionText1("(R)引っ張る (L)情報\n#" + (nearest + 1) + " " + getName(nearest));
                }

                LookAtTarget(nearest);
                if (main.buttonL())
                {
                    playSound(main.SoundEffect22);
                    if (informationWindow && informationNo == nearest)
                    {
                        Text.text = string.Empty;
                        informationWindow = false;
                        informationNo = -1;
                    }
                    else
                    {
                        informationWindow = true;
                        informationNo = nearest;
                    }
                    return;
                }
                else if (main.buttonR() && isDrag2 == -1 && isDrag == -1)
                {
                    playSound(main.SoundEffect22);
                    Main.Characters[nearest].StopAllCoroutines();
                    if (Main.Characters[nearest].type == 45 || Main.Characters[nearest].type == 47)
                    {
                        dragConnect(nearest, "Root_M");
                    }
                    else if (Main.Characters[nearest].type == 48)
                    {
                        dragConnect(nearest, "RightLeg");
                    }
                    else if (Main.Characters[nearest].type == 49)
                    {
                        dragConnect(nearest, "RightKnee");
                    }
                    else
                    {
                        dragConnect(nearest, "RightFoot");
                    }

                    isDrag2 = nearest;
                    return;
                }
                return;
            }

            // While straddling, only getting off is offered. The other character is unparented and
            // their wait released.
            if (isStraddle != -1)
            {
                if (Main.English)
                {
                    showActionText2("(A)Get off");
                }
                else
                {
                    showActionText2("(A)降りる");
                }

                if (main.buttonA())
                {
                    playSound(main.SoundEffect22);
                    Main.Characters[isStraddle].transform.parent = null;
                    Main.Characters[isStraddle].wait = false;
                    isStraddle = -1;
                    anim.SetBool("SitDown", false);
                }
                return;
            }
            else if (nearest != -1 && Main.Characters[nearest].type < 50 && !Main.Characters[nearest].isDead &&
                !Main.Characters[nearest].freeze && isStraddle == -1 &&
                (Main.Characters[nearest].isAnime("CrouchIdle") || Main.Characters[nearest].isAnime("CrouchWalk")))
            {
                // Straddling a crouching human (CrouchIdle or CrouchWalk) needs their reputation
                // for this character to be at least 0. They are parented to playerHipmaster with
                // one offset for model 2 and above and another below.
                if (dist > 0.1f && dist < 1.0f)
                {
                    if (Main.English)
                    {
                        showActionText1("(A)Straddle\n#" + (nearest + 1) + " " + getName(nearest));
                    }
                    else
                    {
                        showActionText1("(A)馬乗り\n#" + (nearest + 1) + " " + getName(nearest));
                    }

                    if (main.buttonA())
                    {
                        playSound(main.SoundEffect22);
                        if (Main.Characters[nearest].reputation[characterNo] < 0)
                        {
                            if (Main.English)
                            {
                                Main.Characters[nearest].showTalkText("No!");
                            }
                            else
                            {
                                Main.Characters[nearest].showTalkText("嫌です");
                            }
                            return;
                        }
                        isStraddle = nearest;
                        Main.Characters[nearest].transform.SetParent(playerHipmaster.transform);
                        if (model >= 2)
                        {
                            Main.Characters[nearest].transform.localPosition = new Vector3(0.577f, 0.409f, -0.01f);
                        }
                        else
                        {
                            Main.Characters[nearest].transform.localPosition = new Vector3(0, -0.72f, 0.11f);
                        }

                        Main.Characters[nearest].wait = true;
                        anim.SetBool("SitDown", true);
                    }
                    return;
                }
            }

            //話しかける
            if (nearest != -1 && Main.Characters[nearest].type < 50 && !Main.Characters[nearest].isDead && !Main.Characters[nearest].freeze && !Main.Characters[nearest].isCommunicate && !main.isSniper
                && !main.SmartPhoneFrame.enabled && dist > 0.1f && dist < 1.0f)
            {
                // now is whole seconds since the epoch value built on the previous line, taken
                // from DateTime.Now. (kujiTimer2 - now) / 60L is long division, so 150 seconds
                // displays as 2.0.
                System.DateTime epoch = new System.DateTime(1970, 1, 1, 0, 0, 0, 0);
                long now = (long)(System.DateTime.Now - epoch).TotalSeconds;
                string story = KissAskOutInterval(nearest);

                // Type 49 characters also show lottery status when Main.Characters[2] has at least
                // 500 money and the network is reachable.
                if (Main.Characters[nearest].type == 49 &&
                    Main.Characters[2].money >= 500 && Application.internetReachability != NetworkReachability.NotReachable)
                {
                    if (Main.English)
                    {
                        if (main.environment.kujiTimer2 <= now)
                        {
                            story += "\nPossible to buy lottery";
                        }
                        else
                        {
                            story += "\nLottery can be purchased in " +
                                string.Format("{0:f1}", (main.environment.kujiTimer2 - now) / 60L) + "min";
                        }
                    }
                    else
                    {
                        if (main.environment.kujiTimer2 <= now)
                        {
                            story += "\n宝くじ購入可能";
                        }
                        else
                        {
                            story += "\n宝くじ購入可まで" +
                                string.Format("{0:f1}", (main.environment.kujiTimer2 - now) / 60L) + "分";
                        }
                    }
                }

                if (Main.Spanish)
                {
                    showActionText1("(A)Hablar (B)Sígueme\n(R)Arrastrar (L)Info.\n#" + (nearest + 1) + " " + getName(nearest) + story);
                }
                else if (Main.English)
                {
                    showActionText1("(A)Talk (B)Follow me\n(R)Drag (L)Info.\n#" + (nearest + 1) + " " + getName(nearest) + story);
                }
                else
                {
                    showActionText1("(A)話す (B)ついてきて\n(R)引っ張る (L)情報\n#" + (nearest + 1) + " " + getName(nearest) + story);
                }

                LookAtTarget(nearest);
                // B asks the character to follow. It is refused when their reputation for this
                // character is negative, and a sleeping target hears the line but keeps its state.
                if (main.buttonB())
                {
                    playSound(main.SoundEffect22);
                    if (Main.Characters[nearest].reputation[characterNo] < 0)
                    {
                        if (Main.English)
                        {
                            Main.Characters[nearest].showTalkText("No!");
                        }
                        else
                        {
                            Main.Characters[nearest].showTalkText("嫌です");
                        }

                        return;
                    }

                    if (Main.English)
                    {
                        showTalkText("Follow me");
                    }
                    else
                    {
                        showTalkText("ついてきて");
                    }

                    if (!Main.Characters[nearest].sleep)
                    {
                        Main.Characters[nearest].state = (int)CharacterState.FollowMe;
                        Main.Characters[nearest].goal = null;
                        Main.Characters[nearest].goalNo = characterNo;
                        Main.Characters[nearest].newGoal();
                    }
                    return;
                }
                else if (main.buttonA())
                {
                    // With the lottery open, A puts both sides in wait, places the seller 0.7
                    // units in front, sets isKuji on both and opens main's lottery window.
                    if (Main.Characters[nearest].type == 49 && main.environment.kujiTimer2 <= now &&
                        Main.Characters[2].money >= 500 && Application.internetReachability != NetworkReachability.NotReachable)
                    {
                        playSound(main.SoundEffect22);
                        LookAtNow(nearest); //双方向から近寄られても整合性が取れるように
                        Main.Characters[nearest].LookAtNow(characterNo);
                        Main.CharacterObjects[nearest].transform.position = transform.position + transform.forward * 0.7f;
                        wait = true;
                        Main.Characters[nearest].wait = true;
                        Main.Characters[nearest].isKuji = true;
                        main.kujiWindow(true);
                        isKuji = true;
                        return;
                    }
                    else
                    {
                        // Otherwise a talk starts only if Talkable2 accepts this character. Both
                        // sides call startTalk2, and the partner is pulled 0.7 units in front
                        // unless the player is seated.
                        if (Main.Characters[nearest].Talkable2(characterNo))
                        {
                            playSound(main.SoundEffect22);
                            startTalk2(nearest, string.Empty);
                            Main.Characters[nearest].startTalk2(characterNo, string.Empty);
                            LookAtNow(nearest); //双方向から近寄られても整合性が取れるように
                            if (!isSitdown)
                            {
                                Main.CharacterObjects[nearest].transform.position = transform.position + transform.forward * 0.7f;
                            }
                        }
                    }
                    return;
                }
                else if (main.buttonL())
                {
                    playSound(main.SoundEffect22);
                    if (informationWindow && informationNo == nearest)
                    {
                        Text.text = string.Empty;
                        informationWindow = false;
                        informationNo = -1;
                    }
                    else
                    {
                        informationWindow = true;
                        informationNo = nearest;
                    }
                    return;
                }
                else if (main.buttonR() && isDrag2 == -1 && isDrag == -1)
                {
                    // Dragging an awake human first calls restoreRagDoll, freezes them and
                    // destroys their kasa if present, then attaches by type. A sleeping human is
                    // attached directly.
                    playSound(main.SoundEffect22);
                    Main.Characters[nearest].StopAllCoroutines();
                    if (Main.Characters[nearest].sleep)
                    {
                        if (Main.Characters[nearest].type == 45 || Main.Characters[nearest].type == 47)
                        {
                            dragConnect(nearest, "Root_M");
                        }
                        else if (Main.Characters[nearest].type == 48)
                        {
                            dragConnect(nearest, "RightLeg");
                        }
                        else if (Main.Characters[nearest].type == 49)
                        {
                            dragConnect(nearest, "RightKnee");
                        }
                        else
                        {
                            dragConnect(nearest, "RightFoot");
                        }

                        isDrag2 = nearest;
                        return;
                    }
                    else
                    {
                        Main.Characters[nearest].restoreRagDoll(nearest, false, false);
                        if (Main.English)
                        {
                            Main.Characters[nearest].showTalkText("Release me");
                        }
                        else
                        {
                            Main.Characters[nearest].showTalkText("放せー");
                        }

                        Main.Characters[nearest].freeze = true;
                        if (Main.Characters[nearest].kasa != null) //死んだ時に仰向けになるのを防ぐ
                        {
                            Destroy(Main.Characters[nearest].kasa);
                        }


                        if (Main.Characters[nearest].type == 45 || Main.Characters[nearest].type == 47)
                        {
                            dragConnect(nearest, "Root_M");
                        }
                        else if (Main.Characters[nearest].type == 48)
                        {
                            dragConnect(nearest, "RightLeg");
                        }
                        else if (Main.Characters[nearest].type == 49)
                        {
                            dragConnect(nearest, "RightKnee");
                        }
                        else
                        {
                            dragConnect(nearest, "RightFoot");
                        }

                        isDrag2 = nearest;
                        return;
                    }
                }
                return;
            }
            else
            {
                // With nobody in talking range, B cycles sitType 0 to 5: 1 crouch, 2 bath pose or
                // Seiza on iOS, 3 Seiza with loverComeOn, 4 Sleep2, 5 Sleep, 0 stand. On iOS with
                // fewer than 10 plays, values from 3 wrap to 0.
                if (main.buttonB())
                {
                    sitType++;
                    if (sitType >= 6)
                    {
                        sitType = 0;
                    }

                    if (Main.iOS && sitType >= 3 && main.environment.playCount < 10)
                    {
                        sitType = 0;
                    }
                    if (sitType == 1)
                    {
                        isCrouch = true;
                        anim.CrossFade("idle", 0.0f);
                        anim.SetBool("Crouch", true);
                        anim.SetBool("Bath", false);
                    }
                    else if (sitType == 2)
                    {
                        isCrouch = false;
                        anim.CrossFade("idle", 0.0f);
                        anim.SetBool("Crouch", false);
                        if (Main.iOS)
                        {
                            anim.CrossFade("Seiza", 0.0f);
                        }
                        else
                        {
                            anim.SetBool("Bath", true);
                        }
                    }
                    else if (sitType == 3)
                    {
                        isCrouch = false;
                        anim.SetBool("Crouch", false);
                        anim.SetBool("Bath", false);
                        anim.CrossFade("Seiza", 0.0f);
                        loverComeOn();
                    }
                    else if (sitType == 4)
                    {
                        isCrouch = false;
                        anim.SetBool("Crouch", false);
                        anim.SetBool("Bath", false);
                        anim.CrossFade("Sleep2", 0.0f);
                    }
                    else if (sitType == 5)
                    {
                        anim.CrossFade("idle", 0.0f);
                        isCrouch = false;
                        anim.SetBool("Crouch", false);
                        anim.SetBool("Bath", false);
                        anim.SetBool("Sleep", true);
                    }
                    else
                    {
                        isCrouch = false;
                        anim.SetBool("Sleep", false);
                        anim.SetBool("Bath", false);
                        anim.SetBool("Crouch", false);
                        anim.CrossFade("idle", 0.0f);
                    }

                    // A held shield uses one local pose while crouching and another while
                    // standing.
                    if (holdItem && holdItem.name == "shield")
                    {
                        if (isCrouch)
                        {
                            holdItem.transform.localPosition = new Vector3(-0.143f, 0.589f, 0.106f);
                            holdItem.transform.localRotation = Quaternion.Euler(new Vector3(-52, -19.4f, 5.97f));
                        }
                        else
                        {
                            holdItem.transform.localPosition = new Vector3(-0.216f, 0.065f, 0.2f);
                            holdItem.transform.localRotation = Quaternion.Euler(new Vector3(0, -39.5f, 0));
                        }
                    }

                    // The controller shrinks to height 0.15 centred at 0.2 while crouching, and
                    // returns to 1.2 centred at 0.6 otherwise.
                    if (controller && controller.enabled)
                    {
                        if (isCrouch)
                        {
                            anim.SetBool("Crouch", true);
                            controller.height = 0.15f;
                            controller.center = new Vector3(0, 0.2f, 0);
                        }
                        else
                        {
                            anim.SetBool("Crouch", false);
                            controller.height = 1.2f;
                            controller.center = new Vector3(0, 0.6f, 0);
                        }
                    }
                    return;
                }

                // A body in isDrag can be dropped with A, unless Swing3 is playing, or thrown with
                // BodyThrow. Dropping also ends the crouch.
                if (isDrag != -1)
                {
                    if (Main.English)
                    {
                        showActionText2("deadbody (A)Drop (L)Throw");
                    }
                    else
                    {
                        showActionText2("死体 (A)離す (L)投げる");
                    }

                    if (main.buttonA() && !isAnime("Swing3"))
                    {
                        //離す
                        playSound(main.SoundEffect22);
                        dragDisConnect(isDrag);
                        isDrag = -1;
                        isCrouch = false;
                        anim.SetBool("Crouch", false);
                    }
                    else if (main.buttonL())
                    {
                        //投げる
                        playSound(main.SoundEffect22);
                        StartCoroutine(BodyThrow());
                    }
                    return;
                }

                // A dead body in isDrag2 gets the same drop and throw options.
                if (isDrag2 != -1 && Main.Characters[isDrag2].isDead)
                {
                    if (Main.English)
                    {
                        showActionText2("deadbody (A)Drop (L)Throw");
                    }
                    else
                    {
                        showActionText2("死体 (A)離す (L)投げる");
                    }

                    if (main.buttonA() && !isAnime("Swing3"))
                    {
                        //離す
                        playSound(main.SoundEffect22);
                        dragDisConnect(isDrag2);
                        isDrag2 = -1;
                        isCrouch = false;
                        anim.SetBool("Crouch", false);
                    }
                    else if (main.buttonL())
                    {
                        //投げる
                        playSound(main.SoundEffect22);
                        StartCoroutine(BodyThrow());
                    }
                    return;
                }

                // A living isDrag2 can only be dropped. dropPositionY records the height where it
                // was let go.
                if (isDrag2 != -1 && !Main.Characters[isDrag2].isDead)
                {
                    if (Main.English)
                    {
                        showActionText2("(A)Drop");
                    }
                    else
                    {
                        showActionText2("(A)離す");
                    }

                    if (main.buttonA())
                    {
                        //離す
                        playSound(main.SoundEffect22);
                        dragDisConnect(isDrag2);
                        dropPositionY = Main.Characters[isDrag2].transform.position.y;
                        isDrag2 = -1;
                    }
                    return;
                }
            }

            // The drink machines are tried in order, only with an empty hand, and the first
            // autoVendor call that returns true ends the pass.
            if (holdItem == null && autoVendor(drink, "Cola"))
            {
                return;
            }

            if (holdItem == null && autoVendor(drink2, "water_bottle"))
            {
                return;
            }

            if (holdItem == null && autoVendor(drink3, "Cola"))
            {
                return;
            }

            if (holdItem == null && autoVendor(drink4, "Cola"))
            {
                return;
            }

            //食品を買う
            distp = Vector3.Distance(transform.position, shop.transform.position);
            // Shop food costs 120, paid to the shop character, and completes mission 3. The item
            // is created above the shop and equipped in the right hand at once.
            if (distp < 0.6f && holdItem == null)
            {
                if (clerkDist > 2.0f)
                {
                    if (Main.English)
                    {
                        showActionText1("You can't buy\nbecause no clerk");
                    }
                    else
                    {
                        showActionText1("店員がいないので\n買えない");
                    }
                }
                else if (money < 120)
                {
                    if (Main.English)
                    {
                        showActionText1("Not enough money($1.2)");
                    }
                    else
                    {
                        showActionText1("所持金が足りない(120円)");
                    }
                }
                else
                {
                    if (Main.English)
                    {
                        showActionText1("(A)Buy food($1.2)");
                    }
                    else
                    {
                        showActionText1("(A)食品を買う(120円)");
                    }

                    if (main.buttonA())
                    {
                        Main.Characters[Main.shopperNo].anim.SetTrigger("Greet");
                        playSound(main.SoundEffect11);
                        main.SetMissionComplete(3);
                        Main.Characters[Main.shopperNo].money += 120;
                        money -= 120;
                        if (Main.English)
                        {
                            pointText("-$1.2", Color.red);
                        }
                        else
                        {
                            pointText("-120円", Color.red);
                        }

                        int n = 0;
                        // The food index is redrawn until isBuyFood accepts it. The loop has no
                        // retry limit, so foods must contain at least one index that isBuyFood
                        // accepts.
                        while (true)
                        {
                            n = UnityEngine.Random.Range(0, foods.Length);
                            if (isBuyFood(n))
                            {
                                break;
                            }
                        }
                        GameObject f = Instantiate((GameObject)Resources.Load("foods/" + foods[n]), shop.transform.position + Vector3.up * 0.5f, Quaternion.identity);
                        f.name = f.name.Replace("(Clone)", string.Empty);
                        holdItem = f;
                        isItemHave = n;
                        itemEquipRightHand(holdItem, playerRightHand);
                    }
                }
                return;
            }

            //食品を買う2
            distp = Vector3.Distance(transform.position, main.points[1].transform.position);
            if (distp < 0.6f && holdItem == null)
            {
                // The second food point needs character TeacherStartNo + classMax + 4 within 2.5
                // of points[1]. Unlike the shop, no character receives the 120, and the food still
                // spawns at the shop position.
                float teacherDist = Vector3.Distance(main.points[1].transform.position, Main.Characters[Main.TeacherStartNo + Main.classMax + 4].transform.position);
                if (teacherDist < 2.5f) //先生がいる
                {
                    if (money < 120)
                    {
                        if (Main.English)
                        {
                            showActionText1("Not enough money($1.2)");
                        }
                        else
                        {
                            showActionText1("所持金が足りない(120円)");
                        }
                    }
                    else
                    {
                        if (Main.English)
                        {
                            showActionText1("(A)Buy food($1.2)");
                        }
                        else
                        {
                            showActionText1("(A)食品を買う(120円)");
                        }

                        if (main.buttonA())
                        {
                            playSound(main.SoundEffect11);
                            money -= 120;
                            if (Main.English)
                            {
                                pointText("-$1.2", Color.red);
                            }
                            else
                            {
                                pointText("-120円", Color.red);
                            }

                            int n = 0;
                            while (true)
                            {
                                n = UnityEngine.Random.Range(0, foods.Length);
                                if (isBuyFood(n))
                                {
                                    break;
                                }
                            }

                            GameObject food = Instantiate((GameObject)Resources.Load("foods/" + foods[n]), shop.transform.position + Vector3.up * 0.5f, Quaternion.identity);
                            food.name = food.name.Replace("(Clone)", string.Empty);
                            holdItem = food;
                            isItemHave = n;
                            itemEquipRightHand(holdItem, playerRightHand);
                        }
                    }
                }
                else
                {
                    if (Main.English)
                    {
                        showActionText1("You can't buy\nbecause no clerk");
                    }
                    else
                    {
                        showActionText1("店員がいないので\n買えない");
                    }
                }
                return;
            }

            //バス
            if (isBus)
            {
                // Getting off unparents the player and, when busName is bus, places them 2 units
                // to the right of /bus.
                if (Main.English)
                {
                    showActionText2("(A)Get off " + busName);
                }
                else
                {
                    showActionText2("(A)" + busName + "を降りる");
                }

                if (main.buttonA())
                {
                    playSound(main.SoundEffect22);
                    isBus = false;
                    transform.parent = null;
                    if (busName == "bus")
                    {
                        GameObject busobj = GameObject.Find("/bus");
                        transform.position = busobj.transform.position + busobj.transform.right * 2.0f;
                    }
                }
                return;
            }

            // While HandShakeNo is 0 or more, A releases the hands. Both sides greet, the other
            // character's HandShakeNo is reset, and newGoal replans their route.
            if (HandShakeNo >= 0)
            {
                if (Main.English)
                {
                    showActionText2("(A)Release my hands");
                }
                else
                {
                    showActionText2("(A)手を離す");
                }
                if (main.buttonA())
                {
                    LookAtNow(HandShakeNo);
                    anim.SetTrigger("Greet2");
                    Main.Characters[HandShakeNo].anim.SetTrigger("Greet2");
                    Main.Characters[HandShakeNo].HandShakeNo = -1;
                    Main.Characters[HandShakeNo].newGoal();
                    HandShakeNo = -1;
                }
                return;
            }

            //情報
            if (main.buttonL())
            {
                // With nothing else claiming the pass, L toggles the information window for this
                // character. If it shows someone else it switches to self; if it shows self it
                // closes.
                playSound(main.SoundEffect22);
                if (informationWindow && informationNo != characterNo)
                {
                    informationNo = characterNo;
                }
                else if (informationWindow && informationNo == characterNo)
                {
                    Text.text = string.Empty;
                    informationWindow = false;
                    informationNo = -1;
                }
                else
                {
                    informationWindow = true;
                    informationNo = characterNo;
                }
                return;
            }

            //自宅
            distp = Vector3.Distance(transform.position, home.transform.position);
            // Home and the spawn point send the character to each other within 1 unit. agent.Warp
            // is used while agent is enabled; otherwise the transform is moved directly.
            if (distp < 1.0f)
            {
                if (Main.English)
                {
                    showActionText1("(A)Go to school");
                }
                else
                {
                    showActionText1("(A)学校へ行く");
                }

                if (main.buttonA())
                {
                    playSound(main.SoundEffect22);
                    anim.SetBool("SitDown", false);
                    anim.SetBool("Sleep", false);
                    if (agent.enabled)
                    {
                        agent.Warp(spawnp.transform.position);
                    }
                    else
                    {
                        transform.position = spawnp.transform.position;
                    }
                }
                return;
            }

            distp = Vector3.Distance(transform.position, spawnp.transform.position);
            if (distp < 1.0f)
            {
                if (Main.English)
                {
                    showActionText1("(A)Go to my home");
                }
                else
                {
                    showActionText1("(A)家に帰る");
                }

                if (main.buttonA())
                {
                    playSound(main.SoundEffect22);
                    anim.SetBool("SitDown", false);
                    anim.SetBool("Sleep", false);
                    if (agent.enabled)
                    {
                        agent.Warp(home.transform.position);
                    }
                    else
                    {
                        transform.position = home.transform.position;
                    }
                }
                return;
            }

            //ゾンビ出現ゾーン
            if (!main.spawnZ3flag)
            {
                // Coming within 1 unit of SpawnZ3 spawns 10 zombies there. spawnZ3flag stops this
                // from repeating, and no return follows.
                distp = Vector3.Distance(transform.position, main.SpawnZ3.transform.position);
                if (distp < 1.0f)
                {
                    main.spawnZ3flag = true;
                    main.spawnZombies(10, main.SpawnZ3.transform.position);
                }
            }

            //男子トイレ
            if (pickupItemObj != null && pickupItemObj.name == "wct")
            {
                // Men's toilets are matched by object in main2.mensToilets and must be unowned
                // (-1). Sitting records ownership, turns 180 degrees, steps 0.2 back along the
                // toilet's forward and sets the height to 0.16 through getPosWithY.
                for (int i = 0; i < main2.mensToilets.Length; i++)
                {
                    if (main2.mensToilets[i] == pickupItemObj && main2.mensToiletsOwn[i] == -1)
                    {
                        if (Main.English)
                        {
                            showActionText1("(A)Sitdown");
                        }
                        else
                        {
                            showActionText1("(A)トイレに座る");
                        }

                        if (main.buttonA())
                        {
                            main2.mensToiletsOwn[i] = characterNo;
                            playSound(main.SoundEffect22);
                            anim.SetFloat("speed", 0.0f);
                            anim.SetBool("Crouch", false);
                            isCrouch = false;
                            anim.SetBool("Sleep", false);
                            transform.position = pickupItemObj.transform.position;
                            transform.rotation = pickupItemObj.transform.rotation;
                            transform.Rotate(new Vector3(0, 180.0f, 0));
                            transform.position -= pickupItemObj.transform.forward * 0.2f;
                            transform.position = getPosWithY(transform.position, 0.16f);
                            anim.SetBool("SitDown", true);
                            isSitdown = true;

                            // Relief only happens above 20 urine, which is then reset to 0 and
                            // adds 10 emotion.
                            if (urine > 20.0f)
                            {
                                pointText("-" + urine.ToString("0"), Color.white);
                                urine = 0.0f;
                                playSound(main.SoundEffect12);
                                if (Main.English)
                                {
                                    showTalkText("good");
                                }
                                else
                                {
                                    showTalkText("すっきり");
                                }
                                emotion += 10.0f;
                            }
                        }
                        return;
                    }
                }
            }

            //女子トイレ
            if (pickupItemObj != null && pickupItemObj.name == "toilet02" && urine > 20.0f)
            {
                // toilet02 objects are also looked up in mensToilets and mensToiletsOwn. This
                // branch needs urine above 20 before it prompts at all.
                for (int i = 0; i < main2.mensToilets.Length; i++)
                {
                    if (main2.mensToilets[i] == pickupItemObj && main2.mensToiletsOwn[i] == -1)
                    {
                        if (Main.English)
                        {
                            showActionText1("(A)Pee");
                        }
                        else
                        {
                            showActionText1("(A)用をたす");
                        }

                        if (main.buttonA())
                        {
                            main2.mensToiletsOwn[i] = characterNo;
                            playSound(main.SoundEffect22);
                            anim.SetFloat("speed", 0.0f);
                            anim.SetBool("Crouch", false);
                            isCrouch = false;
                            anim.SetBool("Sleep", false);
                            transform.position = pickupItemObj.transform.position;
                            transform.rotation = pickupItemObj.transform.rotation;
                            transform.Rotate(new Vector3(0, 180.0f, 0));
                            transform.position += pickupItemObj.transform.forward * 0.2f;
                            transform.position = getPosWithY(transform.position, 0.24f);
                            // For sex 0, APPREHENDED plays and a Urine effect spawns. Every human
                            // that lookable reports as seeing this character within 10 switches to
                            // Call state, reporting this position.
                            if (sex == 0)
                            {
                                isSitdown = true;
                                anim.SetBool("APPREHENDED", true);
                                Instantiate((GameObject)Resources.Load("Urine"), playerHipmaster.transform.position, transform.rotation);
                                urine = 0.0f;
                                for (int i2 = 0; i2 < Main.CharacterObjects.Count; i2++)
                                {
                                    if (i2 == characterNo)
                                    {
                                        continue;
                                    }

                                    if (Main.Characters[i2] == null)
                                    {
                                        continue;
                                    }

                                    if (Main.Characters[i2].type >= 50)
                                    {
                                        continue;
                                    }

                                    //視認判定
                                    if (Main.Characters[i2].lookable(characterNo, 10.0f))
                                    {
                                        Main.Characters[i2].state = (int)CharacterState.Call;
                                        Main.Characters[i2].goal = null;
                                        Main.Characters[i2].reportNo = characterNo;
                                        Main.Characters[i2].goalPos = transform.position;
                                        Main.Characters[i2].goalNo = -1;
                                        Main.Characters[i2].newGoal();
                                        if (Main.English)
                                        {
                                            Main.Characters[i2].showTalkText("wow");
                                        }
                                        else
                                        {
                                            Main.Characters[i2].showTalkText("わお");
                                        }
                                    }
                                }

                                if (Main.English)
                                {
                                    showTalkText("good");
                                }
                                else
                                {
                                    showTalkText("すっきり");
                                }
                            }
                            else
                            {
                                pointText("-" + urine.ToString("0"), Color.white);
                                urine = 0.0f;
                                playSound(main.SoundEffect12);
                                if (Main.English)
                                {
                                    showTalkText("good");
                                }
                                else
                                {
                                    showTalkText("すっきり");
                                }

                                emotion += 10.0f;
                            }
                        }

                        return;
                    }
                }
            }

            //図書室椅子
            if (pickupItemObj != null)
            {
                // Library, council and sea chairs share one pattern: match the object in main2's
                // array, require owner -1, record ownership, then place the character with
                // per-chair offsets.
                for (int i = 0; i < main2.libChairs.Length; i++)
                {
                    if (main2.libChairs[i] == pickupItemObj && main2.libChairsOwn[i] == -1)
                    {
                        if (Main.English)
                        {
                            showActionText1("(A)SitDown");
                        }
                        else
                        {
                            showActionText1("(A)座る");
                        }

                        if (main.buttonA())
                        {
                            main2.libChairsOwn[i] = characterNo;
                            playSound(main.SoundEffect22);
                            anim.SetFloat("speed", 0.0f);
                            anim.SetBool("Crouch", false);
                            isCrouch = false;
                            anim.SetBool("Sleep", false);
                            anim.SetBool("SitDown", true);
                            isSitdown = true;

                            transform.rotation = pickupItemObj.transform.rotation;
                            // pianoChair also sets main.playMusic to 1. pianoChair and chair01
                            // seat 0.25 forward at height -0.5, and other library chairs 0.3
                            // forward at 0.1.
                            if (pickupItemObj.name == "pianoChair")
                            {
                                main.playMusic = 1;
                                transform.position = pickupItemObj.transform.position + pickupItemObj.transform.forward * 0.25f;
                                transform.position = getPosWithY(transform.position, -0.5f);
                            }
                            else if (pickupItemObj.name == "chair01")
                            {
                                transform.position = pickupItemObj.transform.position + pickupItemObj.transform.forward * 0.25f;
                                transform.position = getPosWithY(transform.position, -0.5f);
                            }
                            else
                            {
                                transform.position = pickupItemObj.transform.position + pickupItemObj.transform.forward * 0.3f;
                                transform.position = getPosWithY(transform.position, 0.1f);
                            }
                        }
                        return;
                    }
                }
                for (int i = 0; i < main2.CouncilChairsOwn.Length; i++)
                {
                    if (main2.CouncilChairs[i] == pickupItemObj && main2.CouncilChairsOwn[i] == -1)
                    {
                        if (Main.English)
                        {
                            showActionText1("(A)SitDown");
                        }
                        else
                        {
                            showActionText1("(A)座る");
                        }

                        if (main.buttonA())
                        {
                            main2.CouncilChairsOwn[i] = characterNo;
                            playSound(main.SoundEffect22);
                            anim.SetFloat("speed", 0.0f);
                            anim.SetBool("Crouch", false);
                            isCrouch = false;
                            anim.SetBool("Sleep", false);
                            anim.SetBool("SitDown", true);
                            isSitdown = true;

                            transform.rotation = pickupItemObj.transform.rotation;
                            if (pickupItemObj.name == "chair01")
                            {
                                transform.position = pickupItemObj.transform.position + pickupItemObj.transform.forward * 0.2f;
                                transform.position = getPosWithY(transform.position, 0.16f);
                            }
                            else
                            {
                                transform.position = pickupItemObj.transform.position + pickupItemObj.transform.forward * 0.3f;
                                transform.position = getPosWithY(transform.position, 0.1f);
                            }
                        }
                        return;
                    }
                }
                for (int i = 0; i < main2.SeaChairsOwn.Length; i++)
                {
                    if (main2.SeaChairs[i] == pickupItemObj && main2.SeaChairsOwn[i] == -1)
                    {
                        if (Main.English)
                        {
                            showActionText1("(A)SitDown");
                        }
                        else
                        {
                            showActionText1("(A)座る");
                        }

                        if (main.buttonA())
                        {
                            main2.SeaChairsOwn[i] = characterNo;
                            playSound(main.SoundEffect22);
                            anim.SetFloat("speed", 0.0f);
                            anim.SetBool("Crouch", false);
                            isCrouch = false;
                            isSitdown = true;

                            transform.position = pickupItemObj.transform.position;
                            transform.rotation = pickupItemObj.transform.rotation;
                            // Lounge chairs choose Sleep2 or Sleep with equal odds and turn the
                            // character around 180 degrees. Sleep also tilts 15 degrees about X,
                            // and the height becomes 0.2.
                            if (pickupItemObj.name == "loungeChair")
                            {
                                if (UnityEngine.Random.Range(0, 10000) < 5000)
                                {
                                    anim.SetFloat("speed", 0.0f);
                                    anim.CrossFade("Sleep2", 0.0f);
                                    transform.Rotate(Vector3.up * 180);
                                }
                                else
                                {
                                    anim.SetBool("Sleep", true);
                                    transform.Rotate(Vector3.up * 180);
                                    transform.Rotate(new Vector3(1, 0, 0) * 15);
                                }
                                transform.position = getPosWithY(transform.position, 0.2f);
                            }
                            else if (pickupItemObj.name == "Bench")
                            {
                                // On a Bench, a lover from main.getLover is seated 0.4 to the
                                // right and 0.46 lower, held with wait and recorded in
                                // ridingLover.
                                int lover2 = main.getLover(characterNo); //人間の場合は恋人がいたら同じベンチに座らせる
                                anim.SetBool("SitDown", true);
                                if (lover2 >= 0)
                                {
                                    ridingLover = lover2;
                                    Main.CharacterObjects[lover2].transform.position = transform.position + transform.right * 0.4f + Vector3.down * 0.46f;
                                    Main.CharacterObjects[lover2].transform.rotation = pickupItemObj.transform.rotation;
                                    Main.Characters[lover2].anim.SetBool("SitDown", true);
                                    Main.Characters[lover2].wait = true;
                                    Main.Characters[lover2].anim.SetFloat("speed", 0.0f);
                                    Main.Characters[lover2].anim.SetBool("Crouch", false);
                                    Main.Characters[lover2].isCrouch = false;
                                    Main.Characters[lover2].isSitdown = true;
                                }
                            }
                            else
                            {
                                anim.SetBool("SitDown", true);
                            }
                        }

                        return;
                    }
                }
            }


            //寝る
            if (!isAnime("SitDown"))
            {
                // points from index 2 are scanned within 1.7 units. There is no nearest test, so
                // the last match in array order wins, not the closest.
                int bedn = -1;
                dist = 999;
                for (int i = 2; i < main.points.Length; i++)
                {
                    float distn = Vector3.Distance(transform.position, main.points[i].transform.position);
                    if (distn < 1.7f)
                    {
                        dist = distn;
                        bedn = i;
                    }
                }

                // Indices 3 and 18 offer sleep, 5 and 8 a bath, 2, 4 and 17 a seat, and 19 the
                // toilet stall.
                if (bedn == 3 || bedn == 18)
                {
                    if (!isSleep)
                    {
                        if (Main.English)
                        {
                            showActionText1("(A)Sleep");
                        }
                        else
                        {
                            showActionText1("(A)寝る");
                        }

                        if (main.buttonA())
                        {
                            gunDrop();
                            playSound(main.SoundEffect22);
                            transform.position = main.points[bedn].transform.position;
                            transform.rotation = main.points[bedn].transform.rotation;
                            anim.SetFloat("speed", 0.0f);
                            anim.SetBool("Crouch", false);
                            anim.SetBool("Sleep", true);
                            isSleep = true;

                            //恋人が近くにいたら一緒に寝かせる
                            if (lover >= 0 && !Main.Characters[lover].isDead && Main.Characters[lover].type < 50)
                            {
                                // A lover who is alive, human and within 3 units lies down 0.3
                                // units to the right on the same point.
                                float dist2 = Vector3.Distance(transform.position, Main.Characters[lover].transform.position);
                                Debug.Log("dist=" + dist2);
                                if (dist2 <= 3.0f)
                                {
                                    Main.CharacterObjects[lover].transform.position = main.points[bedn].transform.position + main.points[bedn].transform.right * 0.3f;
                                    Main.CharacterObjects[lover].transform.rotation = main.points[bedn].transform.rotation;
                                    Main.Characters[lover].anim.SetFloat("speed", 0.0f);
                                    Main.Characters[lover].anim.SetBool("Crouch", false);
                                    Main.Characters[lover].anim.SetBool("Sleep", true);
                                    Main.Characters[lover].isSleep = true;
                                    Main.Characters[lover].showTalkText(string.Empty);
                                }
                            }
                        }
                    }
                }

                if (bedn == 5 || bedn == 8)
                {
                    if (!isBath)
                    {
                        if (Main.English)
                        {
                            showActionText1("(A)Take a bath");
                        }
                        else
                        {
                            showActionText1("(A)風呂に入る");
                        }

                        if (main.buttonA())
                        {
                            // Bathing calls main.fullRestore, sets hp to hpMax and calls setupHair
                            // with 5 as the last argument for sex 1, or 4 otherwise. Emotion gains
                            // 10 only while below 100.
                            main.fullRestore();
                            gunDrop();
                            if (sex == 1)
                            {
                                main.setupHair(characterNo, hairNo, HairReversed, hairColor, eyeColor, megane, 5);
                            }
                            else
                            {
                                main.setupHair(characterNo, hairNo, HairReversed, hairColor, eyeColor, megane, 4);
                            }
                            playSound(main.SoundEffect22);
                            transform.position = main.points[bedn].transform.position;
                            transform.rotation = main.points[bedn].transform.rotation;
                            anim.SetFloat("speed", 0.0f);
                            anim.SetBool("Crouch", false);
                            anim.SetBool("SitDown", false);
                            anim.SetBool("SitDown2", false);
                            anim.SetBool("SitDown3", false);
                            isBath = true;
                            isCrouch = true;
                            anim.SetBool("Bath", true);
                            anim.SetBool("Sleep", false);
                            hp = hpMax;
                            if (Main.English)
                            {
                                showTalkText("It's feel good.");
                            }
                            else
                            {
                                showTalkText("気持ちいい");
                            }
                            if (emotion < 100)
                            {
                                pointText("+10 emotion", Color.white);
                                emotion += 10;
                            }

                            //恋人が近くにいたら一緒に風呂に入らせる
                            if (lover >= 0 && isDrag2 != lover)
                            {
                                // A lover within 4 units who is not being dragged through isDrag2
                                // joins in: items dropped, frozen, set to freetime, placed on the
                                // same point, then loverAfterBath runs.
                                float dist2 = Vector3.Distance(transform.position, Main.Characters[lover].transform.position);
                                if (dist2 <= 4.0f)
                                {
                                    if (Main.Characters[lover].sex == 1)
                                    {
                                        main.setupHair(lover, Main.Characters[lover].hairNo, Main.Characters[lover].HairReversed, Main.Characters[lover].hairColor, Main.Characters[lover].eyeColor, Main.Characters[lover].megane, 5);
                                    }
                                    else
                                    {
                                        main.setupHair(lover, Main.Characters[lover].hairNo, Main.Characters[lover].HairReversed, Main.Characters[lover].hairColor, Main.Characters[lover].eyeColor, Main.Characters[lover].megane, 4);
                                    }
                                    Main.Characters[lover].ItemDrop();
                                    Main.Characters[lover].freeze = true;
                                    Main.Characters[lover].state = (int)CharacterState.freetime;
                                    Main.Characters[lover].goalNo = -1;
                                    Main.Characters[lover].goal = null;
                                    Main.Characters[lover].transform.position = main.points[bedn].transform.position;
                                    Main.Characters[lover].transform.rotation = Quaternion.Euler(0, 90.0f, 0);
                                    Main.Characters[lover].anim.SetBool("Bath", true);
                                    Main.Characters[lover].hp = Main.Characters[lover].hpMax;
                                    if (Main.English)
                                    {
                                        Main.Characters[lover].showTalkText("It's feel good.");
                                    }
                                    else
                                    {
                                        Main.Characters[lover].showTalkText("気持ちいい");
                                    }

                                    if (Main.Characters[lover].emotion < 100)
                                    {
                                        Main.Characters[lover].pointText("+10 emotion", Color.white);
                                        Main.Characters[lover].emotion += 10;
                                    }

                                    StartCoroutine(loverAfterBath(lover));
                                }
                            }

                        }
                        return;
                    }
                }

                if (bedn == 2 || bedn == 4 || bedn == 17)
                {
                    if (Main.English)
                    {
                        showActionText1("(A)Sitdown");
                    }
                    else
                    {
                        showActionText1("(A)座る");
                    }

                    if (main.buttonA())
                    {
                        gunDrop();
                        playSound(main.SoundEffect22);
                        transform.position = main.points[bedn].transform.position;
                        transform.rotation = main.points[bedn].transform.rotation;
                        anim.SetFloat("speed", 0.0f);
                        anim.SetBool("Crouch", false);
                        isCrouch = false;
                        anim.SetBool("SitDown", true);
                        anim.SetBool("Sleep", false);
                        isSitdown = true;
                    }
                    return;
                }

                if (bedn == 19) //男子トイレ個室
                {
                    if (Main.English)
                    {
                        showActionText1("(A)Sitdown");
                    }
                    else
                    {
                        showActionText1("(A)トイレに座る");
                    }

                    if (main.buttonA())
                    {
                        playSound(main.SoundEffect22);
                        transform.position = main.points[bedn].transform.position;
                        transform.rotation = main.points[bedn].transform.rotation;
                        anim.SetFloat("speed", 0.0f);
                        anim.SetBool("Crouch", false);
                        isCrouch = false;
                        anim.SetBool("SitDown", true);
                        anim.SetBool("Sleep", false);
                        isSitdown = true;
                        if (urine > 20.0f)
                        {
                            pointText("-" + urine.ToString("0"), Color.white);
                            urine = 0.0f;
                            playSound(main.SoundEffect12);
                            if (Main.English)
                            {
                                showTalkText("good");
                            }
                            else
                            {
                                showTalkText("すっきり");
                            }

                            emotion += 10.0f;
                        }
                    }
                    return;
                }

                // Toilet02 and Toilet01 are offered while their Main value is -1. Sitting here
                // does not change that value.
                if (Main.Toilet02 == -1)
                {
                    distp = Vector3.Distance(transform.position, Main.Toilet02Pos.transform.position);
                    if (distp < 1.0f)
                    {
                        if (Main.English)
                        {
                            showActionText1("(A)Sitdown");
                        }
                        else
                        {
                            showActionText1("(A)トイレに座る");
                        }

                        if (main.buttonA())
                        {
                            playSound(main.SoundEffect22);
                            transform.position = Main.Toilet02Pos.transform.position;
                            transform.rotation = Main.Toilet02Pos.transform.rotation;
                            anim.SetFloat("speed", 0.0f);
                            anim.SetBool("Crouch", false);
                            isCrouch = false;
                            anim.SetBool("SitDown", true);
                            anim.SetBool("Sleep", false);
                            isSitdown = true;
                            if (urine > 20.0f)
                            {
                                pointText("-" + urine.ToString("0"), Color.white);
                                urine = 0.0f;
                                playSound(main.SoundEffect12);
                                if (Main.English)
                                {
                                    showTalkText("good");
                                }
                                else
                                {
                                    showTalkText("すっきり");
                                }

                                emotion += 10.0f;
                            }
                        }
                        return;
                    }
                }

                if (Main.Toilet01 == -1)
                {
                    distp = Vector3.Distance(transform.position, Main.Toilet01Pos.transform.position);
                    if (distp < 1.0f)
                    {
                        if (Main.English)
                        {
                            showActionText1("(A)Sitdown");
                        }
                        else
                        {
                            showActionText1("(A)トイレに座る");
                        }

                        if (main.buttonA())
                        {
                            playSound(main.SoundEffect22);
                            transform.position = Main.Toilet01Pos.transform.position;
                            transform.rotation = Main.Toilet01Pos.transform.rotation;
                            anim.SetFloat("speed", 0.0f);
                            anim.SetBool("Crouch", false);
                            isCrouch = false;
                            anim.SetBool("SitDown", true);
                            anim.SetBool("Sleep", false);
                            isSitdown = true;
                            if (urine > 20.0f)
                            {
                                pointText("-" + urine.ToString("0"), Color.white);
                                urine = 0.0f;
                                playSound(main.SoundEffect12);
                                if (Main.English)
                                {
                                    showTalkText("good");
                                }
                                else
                                {
                                    showTalkText("すっきり");
                                }

                                emotion += 10.0f;
                            }
                        }
                        return;
                    }
                }

                bedn = -1;
                dist = 999;
                // The free-seat search keeps the nearest seat under 1 unit, since distn must also
                // beat dist. Main.FreeSeats and Main.freeSeat are read at the same index.
                for (int i = 0; i < Main.FreeSeats.Length; i++) //どこかのベンチが空いてないか？
                {
                    float distn = Vector3.Distance(transform.position, Main.freeSeat[i].transform.position);
                    if (distn < 1f && distn < dist)
                    {
                        dist = distn;
                        bedn = i;
                    }
                }

                // A seat whose owner is more than 3 units away is released. The owner goes back to
                // freetime with a new goal, and FreeSeats resets to -1, so the player can take it.
                if (bedn != -1 && Main.FreeSeats[bedn] != -1)
                {
                    float ownerDist = Vector3.Distance(Main.Characters[Main.FreeSeats[bedn]].transform.position, Main.freeSeat[bedn].transform.position);
                    if (ownerDist > 3.0f)
                    {
                        getFreeTimeGoal();
                        Main.Characters[Main.FreeSeats[bedn]].state = (int)CharacterState.freetime;
                        Main.Characters[Main.FreeSeats[bedn]].newGoal();
                        Main.FreeSeats[bedn] = -1;
                    }
                }

                if (bedn != -1)
                {
                    if (Main.English)
                    {
                        showActionText1("(A)Sitdown");
                    }
                    else
                    {
                        showActionText1("(A)座る");
                    }

                    if (main.buttonA())
                    {
                        gunDrop();
                        playSound(main.SoundEffect22);
                        transform.position = Main.freeSeat[bedn].transform.position;
                        anim.SetFloat("speed", 0.0f);
                        anim.SetBool("Crouch", false);
                        isCrouch = false;
                        isSitdown = true;
                        anim.SetBool("SitDown", true);
                        anim.SetBool("SitDown2", false);
                        anim.SetBool("SitDown3", false);
                        transform.rotation = Main.freeSeat[bedn].transform.rotation;
                        // Taking the seat records characterNo in FreeSeats and -1 in sittingSeat
                        // before updateSeat runs.
                        Main.FreeSeats[bedn] = characterNo;
                        Main.sittingSeat[bedn] = -1;
                        updateSeat(); //ベンチに座ったので自動移動モードの連中はベンチの座席数再確認処理
                    }
                    return;
                }
            }

            //自分ロッカーを開ける
            if (myLocker)
            {
                // Within 1 unit, A swings the door open (90 degrees about Y, with a fixed offset)
                // and opens the locker menu. Here the door path uses playerNo + 1.
                distp = Vector3.Distance(transform.position, myLocker.transform.position);
                if (distp < 1.0f && !lockerWindow)
                {
                    showActionText1("(A)Open MyLocker");
                    if (main.buttonA())
                    {
                        gunDrop();
                        playSound(main.SoundEffect22);

                        GameObject door;
                        if (sex == 0)
                        {
                            door = GameObject.Find("/SCHOOL_ALL/lockers/locker" + (playerNo + 1) + "/door");
                        }
                        else
                        {
                            door = GameObject.Find("/SCHOOL_ALL/Menslockers/locker1/door");
                        }
                        door.transform.localRotation = Quaternion.Euler(new Vector3(0, 90.0f, 0));
                        door.transform.localPosition = new Vector3(0.015f, 0, 0.523f);
                        lockerWindow = true;
                        PanelImage.enabled = true;
                    }
                    return;
                }
            }

            //所持アイテムを確認
            if (holdItem != null && !itemWindow && !isStateEat)
            {
                // The item menu prompt appears only when no earlier branch claimed the pass and no
                // eating state (isStateEat) is active.
                if (Main.English)
                {
                    showActionText2("(A)Item Menu");
                }
                else
                {
                    showActionText2("(A)アイテム・メニュー");
                }

                if (main.buttonA())
                {
                    playSound(main.SoundEffect22);
                    itemWindow = true;
                    PanelImage.enabled = true;
                }
                return;
            }
            else if (holdItem == null && holdItem2 != null && !isStateEat)
            {
                //片手装備
                if (Main.English)
                {
                    showActionText2("(A)Item equip");
                }
                else
                {
                    showActionText2("(A)アイテム装備");
                }

                // With an empty hand and slot 2 filled, A moves the stored item into the hand. An
                // Anbumask clears this character's murder record here as well, and an aim weapon
                // turns on aim.
                if (main.buttonA())
                {
                    playSound(main.SoundEffect22);
                    if (holdItem2.name == "Anbumask")
                    {
                        clearMurderNo(characterNo);
                    }

                    isItemHave = isItemHave2;
                    isItemHave2 = -1;
                    holdItem = holdItem2;
                    holdItem2 = null;
                    itemEquipRightHand(holdItem, playerRightHand);

                    if (isAimWeapon())
                    {
                        AimWeaponOn();
                    }
                }
                return;
            }
        }
    }
}
