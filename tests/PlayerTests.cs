/*
 * Tests the player's per-frame handling of the pads and the stick: walking, crouching, kicking,
 * jumping and flying, the message and info windows, the zombie bite, and holding the lover's hand.
 * Build sets the language (1 English, 2 Spanish), turns off auto mode, rebuilds the scene and
 * stops every other character's agent, so only the player moves unless a test places someone. Hud
 * reads a text under /Canvas/Game, Set reports whether an animator parameter exists, and Place
 * moves a character.
 */
using System.Linq;
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Yandere;

namespace Tests
{
    /// <summary>The player's frame (Player2) driven by the pads and the stick.</summary>
    public class PlayerTests
    {
        static Character Build(int lang = 1)
        {
            Main.English = lang == 1; Main.Spanish = lang == 2;
            Main.Auto = false;
            Scene.Build();
            foreach (var s in Main.Characters.Where(c => c != null && c.characterNo != 2)) s.agent.isStopped = true;
            return Main.Characters[2];
        }

        static void Frames(int n, string keys = "") { for (int i = 0; i < n; i++) Scene.Frame(keys); }
        static string Hud(string n) => GameObject.Find("/Canvas/Game/" + n).GetComponent<Text>().text;
        /// <summary>
        /// A trigger counts as fired when its parameter exists, which is why a test can remove one
        /// to detect the next press.
        /// </summary>
        static bool Set(Character c, string p) => c.anim.parameters.ContainsKey(p);
        static Character Place(int no, Vector3 pos) { Main.Characters[no].transform.position = pos; return Main.Characters[no]; }

        [Fact]
        public void StickWalksThePlayerRelativeToTheCamera()
        {
            var p = Build();
            Frames(15, "w");
            // Fifteen frames at speed 3 reach z of about 1.5, so each frame covers about 0.1
            // units.
            Assert.InRange(p.transform.position.z, 1.45f, 1.55f);
            Assert.Equal(3f, (float)p.anim.parameters["speed"], 3);
            Frames(10, "d");
            // Ten frames of d turn the player to face +x and move it about 1 unit.
            Assert.InRange(p.transform.position.x, 0.95f, 1.05f);
            Assert.InRange(p.transform.forward.x, 0.99f, 1.01f);
            Frames(1);
            Assert.Equal(0f, (float)p.anim.parameters["speed"]);
            // axis 3 reads the right stick; in auto mode the pads do not drive it
            Main.axis = 3;
            // With axis 3 the a pad does not move the player; x stays near 1.
            Frames(5, "a");
            Assert.InRange(p.transform.position.x, 0.95f, 1.05f);
            p.main._joystickR.OnDrag(new UnityEngine.EventSystems.PointerEventData { position = new Vector2(0, -100) });
            Frames(10);
            // A drag 100 pixels down on the right joystick walks the player back about 1 unit over
            // 10 frames.
            Assert.InRange(p.transform.position.z, 0.45f, 0.55f);
            Main.Auto = true;
            Frames(10);
            Main.Auto = false;
            // In auto mode the held right stick moves nothing.
            Assert.InRange(p.transform.position.z, 0.45f, 0.55f);
        }

        [Fact]
        public void BCrouchesAndStandsAndTheActionListFollows()
        {
            var p = Build();
            Frames(1);
            Assert.Equal("(B)Crouch\n(X)Kick\n(Y)Message\n(R)Fly\n(L)Info", Hud("ActionStatic"));
            Frames(1, "B"); Frames(1);
            Assert.True(p.isCrouch && p.anim.GetBool("Crouch"));
            // Crouching lowers the controller height to 0.15, and standing restores 1.2.
            Assert.Equal(0.15f, p.controller.height);
            Assert.StartsWith("(B)StandUp\n", Hud("ActionStatic"));
            Frames(10, "w");
            // Ten crouched frames cover about 0.33 units, against about 1 when standing.
            Assert.InRange(p.transform.position.z, 0.3f, 0.36f);
            Frames(1, "B"); Frames(1);
            Assert.False(p.isCrouch || p.anim.GetBool("Crouch"));
            Assert.Equal(1.2f, p.controller.height);
            // After standing up the Bath pose stays on until the player moves.
            Assert.True(p.anim.GetBool("Bath"));
            // moving gets up from the floor pose
            Frames(1, "w");
            Assert.Equal(0, p.sitType);
            Assert.False(p.anim.GetBool("Bath"));
        }

