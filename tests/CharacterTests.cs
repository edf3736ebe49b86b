/*
 * Checks how characters come up in a freshly built scene: the player's bones, HUD and locker, a
 * student's first-frame setup and waypoint walking, setupNPC switching a character off and on, a
 * spawned zombie chasing, damage and death, and Main's start-up state. Every fact begins with
 * Build, which resets Main's static flags first, so no fact inherits language, auto or waypoint
 * settings from an earlier one. Characters are looked up by index in Main.Characters, with index 2
 * used as the player and 3 upward as students.
 */
using System.Linq;
using Example;
using UnityEngine;
using Xunit;
using Yandere;

namespace Tests
{
    /// <summary>Character start and setupNPC, damage, and Main's start, in the example's scene.</summary>
    public class CharacterTests
    {
        /// <summary>
        /// The language, auto and waypoint fields are static on Main and would otherwise carry over
        /// between facts. The students count is passed on to Scene.Build and defaults to two.
        /// </summary>
        static Main Build(int students = 2)
        {
            Main.English = true; Main.Spanish = false;
            Main.Auto = false; Main.waypoint = null;
            return Scene.Build(students);
        }
        static Character C(int no) => Main.Characters[no];
        /// <summary>
        /// Counts the head's direct children whose lowercased name contains "hair". A second copy
        /// of the hair added by a repeated setup would raise the count above 1.
        /// </summary>
        static int Hairs(Character c) => c.playerHead.transform.Cast<Transform>().Count(t => t.name.ToLower().Contains("hair"));

        [Fact]
        public void PlayerStartsWithBonesHudAndDirectControl()
        {
            Build();
            var p = C(2);
            Assert.Equal("Head", p.playerHead.name);
            Assert.Equal("RightHand", p.playerRightHand.name);
            Assert.True(p.playerRightHand.GetComponent<Rigidbody>().isKinematic);
            Assert.False(p.PenObject.activeSelf || p.ChalkObject.activeSelf);
            Assert.True(p.rb.isKinematic);
            // Lockers are matched by path with the player number plus one, so playerNo 2 expects
            // locker3.
            Assert.Same(GameObject.Find("/SCHOOL_ALL/lockers/locker" + (p.playerNo + 1)), p.myLocker);
            Assert.False(p.crosshair.enabled);
            Assert.Equal("#3 " + p.getName(2), p.StatusText.text);
            // The balloon must sit at about 1.75, within 0.01 either way.
            Assert.InRange(p.Baloon.transform.position.y, 1.74f, 1.76f);
        }

        [Fact]
        public void StudentIsSetUpOnItsFirstFrameAndWalksFromWayPointToWayPoint()
        {
            Build();
            var s = C(3);
            Assert.Equal("f02_h_noRag", s.mecanim.name);
            Assert.Same(s.mecanim.GetComponent<Animator>(), s.anim);
            Assert.True(s.anim.enabled && s.agent.enabled);
            Assert.Equal("Head", s.playerHead.name);
            Assert.Same(s.playerHipmaster.GetComponent<Rigidbody>(), s.GetComponent<FixedJoint>().connectedBody);
            Assert.Equal(1, Hairs(s));
            Assert.False(s.PenObject.activeSelf);
            Assert.Equal("#4 " + s.getName(3), s.StatusText.text);
            s.pointText("+10eval", Color.white);
            for (int i = 0; i < 61; i++) Scene.Frame(""); // a point text shows for 2 s, then the name is back
            Assert.Equal("#4 " + s.getName(3), s.StatusText.text);
            Assert.False(s.Fukidasi.activeSelf);
            Assert.Equal(0, s.state);
            Assert.True(s.goal && s.goal.name.StartsWith("way"));
            Assert.Equal(s.goal.transform.position, s.agent.destination);
            var first = s.goal;
            // Runs at most 900 frames and stops as soon as the goal changes. A student that never
            // reaches its waypoint fails the NotSame check instead of looping forever.
            for (int i = 0; i < 900 && s.goal == first; i++) Scene.Frame("");
            Assert.NotSame(first, s.goal);
            Assert.Equal(s.goal.transform.position, s.agent.destination);
            // the state Start chose by type stays through the first-frame setup: a zombie student chases
            s.type = 51; s.state = 22; s.useLOD = 0;
            Scene.Frame("");
            Assert.Equal((22, 2), (s.state, s.goalNo));
        }

