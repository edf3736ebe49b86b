/*
 * Checks damage and ball handling by building a scene with Scene.Build, creating props that carry
 * a Rigidbody, a collider and a script, and sending OnTriggerEnter to them by hand through Hit.
 * Characters are taken by index from Main.Characters. These tests treat index 2 as the player and
 * indexes 3 and 4 as other students. The animation state set with anim.Play, together with keys
 * sent through Scene.Frame, decides whether a hit counts. The hp and murderNo values asserted
 * after each hit show which hits landed.
 */
using System.Linq;
using Example;
using UnityEngine;
using Xunit;
using Yandere;

namespace Tests
{
    /// <summary>attack, ball2 and bullet on props and colliders, as the game's prefabs carry them.</summary>
    public class HitTests
    {
        /// <summary>
        /// Holds the Main that Build returns, so tests can reach its sound effects and audio
        /// source.
        /// </summary>
        static Main main;
        static Character C(int no) => Main.Characters[no];
        static void Build(int students = 2)
        {
            // These Main flags are static, so they are reset before every build to keep them from
            // carrying over from the previous test.
            Main.English = true; Main.Spanish = false;
            Main.Auto = false; Main.waypoint = null;
            main = Scene.Build(students);
        }
        /// <summary>
        /// Each Scene.Frame here holds no keys and steps one thirtieth of a second.
        /// </summary>
        static void Frames(int n, float dt = 1f / 30) { for (int i = 0; i < n; i++) Scene.Frame("", dt); }
        // a body part's collider (the ragdoll bone as the model carries it)
        static Collider Part(Character c, string bone = "Spine")
        {
            // First throws if the model has no bone with that name. An existing collider is
            // reused, so repeated calls for the same bone return the same collider.
            var g = c.GetComponentsInChildren<Transform>().First(t => t.name == bone).gameObject;
            return g.GetComponent<Collider>() ?? g.AddComponent<CapsuleCollider>();
        }
        /// <summary>
        /// Every prop gets a Rigidbody. Passing Rigidbody as T adds nothing more, because the body
        /// is already there. ThrowingKnife gets a BoxCollider, and every other name gets a
        /// SphereCollider.
        /// </summary>
        static GameObject Prop<T>(string name, Vector3 pos, Transform parent = null) where T : Component
        {
            var g = new GameObject(name);
            // The parent is set with worldPositionStays false and the position is then set in
            // world space, so pos is a world position whether or not a parent is given.
            if (parent) g.transform.SetParent(parent, false);
            g.transform.position = pos;
            g.AddComponent<Rigidbody>();
            if (name == "ThrowingKnife") g.AddComponent<BoxCollider>(); else g.AddComponent<SphereCollider>();
            if (typeof(T) != typeof(Rigidbody)) g.AddComponent<T>();
            return g;
        }
        static void Hit(GameObject by, Collider what) => by.SendMessage("OnTriggerEnter", what);

        [Fact]
        public void KickLaunchesAPropAndTheNextKickHurtsAStudentOnce()
        {
            Build();
            var p = C(2); var s = C(3);
            // The foot hangs under the player's hip and is made kinematic, so it moves with the
            // body and is not pushed by the props it touches.
            var foot = Prop<attack>("RightFoot", Vector3.zero, p.playerHipmaster.transform);
            foot.GetComponent<Rigidbody>().isKinematic = true;
            var cola = Prop<Rigidbody>("Cola", new Vector3(0, 0, 0.5f));
            var bag = Prop<Rigidbody>("bag", new Vector3(0.2f, 0, 0.5f));
            Scene.Frame("X");
            p.anim.Play("Kick");
            Hit(foot, cola.GetComponent<Collider>());
            Hit(foot, bag.GetComponent<Collider>());
            // Only the first prop entered is launched, at five times the player's forward plus one
            // unit up. The bag entered during the same kick stays at rest.
            Assert.Equal(p.transform.forward * 5 + Vector3.up, cola.GetComponent<Rigidbody>().velocity);
            Assert.Equal(Vector3.zero, bag.GetComponent<Rigidbody>().velocity);
            // the next kick hurts a student once, whatever limbs it enters
            Frames(46);
            Scene.Frame("X");
            p.anim.Play("Kick");
            Hit(foot, Part(s));
            // A kick takes 16 hp from the student. Entering the head during the same kick changes
            // nothing, and the kicker's own body is never hurt.
            Assert.Equal(84f, s.hp);
            Hit(foot, Part(s, "Head"));
            Assert.Equal(84f, s.hp);
            Hit(foot, Part(p));
            Assert.Equal(100f, p.hp);
            // out of the kick the foot hurts nobody
            p.anim.Play("Idle");
            Hit(foot, Part(s));
            Assert.Equal(84f, s.hp);
        }

