/*
 * Plays the player through item actions. Key holds keys for one frame and returns the HUD text,
 * while Near and Away send OnTriggerEnter and OnTriggerExit for a prop to Main.Characters[2]. Each
 * test rebuilds the scene with Start and creates props that carry a collider, usually a Rigidbody,
 * and always a gunFire child. It then checks HUD prompts, the hand and storage slots (holdItem,
 * isItemHave, holdItem2, isItemHave2), parents, money and velocities. Actions that take time are
 * finished with Wait, which steps 0.1 s frames.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Yandere;
using Example;

namespace Tests
{
    /// <summary>The player's actions with items, through the pads and Player2.</summary>
    public class ItemTests
    {
        /// <summary>
        /// P is the player, character 2. M is the Main that Scene.Build created.
        /// </summary>
        static Character P => Main.Characters[2];
        static Main M => Scene.main;

        static void Start()
        {
            Main.English = true; Main.Spanish = false;
            Scene.Build();
        }

        /// <summary>
        /// ball chooses a SphereCollider instead of a BoxCollider. body false leaves out the
        /// Rigidbody, for fixed things such as machines, cafe food and the vaulting horse.
        /// </summary>
        static GameObject Prop(string name, Vector3 pos = default, bool ball = false, bool body = true)
        {
            var g = new GameObject(name);
            g.transform.position = pos;
            if (body) g.AddComponent<Rigidbody>();
            if (ball) g.AddComponent<SphereCollider>(); else g.AddComponent<BoxCollider>();
            Scene.Child(g, "gunFire");
            return g;
        }

        static void Near(GameObject g) => P.SendMessage("OnTriggerEnter", g.GetComponent<Collider>());
        static void Away(GameObject g) => P.SendMessage("OnTriggerExit", g.GetComponent<Collider>());

        /// <summary>
        /// Holds the given keys for one frame and returns the HUD text drawn after that frame.
        /// </summary>
        static string Key(string keys = "") { Scene.Frame(keys); return Scene.Hud(); }
        /// <summary>
        /// Steps 0.1 s frames until at least s has passed.
        /// </summary>
        static void Wait(float s) { for (float t = 0; t < s; t += 0.1f) Scene.Frame("", 0.1f); }

        /// <summary>
        /// Offers the prop, presses A, waits 0.6 s for the pickup to finish, then sends the exit so
        /// the prop no longer offers its prompt to later key presses.
        /// </summary>
        static GameObject PickUp(GameObject g)
        {
            Near(g);
            Assert.Contains("(A)Pickup " + g.name, Key("A"));
            Wait(0.6f);
            Away(g);
            return g;
        }

        static GameObject Gun(string name, int bullets)
        {
            // The gun starts full, with bullets equal to maxBullets and one magazine.
            var w = Prop(name).AddComponent<weapon>();
            w.bullets = w.maxBullets = bullets; w.magazine = 1;
            return w.gameObject;
        }

        [Fact]
        public void ItemMenuStoresEquipsChangesDropsAndThrows()
        {
            Start();
            var bat = PickUp(Prop("Bat"));
            Assert.Contains("(A)Item Menu", Key("A"));
            Assert.Contains("Item (B)Cancel (A)Drop\n(L)Throw (R)Storage", Key());
            // R in the item menu stores the bat: the hand empties and the bat moves to the second
            // slot under the torso. A then offers to equip it again.
            Key("R");
            Assert.Null(P.holdItem);
            Assert.Equal((bat, 104), (P.holdItem2, P.isItemHave2));
            Assert.Same(P.playerTorso.transform, bat.transform.parent);
            Assert.Contains("(A)Item equip", Key("A"));
            Assert.Same(bat, P.holdItem);

            // A knife picked up while the bat is stored fills only the hand slot. R in the menu
            // then swaps the two, and the bat returns to the right hand.
            var knife = Prop("Knife");
            Near(knife);
            Key("A");
            Away(knife);
            Assert.Equal((knife, 102, bat, 104), (P.holdItem, P.isItemHave, P.holdItem2, P.isItemHave2));
            Key("A");
            Assert.Contains("(R)Change", Key("R"));
            Assert.Equal((bat, knife), (P.holdItem, P.holdItem2));
            Assert.Same(P.playerRightHand.transform, bat.transform.parent);

            // A opens the menu and a second A drops the bat, unparented and at rest.
            Key("A"); Key("A");
            Assert.True(P.holdItem == null && bat.transform.parent == null);
            Assert.Equal(Vector3.zero, bat.GetComponent<Rigidbody>().velocity);

            // A, A, L throws the knife. The slot empties at once and Swing3 is set, and after 0.4
            // s the knife leaves the hand at ten times the player's forward.
            Key("A"); Key("A"); Key("L");
            Assert.Equal(-1, P.isItemHave);
            Assert.True(P.anim.parameters.ContainsKey("Swing3"));
            Wait(0.4f);
            Assert.Null(knife.transform.parent);
            Assert.Equal(P.transform.forward * 10f, knife.GetComponent<Rigidbody>().velocity);
        }

        [Fact]
        public void DrinkingAndEatingUseUpTheFoodAndRestore()
        {
            Start();
            var cola = PickUp(Prop("Cola"));
            Key("A");
            Assert.Contains("(R)Drink", Key());
            float urine = P.urine;
            // After R and 2.1 s, the cola is used up and urine rises by 30. Eating the cake later
            // raises hp from 50 to 70.
            Key("R");
            Wait(2.1f);
            Assert.True(cola == null && P.holdItem == null);
            Assert.Equal(urine + 30, P.urine);

            P.hp = 50;
            var cake = PickUp(Prop("Cake"));
            Key("A");
            Assert.Contains("Item Cake\n(B)Cancel (A)Drop (L)Throw (R)Eat", Key());
            Key("R");
            Wait(2.1f);
            Assert.True(cake == null);
            Assert.Equal(70, P.hp);
        }

        [Fact]
        public void SniperScopeShootsAtMostOnceASecond()
        {
            Start();
            var bullet = new GameObject("Bullet"); bullet.AddComponent<bullet>();
            // The sniper's shots are created from this registered Bullet.
            Host.RegisterPrefab("Bullet", bullet);
            PickUp(Gun("Mk98", 5));
            // On pickup, reload equals the gun's five bullets.
            Assert.Equal(5, P.reload);
            Key("A");
            Assert.Contains("(L)Scope On (R)Storage", Key());
            Key("L");
            Assert.True(M.isSniper && M.ScopeFrame.enabled);
            // X with the scope on fires one bullet, and reload drops from 5 to 4.
            Assert.Contains("(L)Scope Off (X)Shoot", Key("X"));
            Assert.Equal(4, P.reload);
            Assert.Single(Object.FindObjectsOfType<bullet>());
            // A second X within the same second does not fire. After Wait(1f) it does, and both
            // reload and the weapon's bullets drop to 3.
            Key("X");
            Assert.Equal(4, P.reload);
            Wait(1f);
            Key("X");
            Assert.Equal(3, P.reload);
            Assert.Equal(3, P.holdItem.GetComponent<weapon>().bullets);
            // L turns the scope off and also closes the item window.
            Key("L");
            Assert.False(M.isSniper || M.ScopeFrame.enabled || P.itemWindow);
        }

        [Fact]
        public void PickingUpPutsTheItemInTheRightHandAndMedicineShowsItsName()
        {
            Start();
            var med = Prop("medicine");
            // Medicine has a name separate from its object's: in the vending test the object stays
            // "medicine" while med.name is "Diuretic".
            var m = med.AddComponent<Medicine>(); m.name = "Sleeping liquid"; m.no = 2;
            Near(med);
            Assert.Contains("(A)Pickup Sleeping liquid", Key("A"));
            // The hand slot fills as soon as A is pressed, but the medicine is parented to the
            // right hand only after 0.6 s.
            Assert.Equal((med, 13), (P.holdItem, P.isItemHave));
            Assert.Contains("Message: You can inject after you suck a medicine", Scene.Hud());
            Wait(0.6f);
            Assert.Same(P.playerRightHand.transform, med.transform.parent);
        }

        [Fact]
        public void StealingFromATeacherMakesHimGoAfterThePlayer()
        {
            Start();
            var teacher = Main.Characters[3];
            // type 1 makes character 3 the teacher the test name speaks of.
            teacher.type = 1;
            // A bag in someone's hand can be neither stolen nor picked up.
            var bag = Prop("bag");
            teacher.holdItem = bag;
            teacher.itemEquipRightHand(bag, teacher.playerRightHand);
            Near(bag);
            // Neither B nor A brings the bag into the HUD, and the teacher keeps holding it.
            Assert.DoesNotContain("bag", Key("B") + Key("A"));
            Assert.Same(bag, teacher.holdItem);
            var knife = Prop("Knife");
            teacher.holdItem = knife; teacher.isItemHave = 102;
            teacher.itemEquipRightHand(knife, teacher.playerRightHand);
            Near(knife);
            // A knife in the teacher's hand offers Steal on B. Taking it clears the teacher's
            // slots and sets his state, murderNo, captureReason and speech bubble.
            Assert.Contains("(B)Steal Knife", Key("A"));
            Key("B");
            Assert.Equal((knife, 102), (P.holdItem, P.isItemHave));
            Assert.Same(P.playerRightHand.transform, knife.transform.parent);
            Assert.Equal((-1, (GameObject)null), (teacher.isItemHave, teacher.holdItem));
            Assert.Equal((4, 2, 4, "I'll never forgive you"), (teacher.state, teacher.murderNo, teacher.captureReason, teacher.fukidasi.text));
        }

        static buy Machine(string itemName, int price, int no)
        {
            // A body-less prop named "item" carrying buy is offered to the player at once.
            var b = Prop("item", body: false).AddComponent<buy>();
            b.itemName = itemName; b.price = price; b.no = no;
            Near(b.gameObject);
            return b;
        }

        [Fact]
        public void VendingMachineSellsMedicineByNumberAndHatsAndTheCafeFood()
        {
            Start();
            var bottle = Prop("medicine", body: false); bottle.AddComponent<Medicine>();
            Host.RegisterPrefab("medicine", bottle);
            var hat = new GameObject("XmasHat"); Scene.Child(hat, "pompom");
            Host.RegisterPrefab("hats/XmasHat", hat);
            P.money = 800;
            var b = Machine("medicine", 500, 4);
            // A price of 500 shows as $5, and 800 - 500 leaves 300. Number 4 sells the medicine
            // named Diuretic, with isItemHave 4.
            Assert.Contains("(A)Buy Diuretic($5)", Key("A"));
            Assert.Equal(300, P.money);
            var med = P.holdItem.GetComponent<Medicine>();
            Assert.Equal(("medicine", "Diuretic", 4, false, 4), (P.holdItem.name, med.name, med.no, med.empty, P.isItemHave));
            Wait(0.6f);
            Assert.Same(P.playerRightHand.transform, P.holdItem.transform.parent);
            Away(b.gameObject);
            // A then R stores the bought medicine, which frees the hand for the hat.
            Key("A"); Key("R");

            b = Machine("XmasHat", 150, 1);
            // The hat comes from the registered "hats/XmasHat" prefab with its pompom child, and
            // costs 150 of the remaining 300.
            Assert.Contains("(A)Buy XmasHat($1)", Key("A"));
            Assert.Equal(("XmasHat", 1, 150), (P.holdItem.name, P.isItemHave, P.money));
            Assert.NotNull(P.holdItem.transform.Find("pompom"));
            Away(b.gameObject);
            // A, A drops the hat.
            Key("A"); Key("A");

            var food = Prop("Cake", body: false);
            food.tag = "CafeFood";
            Near(food);
            // Selecting CafeFood-tagged food gives a new Cake object, not the one on the table,
            // and takes 120: 150 - 120 = 30.
            Assert.Contains("(A)Select Cake(cafe)", Key("A"));
            Assert.Equal((30, 2, "Cake"), (P.money, P.isItemHave, P.holdItem.name));
            Assert.NotSame(food, P.holdItem);
        }

        [Fact]
        public void TooLittleMoneyShowsItsPromptAndBuysNothing()
        {
            Start();
            P.money = 110;
            var b = Machine("medicine", 500, 0);
            // With 110 against 500, nothing is bought. The cafe food at 120 is not even offered,
            // while the shop shows its $1.2 price as unaffordable.
            Assert.Contains("Not enough money($5)", Key("A"));
            Assert.Equal((110, (GameObject)null), (P.money, P.holdItem));
            Away(b.gameObject);
            var food = Prop("Cake", body: false);
            food.tag = "CafeFood";
            Near(food);
            Assert.DoesNotContain("Cake", Key("A"));
            Away(food);
            P.transform.position = P.shop.transform.position;
            Assert.Contains("Not enough money($1.2)", Key("A"));
            Assert.Equal((110, (GameObject)null), (P.money, P.holdItem));
        }

        [Fact]
        public void TheShopSellsFoodAndBulletsOnlyWithAClerk()
        {
            Start();
            P.money = 1000;
            P.transform.position = P.shop.transform.position;
            var clerk = Main.Characters[0];
            var place = clerk.transform.position;
            // Moving character 0, the clerk, three units right leaves the shop without a clerk, so
            // nothing is sold.
            clerk.transform.position += Vector3.right * 3;
            Assert.Contains("You can't buy\nbecause no clerk", Key("A"));
            Assert.Equal((1000, (GameObject)null), (P.money, P.holdItem));
            clerk.transform.position = place;
            int till = clerk.money;
            Assert.Contains("(A)Buy food($1.2)", Key("A"));
            // The 120 paid moves into the clerk's money. The food code falls in 2 to 10, and the
            // item's name is the Character.foods entry at that code.
            Assert.Equal((880, till + 120), (P.money, clerk.money));
            Assert.InRange(P.isItemHave, 2, 10);
            Assert.Equal(Character.foods[P.isItemHave], P.holdItem.name);
            Assert.Same(P.playerRightHand.transform, P.holdItem.transform.parent);

            // The hand is cleared directly so the pistol can be picked up.
            P.holdItem = null;
            var gun = PickUp(Gun("Pistol", 6));
            Assert.Contains("(A)Buy bullets($5)", Key("A"));
            // Bullets cost 500: 880 - 500 = 380, and the player and the weapon each go from one
            // magazine to two. A second try with 380 fails.
            Assert.Equal((380, 2, 2), (P.money, P.magazine, gun.GetComponent<weapon>().magazine));
            Assert.Contains("bullets:Not enough money($5)", Key("A"));
            Assert.Equal(2, P.magazine);
            // the stall, with its keeper
            P.holdItem = null;
            P.transform.position = M.points[1].transform.position;
            Assert.Contains("(A)Buy food($1.2)", Key("A"));
            // The stall's food also costs 120: 380 - 120 = 260.
            Assert.Equal(260, P.money);
            Assert.Same(P.playerRightHand.transform, P.holdItem.transform.parent);
        }

        static GameObject Knives(int zansu)
        {
            var k = Prop("ThrowingKnife");
            // zansu is the knife count a ThrowingKnife carries.
            k.AddComponent<ball2>().zansu = zansu;
            return k;
        }

        [Fact]
        public void ThrowingKnivesAreThrownOneByOneAndRestocked()
        {
            Start();
            // Thrown knives are copies of this registered prefab. The held knife's count of 2
            // shows as M.zanKnife.
            Host.RegisterPrefab("ThrowingKnife", Knives(0));
            var held = PickUp(Knives(2));
            Assert.Equal(2, M.zanKnife);
            Key("X");
            // X throws one knife: the held count drops to 1, and the flying copy moves at 10 with
            // no gravity and a solid collider.
            Assert.Equal((1, 1), (held.GetComponent<ball2>().zansu, M.zanKnife));
            var flying = Object.FindObjectsOfType<ball2>().Single(b => b.gameObject != held);
            Assert.Equal(10f, flying.GetComponent<Rigidbody>().velocity.magnitude, 3);
            Assert.False(flying.GetComponent<Rigidbody>().useGravity || flying.GetComponent<BoxCollider>().isTrigger);
            Wait(0.2f);
            Assert.Equal((2, 1), (flying.owner, flying.zansu));

            var floor = Knives(3);
            Near(floor);
            // Restocking adds the floor knife's 3 to the 1 held, making 4, and the floor knife is
            // destroyed a frame later.
            Assert.Contains("(A)Restock ThrowingKnife", Key("A"));
            Assert.Equal((4, 4), (held.GetComponent<ball2>().zansu, M.zanKnife));
            Wait(0.1f);
            Assert.True(floor == null);

            held.GetComponent<ball2>().zansu = 1;
            // Throwing the last knife empties the hand and destroys the held object.
            Key("X");
            Assert.Equal((-1, (GameObject)null), (P.isItemHave, P.holdItem));
            Wait(0.1f);
            Assert.True(held == null);
        }

        static GameObject Ball(string name, Vector3 pos = default)
        {
            var b = Prop(name, pos, ball: true);
            b.AddComponent<ball2>();
            return b;
        }

        [Fact]
        public void HeldBallsAreHitOrKickedAwayWithTheirOwner()
        {
            Start();
            var sball = Ball("sball");
            Near(sball);
            // The sball is dribbled: it is parented to the player's own transform at 0.15 up, not
            // to the hand.
            Assert.Contains("(A)dribble", Key("A"));
            Assert.Equal((sball, P.transform), (P.holdItem, sball.transform.parent));
            Assert.Equal(new Vector3(0, 0.15f, 0), sball.transform.localPosition);
            Away(sball);
            // X kicks it free: owner 2, timer 4, speed 10, and SoundEffect27 on the player.
            Key("X");
            Assert.Null(P.holdItem);
            Assert.Null(sball.transform.parent);
            var b2 = sball.GetComponent<ball2>();
            Assert.Equal(2, b2.owner);
            Assert.Equal(4f, b2.timer, 0.1f);
            Assert.Equal(10f, sball.GetComponent<Rigidbody>().velocity.magnitude, 3);
            Assert.Contains(M.SoundEffect27, P.audioSource.oneShots);

            var bball = Ball("bball", new Vector3(0, 0, 0.5f));
            Near(bball);
            // The bball goes to the right hand instead, and its throw uses timer 3 and the Swing3
            // animation.
            Assert.Contains("(A)Pickup ball", Key("A"));
            Wait(0.6f);
            Assert.Same(P.playerRightHand.transform, bball.transform.parent);
            Key("X");
            Assert.Equal(2, bball.GetComponent<ball2>().owner);
            Assert.Equal(3f, bball.GetComponent<ball2>().timer, 0.1f);
            Assert.True(P.anim.parameters.ContainsKey("Swing3"));
        }

        [Fact]
        public void TheBallsByTheTableAndOnTheRoadAreKickedAndPunched()
        {
            Start();
            // ball3 is moved to x 80, the road in the test name.
            P.ball3.transform.position = new Vector3(80, 0, 0);
            foreach (var (ball, prompt) in new[] { (P.ball, "(A)Kick ball"), (P.ball2, "(A)Punch ball"), (P.ball3, "(A)Kick ball") })
            {
                // The player stands 0.3 behind each ball. The ball is still at rest right after A
                // and moving faster than 4 along z half a second later, so the hit lands after a
                // delay.
                P.transform.position = ball.transform.position + Vector3.back * 0.3f;
                Assert.Contains(prompt, Key("A"));
                Assert.Equal(Vector3.zero, ball.GetComponent<Rigidbody>().velocity);
                Wait(0.5f);
                Assert.True(ball.GetComponent<Rigidbody>().velocity.z > 4);
            }
        }

        [Fact]
        public void OwnLockerChangesCostumeHairEyesAndGlassesAndCloses()
        {
            Start();
            var door = P.myLocker.transform.Find("door");
            P.transform.position = P.myLocker.transform.position + Vector3.back * 0.5f;
            // A opens the player's own locker, showing the panel and swinging its door to 90
            // degrees.
            Assert.Contains("(A)Open MyLocker", Key("A"));
            Assert.True(P.lockerWindow && P.PanelImage.enabled);
            Assert.Equal(90f, door.localEulerAngles.y, 0.01f);
            // B changes the costume, which plays Roll with root motion on. Root motion is off
            // again after 1.5 s.
            Assert.Contains("(A)Cancel (B)Costume (X)HairColor", Key("B"));
            Assert.Equal(1, P.cosNo);
            Assert.True(P.anim.parameters.ContainsKey("Roll") && P.anim.applyRootMotion);
            Wait(1.5f);
            Assert.False(P.anim.applyRootMotion);
            int hair = P.hairNo, color = P.hairColor, eyes = P.eyeColor;
            // X, Y, R and L each step one look value: hair, hair colour, eye colour and glasses.
            // The final empty frame lets the changes show.
            Key("X"); Key("Y"); Key("R"); Key("L"); Key();
            Assert.Equal((hair + 1, color + 1, eyes + 1, 1), (P.hairNo, P.hairColor, P.eyeColor, P.megane));
            Assert.Equal("megane", P.myMegane.name);
            Assert.Same(M.hairMaterials[P.hairColor], P.myHair.sharedMaterials[0]);
            // A closes the window and the panel, and the door returns to identity.
            Key("A");
            Assert.False(P.lockerWindow || P.PanelImage.enabled);
            Assert.Equal(Quaternion.identity, door.localRotation);
            Key("A");
            // After reopening, walking two units away closes the window without A.
            P.transform.position += Vector3.back * 2;
            Key();
            Assert.False(P.lockerWindow);
            Assert.Equal(Vector3.zero, door.localPosition);
        }

        [Fact]
        public void VaultingHorseIsJumpedOverAndTheCartIsTakenFromItsPusher()
        {
            Start();
            var horse = Prop("vaulting horse", new Vector3(0, 0, 1), body: false);
            Near(horse);
            // A jumps the vaulting horse. The player stays frozen during the jump and lands at z
            // 2, one unit past the horse, after 1.2 s.
            Assert.Contains("(A)Tobibako", Key("A"));
            Assert.True(P.freeze);
            Wait(1.2f);
            Assert.False(P.freeze);
            Assert.Equal(new Vector3(0, 0, 2), P.transform.position);
            Away(horse);

            var pusher = Main.Characters[3];
            var cart = Prop("cart");
            pusher.holdItem = cart; pusher.isItemHave = 124;
            pusher.itemEquipRightHand(cart, pusher.playerRightHand);
            Near(cart);
            // The cart is taken from the character pushing it, and both of that character's slots
            // are cleared.
            Assert.Contains("(A)use cart", Key("A"));
            Assert.Equal((cart, 124), (P.holdItem, P.isItemHave));
            Assert.Equal((-1, (GameObject)null), (pusher.isItemHave, pusher.holdItem));
            Assert.Same(P.playerRightHand.transform, cart.transform.parent);
            Away(cart);
            // A then R does not store the cart: it stays in the hand, and storage stays empty.
            Key("A"); Key("R");
            Assert.Same(cart, P.holdItem);
            Assert.Null(P.holdItem2);
        }
    }
}
