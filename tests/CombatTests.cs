/*
 * Drives the player through scripted pad presses to check weapons, the syringe, the incinerator,
 * restoring and selling zombies, dragging and throwing bodies, straddling, graves and the basement
 * doors, as well as the cases where an action must change nothing. Each fact calls Start, which
 * resets static flags, builds a two-student scene, registers a fresh bullet prefab and parks both
 * students far from the player, so only a student moved in by Near or Place is in reach. Items are
 * bare objects with a rigidbody and a box collider. Touch hands them to the player's
 * OnTriggerEnter, and Hold then picks them up with A. Most prompts are checked by reading the HUD
 * text after a frame.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Yandere;
using Scene = Example.Scene;

namespace Tests
{
    /// <summary>Weapons, incinerator, zombies, bodies and graves, through the pads.</summary>
    public class CombatTests
    {
        /// <summary>
        /// Kept so Shots can leave the registered prefab's own bullet out of the fired shots. Start
        /// replaces it on every build.
        /// </summary>
        static GameObject bulletPrefab;
        static Character P => Main.Characters[2];
        static Character S(int n) => Main.Characters[n];
        static string Hud => Scene.Hud();
        static void Frames(int n, string keys = "") { for (int i = 0; i < n; i++) Scene.Frame(keys); }
        /// <summary>
        /// The empty frame after the press lets the next Tap count as a new press.
        /// </summary>
        static void Tap(string keys) { Scene.Frame(keys); Scene.Frame(""); }
        /// <summary>
        /// Advances a frame before reading the HUD, because a prompt for a new target appears only
        /// after a frame.
        /// </summary>
        static void Shows(string text) { Scene.Frame(""); Assert.Contains(text, Hud); }
        /// <summary>
        /// Searches g and everything under it for the first object with exactly that name, and
        /// returns null if there is none.
        /// </summary>
        static GameObject Find(GameObject g, string name) => g.GetComponentsInChildren<Transform>().FirstOrDefault(t => t.name == name)?.gameObject;

        static Main Start()
        {
            Main.English = true; Main.Spanish = false;
            Main.isGunUse = false; Main.waypoint = null;
            var m = Scene.Build(2);
            // A new prefab is made per build and registered under the name Bullet, so shots fired
            // in this scene use it.
            bulletPrefab = new GameObject("Bullet"); bulletPrefab.AddComponent<bullet>();
            Host.RegisterPrefab("Bullet", bulletPrefab);
            // (-20,0,-20) and (20,0,-20) keep both students out of reach until a fact brings one
            // close.
            Place(S(3), new Vector3(-20, 0, -20)); Place(S(4), new Vector3(20, 0, -20));
            return m;
        }

        // The host puts a character somewhere (a student stands there until its next goal).
        static void Place(Character c, Vector3 pos) { c.transform.position = pos; if (c.agent) c.agent.Warp(pos); }

        /// <summary>
        /// With zone set, the collider is a trigger, as the gravel and basement areas use. pos
        /// defaults to the origin.
        /// </summary>
        static GameObject Item(string name, Vector3 pos = default, bool zone = false)
        {
            var g = new GameObject(name);
            g.transform.position = pos;
            g.AddComponent<Rigidbody>(); g.AddComponent<BoxCollider>().isTrigger = zone;
            return g;
        }
        static GameObject Syringe() { var g = Item("syringe"); g.AddComponent<Syringe>(); g.AddComponent<MeshRenderer>(); return g; }
        /// <summary>
        /// FindObjectsOfType also returns the prefab's bullet, so it is filtered out to count only
        /// fired shots.
        /// </summary>
        static bullet[] Shots() => Object.FindObjectsOfType<bullet>().Where(x => x.gameObject != bulletPrefab).ToArray();

        static void Touch(GameObject g) => P.SendMessage("OnTriggerEnter", g.GetComponent<Collider>());

        // Picks the item up with A (it reaches the hand 0.5 s into Pickup).
        static GameObject Hold(GameObject g)
        {
            Touch(g);
            Scene.Frame("A");
            Frames(18);
            Assert.Same(g, P.holdItem);
            return g;
        }

        /// <summary>
        /// Puts student n z metres in front of the player along world z and sets freeze so it stays
        /// there. The frame lets the HUD pick it up as the target.
        /// </summary>
        static Character Near(int n, float z = 0.7f)
        {
            Place(S(n), P.transform.position + new Vector3(0, 0, z));
            S(n).freeze = true;
            Scene.Frame("");
            return S(n);
        }

        /// <summary>
        /// bullets is the loaded count, magazine the reloads left and maxBullets 6 the amount a
        /// reload fills, as the reload facts show.
        /// </summary>
        static GameObject Gun(int bullets, int magazine)
        {
            var g = Item("Pistol");
            var w = g.AddComponent<weapon>(); w.bullets = bullets; w.magazine = magazine; w.maxBullets = 6;
            Scene.Child(g, "gunFire");
            return g;
        }

        /// <summary>
        /// 100 damage from attacker 2 at the character's own position with zero push, which kills a
        /// character at full hp.
        /// </summary>
        static void Kill(Character c) => c.getDamage2(2, "Spine", c.transform.position, Vector3.forward, 100, 0);

        [Fact]
        public void KnifeFlamethrowerAndSwingHitTheNearStudent()
        {
            var m = Start();
            Hold(Item("Knife"));
            var s = Near(3);
            Assert.Contains("(X)Attack", Hud);
            Scene.Frame("X");
            Frames(18);
            // The 18 frames after X let the stab land, and player 2 is recorded as the murderer.
            Assert.Equal(2, s.murderNo);
            Assert.True(P.nowMurder);
            Assert.NotNull(Find(s.gameObject, "Eff_Blood_1(Clone)"));
            Assert.Equal("Aaagh!", s.fukidasi.text);
            // 20 more frames let the attack end, so the player is no longer frozen.
            Frames(20);
            Assert.False(P.freeze);

            // Start rebuilds the scene, so the lighter is tried on a fresh student.
            Start();
            Hold(Item("Lighter"));
            s = Near(4);
            Assert.Contains("(X)Burn", Hud);
            // The lighter kills on the same frame as the press, without the frames the knife
            // needs, and leaves fire on the torso.
            Scene.Frame("X");
            Assert.True(s.isDead);
            Assert.NotNull(Find(s.playerTorso, "Eff_Fire_Fix(Clone)"));

            m = Start();
            Hold(Item("Axe"));
            s = Near(3);
            // The axe only starts a swing on this frame; no hit is checked.
            Scene.Frame("X");
            Assert.True(P.anim.GetBool("Swing"));
            Assert.True(P.nowSwing && m.inAttack);
        }

        [Fact]
        public void GunAimsShootsAndReloads()
        {
            Start();
            var gun = Hold(Gun(1, 1));
            // Holding a gun turns on aiming by itself: the static isGunUse flag, the crosshair and
            // the AimP animation.
            Assert.True(Main.isGunUse && P.crosshair.enabled && P.anim.GetBool("AimP"));
            Scene.Frame("X");
            var b = Shots().Single();
            // The bullet must fly along the line from gunfire to gunTarget within a dot product of
            // 0.999, about 2.6 degrees.
            Assert.True(Vector3.Dot(b.fw, (P.gunTarget.position - P.gunfire.position).normalized) > 0.999f);
            Assert.Equal(2, b.owner);
            Assert.Equal(0, gun.GetComponent<weapon>().bullets);
            Shows("(A)Reload");
            // With the gun empty and one magazine, A reloads: bullets go to 6 and magazines from 1
            // to 0.
            Scene.Frame("A");
            Assert.Equal(6, P.reload);
            Assert.Equal(0, P.magazine);
            Assert.Equal(6, gun.GetComponent<weapon>().bullets);
        }

        [Fact]
        public void SyringeSucksMedicineAndInjectsItsEffect()
        {
            var m = Start();
            var med = Item("medicine");
            // Named Sleeping liquid with no 2, this medicine is expected to make the injection put
            // the student to sleep without killing.
            var md = med.AddComponent<Medicine>(); md.name = "Sleeping liquid"; md.no = 2;
            var syr = Hold(Syringe());
            Touch(med);
            Shows("(A)Suck Sleeping liquid");
            Scene.Frame("A");
            Assert.Equal("Sleeping liquid", P.syr.mname);
            // Sucking destroys the medicine object, which Unity's equality then reports as null.
            Assert.True(med == null);
            var s = Near(3);
            Assert.Contains("(X)Injection", Hud);
            Scene.Frame("X");
            Frames(18);
            Assert.True(s.sleep && s.anim.GetBool("Sleep"));
            Assert.False(s.isDead);
            Assert.True(P.syr.empty);
            // Once emptied, the syringe's renderer shows syringeMat[0].
            Assert.Same(m.syringeMat[0], syr.GetComponent<MeshRenderer>().material);
        }

        [Fact]
        public void IncineratorOpensClosesAndBurnsWhatIsInside()
        {
            var m = Start();
            // Half a metre along z from points[22] is where the incinerator prompt appears.
            Place(P, m.points[22].transform.position + new Vector3(0, 0, 0.5f));
            var inc = m.incinerator;
            Shows("(A)Open Incinerator");
            // A toggles the incinerator between state 0 and state 1. The third Tap reopens it
            // before it is loaded.
            Tap("A");
            Assert.Equal(1, inc.state);
            Assert.Contains("(A)Close Incinerator", Hud);
            Tap("A");
            Assert.Equal(0, inc.state);
            Tap("A");
            var trash = Item("bag");
            inc.SendMessage("OnTriggerEnter", trash.GetComponent<Collider>());
            // a dead body in it burns (it is gone as a buried one is), a living student does not
            Kill(S(3));
            foreach (var c in new[] { S(3), S(4) }) inc.SendMessage("OnTriggerEnter", c.GetComponent<Collider>());
            Tap("X");
            Assert.Equal(2, inc.state);
            Assert.True(trash == null);
            Assert.True(S(3).isExit && !S(3).gameObject.activeSelf);
            Assert.True(!S(4).isExit && S(4).gameObject.activeSelf);
            Assert.NotNull(GameObject.Find("Eff_Fire_Fix(Clone)"));
            // 460 frames let the burn run out, and the incinerator returns to state 0.
            Frames(460);
            Assert.Equal(0, inc.state);
            // the living student stayed inside: killed there, the next fire takes the body
            Tap("A");
            Kill(S(4));
            Tap("X");
            Assert.True(S(4).isExit);
        }

        [Fact]
        public void ZombiesRestoreSellAndSpawnOnce()
        {
            var m = Start();
            var z = S(3);
            // With type 51, the Zombie flag and the Cauldron held, a student in reach offers the
            // restore prompt.
            z.type = 51; z.anim.SetBool("Zombie", true);
            Hold(Item("Cauldron"));
            Near(3);
            Assert.Contains("(A)Restore for human from zombie", Hud);
            Scene.Frame("A");
            // Restoring sets type 0, clears the flag and uses up the held cauldron.
            Assert.Equal(0, z.type);
            Assert.False(z.anim.GetBool("Zombie"));
            Assert.Null(P.holdItem);
            Scene.Frame("X"); // the same press talked to the restored student: skip

            Place(S(3), new Vector3(20, 0, 20));
            z = S(4);
            z.type = 51;
            Near(4, 1.5f);
            Kill(z);
            Shows("(A)Drag DeadZombie");
            Scene.Frame("A");
            // the shop's clerk (0) buys it
            m.warp(P, P.shop.transform.position + Vector3.back * 0.3f);
            Shows("(A)sell zombie(+$1)");
            Scene.Frame("A");
            // The sale leaves money at 100, shown on the prompt as +$1. It also removes the body
            // and ends the drag.
            Assert.Equal(100, P.money);
            Assert.True(z.isExit && !z.gameObject.activeSelf);
            Assert.Equal(-1, P.isDrag);

            // Reaching SpawnZ3 spawns ten type-50 zombies. Leaving and coming back spawns no more.
            Place(P, m.SpawnZ3.transform.position);
            Scene.Frame("");
            int Zombies() => Main.Characters.Count(c => c != null && c.type == 50);
            Assert.Equal(10, Zombies());
            Place(P, Vector3.zero); Scene.Frame("");
            Place(P, m.SpawnZ3.transform.position); Scene.Frame("");
            Assert.Equal(10, Zombies());
        }

        [Fact]
        public void StudentsPistolIsReloadedInZombieMode()
        {
            var m = Start();
            m.isZombie = true;
            var s = S(3);
            var gun = Gun(0, 2);
            // The student holds an empty gun with reload 0 and two magazines. In zombie mode the
            // player's A refills it to 6 and uses one magazine on both the student and the weapon.
            s.holdItem = gun; s.reload = 0; s.magazine = 2;
            Near(3);
            Assert.Contains("Reload", Hud);
            Scene.Frame("A");
            Assert.Equal(6, s.reload);
            Assert.Equal(1, s.magazine);
            Assert.Equal(6, gun.GetComponent<weapon>().bullets);
            Assert.Equal(1, gun.GetComponent<weapon>().magazine);
        }

        [Fact]
        public void BodiesDragDropThrowAndStraddle()
        {
            Start();
            var s = Near(3, 1.5f);
            Kill(s);
            Shows("(A)Drag");
            Scene.Frame("A");
            // Dragging stores the body's index in isDrag and crouches the player; -1 means no
            // drag.
            Assert.Equal(3, P.isDrag);
            Assert.True(P.isCrouch);
            Scene.Frame("");
            // The hand's joint is checked a frame later and must hold a rigidbody somewhere under
            // the body's root.
            var joint = P.playerRightHand.GetComponent<FixedJoint>();
            Assert.Same(s.transform, joint.connectedBody.transform.root);
            Assert.Contains("deadbody (A)Drop (L)Throw", Hud);
            Scene.Frame("A");
            Assert.Equal(-1, P.isDrag);
            Assert.Null(joint.connectedBody);
            // A grabs the body again and L throws it. After 12 frames the grip is released and the
            // hips move faster than 4 along z.
            Scene.Frame("A");
            Scene.Frame("L");
            Frames(12);
            Assert.Equal(-1, P.isDrag);
            Assert.Null(joint.connectedBody);
            Assert.True(s.playerHipmaster.GetComponent<Rigidbody>().velocity.z > 4);
            Place(s, new Vector3(-20, 0, -20)); // where the host's physics carries the thrown body

            var t = S(4);
            Near(4, 0.7f);
            t.freeze = false;
            // The student must be unfrozen and crouching for the straddle prompt to appear.
            t.anim.Play("CrouchIdle");
            Shows("(A)Straddle");
            Scene.Frame("A");
            Assert.Equal(4, P.isStraddle);
            // Straddling parents the student to the player's hips and sets wait. Getting off
            // unparents it and clears wait.
            Assert.Same(P.playerHipmaster.transform, t.transform.parent);
            Assert.True(t.wait);
            Shows("(A)Get off");
            Scene.Frame("A");
            Assert.Equal(-1, P.isStraddle);
            Assert.Null(t.transform.parent);
            Assert.False(t.wait);
        }

        [Fact]
        public void ShovelDigsAndFillsAGraveAndTheBasementDoorGoesBothWays()
        {
            Start();
            Hold(Item("Shovel"));
            // Gravel at (0,0,3) is a trigger zone carrying suna, whose flag marks an open hole.
            var gravel = Item("gravel", new Vector3(0, 0, 3), true);
            var hole = gravel.AddComponent<suna>();
            Touch(gravel);
            Shows("(A)Dig");
            Scene.Frame("A");
            // 46 frames after A let the digging finish.
            Frames(46);
            Assert.True(hole.flag);
            var s = S(3);
            // The body lies 0.5 m past the hole, close enough for B to fill it. Filling buries the
            // body and removes it like a burned one.
            Place(s, new Vector3(0, 0, 3.5f));
            Kill(s);
            Shows("(B)Fill");
            Scene.Frame("B");
            Frames(46);
            Assert.False(hole.flag);
            Assert.True(s.isExit && !s.gameObject.activeSelf);

            // A basement trigger warps the player to wayPoints[6], and basement2 warps back to
            // wayPoints[5].
            Touch(Item("basement", default, true));
            Scene.Frame("A");
            Assert.Equal(P.main2.wayPoints[6].transform.position, P.transform.position);
            Touch(Item("basement2", default, true));
            Scene.Frame("A");
            Assert.Equal(P.main2.wayPoints[5].transform.position, P.transform.position);
        }

        [Fact]
        public void NoTargetEmptyGunEmptySyringeOrWrongItemChangeNothing()
        {
            Start();
            var knife = Hold(Item("Knife"));
            // With no student near, X neither offers nor performs an attack, and both students
            // keep 100 hp.
            Tap("X");
            Assert.DoesNotContain("(X)Attack", Hud);
            Assert.False(P.nowMurder);
            Assert.All(new[] { 3, 4 }, n => Assert.Equal(100, S(n).hp));
            var z = Near(3);
            // Holding a knife, a nearby zombie offers no restore, and A changes neither its type
            // nor the held item.
            z.type = 51;
            Scene.Frame("");
            Assert.DoesNotContain("Restore", Hud);
            Scene.Frame("A");
            Assert.Equal(51, z.type);
            Assert.Same(knife, P.holdItem);

            Start();
            // A gun with no bullets and no magazines offers no reload and fires nothing.
            Hold(Gun(0, 0));
            Near(3);
            Tap("X");
            Assert.DoesNotContain("Reload", Hud);
            Assert.Empty(Shots());
            Assert.Equal(100, S(3).hp);

            Start();
            // An empty syringe offers no injection, and X neither sleeps nor kills the student.
            var syr = Hold(Syringe());
            Near(3);
            Assert.DoesNotContain("Injection", Hud);
            Tap("X");
            Frames(18);
            Assert.False(S(3).sleep || S(3).isDead);
        }

        [Fact]
        public void NoClerkForBulletsOrADislikingStudentRefuse()
        {
            Start();
            Hold(Gun(3, 0));
            Place(P, P.shop.transform.position + Vector3.back * 0.3f);
            // Moving clerk 0 three metres aside leaves the shop without a clerk, so bullets are
            // refused even with 600 money.
            S(0).transform.position += Vector3.right * 3;
            P.money = 600;
            Scene.Frame("A");
            Assert.Contains("bullets:You can't buy\nbecause no clerk", Hud);

            Start();
            var t = Near(4);
            t.freeze = false;
            // A reputation of -10 toward the player makes the crouching student refuse the
            // straddle with No!.
            t.reputation[2] = -10;
            t.anim.Play("CrouchIdle");
            Scene.Frame("");
            Scene.Frame("A");
            Assert.Equal(-1, P.isStraddle);
            Assert.Null(t.transform.parent);
            Assert.Equal("No!", t.fukidasi.text);
        }
    }
}