        [Fact]
        public void StudentsSwingHurtsThePlayerOncePerSwingAndHisDeathEndsTheGame()
        {
            Build();
            var s = C(3);
            var bat = Prop<attack>("Bat", Vector3.zero, s.playerRightHand.transform);
            Frames(1);
            // Each setNowSwing starts a swing that can land one hit. That is why the loop below
            // calls it before every blow.
            s.setNowSwing();
            s.anim.Play("Swing3");
            Hit(bat, Part(C(2)));
            // One swing takes 13 hp from the player, and a second contact in the same swing does
            // nothing.
            Assert.Equal(87f, C(2).hp);
            Hit(bat, Part(C(2)));
            Assert.Equal(87f, C(2).hp);
            // the player beaten to death: game over, it moves no more
            for (int i = 0; i < 7; i++) { s.setNowSwing(); Hit(bat, Part(C(2))); }
            Assert.True(C(2).isDead);
            Assert.Equal(3, C(2).murderNo);
            var at = C(2).transform.position;
            // Ten frames with w held leave the dead player where he fell.
            for (int i = 0; i < 10; i++) Scene.Frame("w");
            Assert.Equal(at, C(2).transform.position);
        }

        [Fact]
        public void ThrownObjectsHurtAboveSpeedFourAndTheRotorOnlyWhileFlying()
        {
            Build();
            var s = C(3);
            var rock = Prop<attack>("Rock", new Vector3(0, 1, 2));
            var rotor = Prop<attack>("rotor", new Vector3(0, 3, 2));
            Frames(1);
            var rb = rock.GetComponent<Rigidbody>();
            // At speed 4 the rock does no damage, so the threshold is above four.
            rb.velocity = new Vector3(0, 0, 4);
            Hit(rock, Part(s));
            Assert.Equal(100f, s.hp);
            rb.velocity = new Vector3(0, 0, 6);
            // At speed 6 the rock leaves C(2) untouched but takes 15 hp from the student.
            Hit(rock, Part(C(2)));
            Assert.Equal(100f, C(2).hp);
            Hit(rock, Part(s));
            Assert.Equal(85f, s.hp);
            Hit(rotor, Part(s));
            Assert.Equal(85f, s.hp);
            // The rotor does no harm until C(2) is marked mobile with mobileNo 4. After that one
            // hit takes 50 hp, and the next drops 35 below zero with murderNo 2.
            C(2).isMobile = true; C(2).mobileNo = 4;
            Hit(rotor, Part(s));
            Assert.Equal(35f, s.hp);
            Hit(rotor, Part(s));
            Assert.Equal(2, s.murderNo);
        }

        [Fact]
        public void StudentCatchesTheBallThePlayerThrows()
        {
            Build();
            var p = C(2); var s = C(3);
            var ball = Prop<ball2>("bball", new Vector3(0, 0, 0.4f));
            Scene.Child(ball, "gunFire");
            Frames(1);
            // The ball is offered to the player, A picks it up, twenty frames let the pickup
            // finish, and X throws it.
            p.SendMessage("OnTriggerEnter", ball.GetComponent<Collider>());
            Scene.Frame("A");
            Frames(20);
            Scene.Frame("X");
            var b = ball.GetComponent<ball2>();
            // The thrower's own body does not take the ball back, so owner stays 2. The student's
            // body catches it: the student takes it in the right hand, turns to the thrower, and
            // the throw ends with owner -1.
            Hit(ball, Part(p));
            Assert.Equal(2, b.owner);
            Hit(ball, Part(s));
            Assert.Same(ball, s.holdItem);
            Assert.Same(s.playerRightHand.transform, ball.transform.parent);
            Assert.True(ball.GetComponent<Rigidbody>().isKinematic);
            Assert.Contains(main.SoundEffect22, s.audioSource.oneShots);
            Assert.Equal(2, s.targetNo);
            Assert.Equal(48, s.state);
            Assert.Equal(-1, b.owner);
        }

        [Fact]
        public void ThrownBallHurtsAZombieAKnifeSticksAndAFreeBallHitsNobody()
        {
            Build();
            var s = C(3); var z = C(4);
            // type 50 marks C(4) as the zombie the test name speaks of.
            z.type = 50;
            var ball = Prop<ball2>("vball", new Vector3(0, 1, 1));
            var knife = Prop<ball2>("ThrowingKnife", new Vector3(0, 1, 2));
            Frames(1);
            var b = ball.GetComponent<ball2>();
            // An owner of 2 and a running timer make the ball a throw by the player. Gravity is
            // turned off so the test can see it restored on impact.
            b.owner = 2; b.timer = 3; ball.GetComponent<Rigidbody>().useGravity = false;
            Hit(ball, Part(z));
            // The zombie loses 10 hp and does not catch the ball. The throw then ends, so the
            // later contact with the student is a free ball that nobody catches.
            Assert.Equal(90f, z.hp);
            Assert.Null(z.holdItem);
            Assert.True(ball.GetComponent<Rigidbody>().useGravity);
            Assert.Equal(-1, b.owner);
            Hit(ball, Part(s));
            Assert.Null(s.holdItem);
            knife.GetComponent<ball2>().owner = 2;
            // A thrown knife takes 10 hp, becomes a child of the student's transform, and turns
            // kinematic and a trigger, so it stays stuck there.
            Hit(knife, Part(s));
            Assert.Equal(90f, s.hp);
            Assert.Same(s.transform, knife.transform.parent);
            Assert.True(knife.GetComponent<Rigidbody>().isKinematic && knife.GetComponent<Collider>().isTrigger);
            // a throw not caught falls when its timer runs out
            b.owner = 2; b.timer = 1; ball.GetComponent<Rigidbody>().useGravity = false;
            Frames(20);
            Assert.Equal(2, b.owner);
            Frames(20);
            Assert.Equal(-1, b.owner);
            Assert.True(ball.GetComponent<Rigidbody>().useGravity);
        }