        [Fact]
        public void XKicksBareHandedEveryThirdIsKick2()
        {
            var p = Build();
            Frames(1, "B");
            Frames(1, "X");
            // X clears the crouch and starts a Kick, and inAttack stays set.
            Assert.True(Set(p, "Kick") && !Set(p, "Kick2"));
            Assert.False(p.isCrouch);
            Assert.True(p.main.inAttack);
            Frames(14);
            // The kick sound is played 14 frames after the press.
            Assert.Contains(p.main.SoundEffect27, p.audioSource.oneShots);
            p.anim.parameters.Remove("Kick");
            // A press during the kick is ignored.
            Frames(1, "X");
            Assert.False(Set(p, "Kick"));
            Frames(40); Frames(1, "X");
            Assert.True(Set(p, "Kick") && !Set(p, "Kick2"));
            Frames(50); Frames(1, "X");
            // The third timed kick is a Kick2 and resets kickCombo to 0.
            Assert.True(Set(p, "Kick2"));
            Assert.Equal(0, p.kickCombo);
            Frames(151); // an attack lasts 5 s at most
            Assert.False(p.main.inAttack);
        }

        [Fact]
        public void RJumpsAndHeldWhileAirborneFlies()
        {
            var p = Build();
            Frames(1, "r");
            Assert.True(p.isJump);
            Assert.InRange(p.transform.position.y, 0.55f, 0.65f);
            // Holding r while airborne sets FlyMove 1 and lifts the player to between 2 and 3
            // units.
            Frames(30, "r");
            Assert.Equal(1, p.anim.GetInteger("FlyMove"));
            Assert.InRange(p.transform.position.y, 2f, 3f);
            Frames(5);
            // Releasing r switches FlyMove to 2, and 40 more frames land the player at y 0.
            Assert.Equal(2, p.anim.GetInteger("FlyMove"));
            Frames(40);
            Assert.False(p.isJump);
            Assert.Equal(0f, p.transform.position.y);
            Assert.Equal(0, p.anim.GetInteger("FlyMove"));
        }

        [Fact]
        public void YOpensTheMessageWindowAndLTheInfoWindow()
        {
            var p = Build();
            Frames(1, "Y"); Frames(1);
            Assert.True(p.messageWindow && p.PanelImage.enabled);
            Assert.StartsWith("(Y)Cancel (R)Camera On\n(X)Follow me", Hud("ActionText (1)"));
            Frames(1, "Y");
            Assert.False(p.messageWindow || p.PanelImage.enabled);
            Frames(1, "L"); Frames(1);
            Assert.True(p.informationWindow);
            // For character 2 the info heading reads "#3" followed by the name.
            Assert.StartsWith("#3 " + p.getName(2) + "\nClub:", Hud("Text"));
            Frames(1, "L");
            Assert.False(p.informationWindow);
            Assert.Equal("", Hud("Text"));
        }

        [Fact]
        public void ZombiePlayerBitesAHumanWithinReachEveryTwoSeconds()
        {
            var p = Build();
            p.type = 51;
            // At 0.8 units the human is out of reach, so no prompt and no bite; at 0.5 the prompt
            // appears.
            var s = Place(3, new Vector3(0, 0, 0.8f));
            Frames(1, "X");
            Assert.Equal("", Hud("ActionText"));
            Assert.False(Set(p, "ZomAttack"));
            s.transform.position = new Vector3(0, 0, 0.5f);
            Frames(1);
            Assert.Equal("(X)Attack", Hud("ActionText"));
            float hp = s.hp;
            Frames(1, "X");
            Assert.True(Set(p, "ZomAttack"));
            Frames(16);
            // A bite lands 16 frames after the press and removes 25 hp.
            Assert.Equal(hp - 25f, s.hp);
            Frames(1, "X"); Frames(16);
            // A second press right away does no damage; after 30 more frames another bite removes
            // 25 more.
            Assert.Equal(hp - 25f, s.hp);
            Frames(30, "X"); Frames(16);
            Assert.Equal(hp - 50f, s.hp);
        }

        [Fact]
        public void LoversHandIsHeldCloseAndTheHeartPlaysNearTheMostLoved()
        {
            var p = Build();
            p.lover = 3; Main.Characters[3].lover = 2;
            p.sendEval0(4, 100);
            Place(3, new Vector3(0, 0, 0.5f));
            var s = Place(4, new Vector3(2, 0, 3));
            Frames(1);
            // The lover at 0.5 units holds hands, and character 4 at (2,0,3) starts the heart
            // effect.
            Assert.True(p.isHandShake);
            Assert.True(p.heart.isPlaying);
            Place(3, new Vector3(0, 0, 0.7f));
            s.transform.position = new Vector3(3, 0, 4);
            Frames(1);
            // At 0.7 units the hand is released, and the heart stops once character 4 is farther
            // away.
            Assert.False(p.isHandShake);
            Assert.False(p.heart.isPlaying);
            p.sendEval0(4, -100);
            s.transform.position = new Vector3(1, 0, 1);
            Frames(1);
            // After sendEval0(4, -100) the heart stays off even with character 4 close.
            Assert.False(p.heart.isPlaying);
        }
    }
}