        [Fact]
        public void SetupNpcOffStopsTheStudentAndOnAgainKeepsItsBones()
        {
            Build();
            var s = C(4);
            var head = s.playerHead;
            // Switched off, with both the animator and the agent disabled, the student must not
            // move at all over 30 frames.
            s.setupNPC(4, false);
            Assert.False(s.anim.enabled || s.agent.enabled);
            var pos = s.transform.position;
            for (int i = 0; i < 30; i++) Scene.Frame("");
            Assert.Equal(pos, s.transform.position);
            s.anim.SetBool("SitDown", true);
            s.state = 19;
            // Switching it back on resets state 19 to 0 and clears SitDown. It also keeps the same
            // head object and exactly one hair.
            s.setupNPC(4, true);
            Assert.True(s.anim.enabled && s.agent.enabled);
            Assert.False(s.anim.GetBool("SitDown"));
            Assert.Equal(0, s.state);
            Assert.Same(head, s.playerHead);
            Assert.Equal(1, Hairs(s));
            // Index 2 is the player, and switching it off must leave its controller enabled.
            s.setupNPC(2, false);
            Assert.True(C(2).controller.enabled);
            // set up from another character's script, the parts found and hidden are still hers
            var bubble = s.Fukidasi;
            s.PenObject.SetActive(true); bubble.SetActive(true); s.Fukidasi = null; s.anim = null; s.playerHead = null; s.type = 4;
            C(3).setupNPC(4, true);
            Assert.False(s.PenObject.activeSelf);
            Assert.Same(bubble, s.Fukidasi);
            Assert.Same(s.mecanim.GetComponent<Animator>(), s.anim);
            // Type 4 is set before this setup, and a child named Hairband is then expected under
            // the newly found head.
            Assert.Contains(s.playerHead.transform.Cast<Transform>(), t => t.name.StartsWith("Hairband"));
        }

        [Fact]
        public void SpawnedZombieStartsChasingThePlayer()
        {
            var m = Build();
            m.spawnZombies(1, new Vector3(10, 0, 10)); // the scene's ZomOyaji prefab
            Scene.Frame("");
            // The first spawned zombie is expected at index 69 of Main.Characters.
            var c = C(69);
            Assert.Equal(22, c.state);
            Assert.True(c.anim.GetBool("Zombie"));
            Assert.True(c.anim.enabled && c.agent.enabled);
            Assert.Equal("joint_Head", c.playerHead.name);
            // Chasing shows as the agent's destination equalling the player's position.
            Assert.Equal(C(2).transform.position, c.agent.destination);
        }

        [Fact]
        public void DamageLowersHpAndAKillRecordsVictimAndMurderer()
        {
            Build(3);
            var s = C(3);
            // 30 damage from attacker 2 takes hp from 100 to 70. That is not fatal, so the
            // animator stays on.
            s.getDamage(2, "Spine", s.transform.position, Vector3.forward, 30f, 5f);
            Assert.Equal(70f, s.hp);
            Assert.False(s.isDead);
            Assert.True(s.anim.enabled);
            // Another 70 brings hp to 0 and kills. The murderer index 2 is stored on the victim,
            // the victim index 3 on the killer's deadNo, and the body goes limp with animator,
            // agent and hip kinematics off.
            s.getDamage2(2, "Spine", s.transform.position, Vector3.forward, 70f, 5f);
            Assert.True(s.isDead);
            Assert.Equal(2, s.murderNo);
            Assert.Equal(3, C(2).deadNo);
            Assert.False(s.anim.enabled || s.agent.enabled);
            Assert.False(s.playerHipmaster.GetComponent<Rigidbody>().isKinematic);
            // the dead take no more damage and keep their murderer; the limp part hit is pushed
            s.getDamage2(4, "Hips", s.transform.position, Vector3.forward, 10f, 5f);
            Assert.Equal(0f, s.hp);
            Assert.Equal(2, s.murderNo);
            Assert.Equal(-1, C(4).deadNo);
            // (0,0,5) is Vector3.forward times the last argument, 5, applied to the Hips part that
            // was hit.
            Assert.Equal(new Vector3(0, 0, 5), s.playerHipmaster.GetComponent<Rigidbody>().velocity);
        }

        [Fact]
        public void MainStartHidesTheWindowsSetsOutlinesAndWeather()
        {
            var m = Build();
            // Unity's implicit bool makes this pass when Find returns nothing at that path.
            Assert.False(GameObject.Find("/Canvas/SmartPhone"));
            // The expected shader follows environment.outline, so the check holds whichever way
            // the scene sets it.
            Assert.Equal(m.environment.outline ? "Toony Colors Free/Outline" : "Toony Colors Free/Regular", m.hairMaterials[0].shader.name);
            // weatherTimer must start between 170 and 600 inclusive, and whether must start at 0.
            Assert.InRange(m.weatherTimer, 170f, 600f);
            Assert.Equal(0, m.whether);
        }
    }
}