        [Fact]
        public void PlayersShotHurtsAStudentAndFromAfarKillsUnseen()
        {
            Build();
            var p = C(2); var s = C(3); var far = C(4);
            var prefab = new GameObject("Bullet");
            prefab.AddComponent<SphereCollider>().isTrigger = true;
            prefab.AddComponent<bullet>();
            // The bullet prefab is registered under the name the gun asks for, so firing can
            // create a copy of it.
            Host.RegisterPrefab("Bullet", prefab);
            var gun = Prop<weapon>("Pistol", new Vector3(0, 0, 0.4f));
            gun.GetComponent<weapon>().bullets = 6;
            Scene.Child(gun, "gunFire");
            // The agent is disabled so the far student can be placed directly, 40 units from the
            // others.
            far.agent.enabled = false;
            far.transform.position = new Vector3(0, 0, 40);
            Frames(1);
            p.SendMessage("OnTriggerEnter", gun.GetComponent<Collider>());
            Scene.Frame("A");
            Frames(20);
            Scene.Frame("X");
            // GameObject.Find picks up the bullet the shot created. It takes 35 hp once, a second
            // entry does nothing, and ten frames later Unity's bool check shows it destroyed.
            var shot = GameObject.Find("Bullet");
            Frames(1);
            Hit(shot, Part(s));
            Assert.Equal(65f, s.hp);
            Hit(shot, Part(s));
            Assert.Equal(65f, s.hp);
            Frames(10);
            Assert.False(shot);
            // A second bullet, owned by the player and dealing 100 damage, kills the far student
            // outright with murderNo -1.
            var b2 = Object.Instantiate(prefab);
            b2.GetComponent<bullet>().owner = 2; b2.GetComponent<bullet>().damage = 100;
            Frames(1);
            Hit(b2, Part(far));
            Assert.True(far.isDead);
            Assert.Equal(-1, far.murderNo);
        }

        [Fact]
        public void BulletSetsOffBombsAndMinesOtherwiseExplodesAndAMissGoesAfter16s()
        {
            Build();
            var explosion = new GameObject("Explosion");
            Host.RegisterPrefab("Explosion", explosion);
            GameObject Shot()
            {
                var g = new GameObject("Bullet");
                g.AddComponent<SphereCollider>();
                var b = g.AddComponent<bullet>(); b.fw = Vector3.forward; b.owner = 2; b.damage = 35;
                return g;
            }
            var bomb = Prop<TimeBomb>("TimeBomb", new Vector3(0, 0, 10));
            var mine = Prop<Mime>("Mine", new Vector3(5, 0, 10));
            var wall = new GameObject("wall").AddComponent<BoxCollider>();
            var head = Prop<Rigidbody>("ZomOyaji_head", new Vector3(-5, 1, 10));
            GameObject s1 = Shot(), s2 = Shot(), s3 = Shot(), s4 = Shot(), miss = Shot();
            Frames(1);
            // Bomb, mine and wall each remove their bullet on the next frame, and the bomb and
            // mine go too. The head is launched at (0, 5, 5) with SoundEffect6 and its bullet
            // lasts a few frames longer. Three Explosion clones exist afterwards.
            Hit(s1, bomb.GetComponent<Collider>());
            Hit(s2, mine.GetComponent<Collider>());
            Hit(s3, wall);
            Hit(s4, head.GetComponent<Collider>());
            Assert.Equal(new Vector3(0, 5, 5), head.GetComponent<Rigidbody>().velocity);
            Assert.Contains(main.SoundEffect6, main.audioSource.oneShots);
            Frames(1);
            Assert.False(bomb); Assert.False(mine); Assert.False(s1); Assert.False(s2); Assert.False(s3);
            Assert.True(s4);
            Frames(6);
            Assert.False(s4);
            Assert.Equal(3, Object.FindObjectsOfType<Transform>().Count(t => t.name == "Explosion(Clone)"));
            // The missed shot moves 22 units a second: fifteen one-second frames carry it 330
            // units. It is gone after two more seconds.
            float z = miss.transform.position.z;
            Frames(15, 1f);
            Assert.True(miss);
            Assert.InRange(miss.transform.position.z - z, 329.9f, 330.1f);
            Frames(2, 1f);
            Assert.False(miss);
        }
    }
}
