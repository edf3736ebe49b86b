/*
 * Tests of the player's actions with other characters, driven through Scene.Frame with the button
 * pressed in that frame, where "" means no button. Each test calls Start first. Start builds the
 * scene, replaces the environment and mission data, resets GameServer and returns character 3, the
 * first student. The static main is shared by the helpers and the tests. Near places the student,
 * and Talk and Hold build on it: Talk opens a conversation and Hold makes the player pick up a new
 * item. Most checks read the HUD text or speech bubbles after these steps.
 */
using System.IO;
using System.Linq;
using System.Threading;
using Example;
using UnityEngine;
using Xunit;
using Yandere;

namespace Tests
{
    /// <summary>The player's actions with people, through the pads.</summary>
    public class PeopleTests
    {
        static Main main;
        static Character P => Main.Characters[2];

        /// <summary>
        /// The environment and mission data are replaced after the build, so saved or earlier
        /// values do not carry into the test.
        /// </summary>
        static Character Start(int students = 1)
        {
            Main.English = true; Main.Spanish = false;
            main = Scene.Build(students);
            main.environment = new envData();
            main.mis1 = new missionData();
            GameServer.Reset();
            return Main.Characters[3];
        }

        static void Frames(int n) { for (int i = 0; i < n; i++) Scene.Frame(""); }

        static void Near(Character s)
        {
            // Places the student 0.7 in front of the player and stops its agent so it stays there.
            // The empty frame lets the HUD show the prompt.
            s.transform.position = P.transform.position + P.transform.forward * 0.7f;
            s.agent.isStopped = true;
            Scene.Frame("");
        }

        static void Talk(Character s)
        {
            Near(s);
            // An A press starts the talk. The check confirms both sides entered it, and the
            // trailing empty frame keeps the next press from counting as the same one.
            Scene.Frame("A");
            Assert.True(P.isCommunicate && s.isCommunicate);
            Scene.Frame("");
        }

        static GameObject Hold(string name)
        {
            // A Rigidbody and BoxCollider are added so the player's trigger can register the item,
            // which is placed at the player's position.
            var item = new GameObject(name);
            item.AddComponent<Rigidbody>();
            var col = item.AddComponent<BoxCollider>();
            item.transform.position = P.transform.position;
            P.SendMessage("OnTriggerEnter", col);
            // A is pressed while the item is in the trigger. The 20 frames let the pick-up finish
            // before holdItem is checked.
            Scene.Frame("A");
            P.SendMessage("OnTriggerExit", col);
            Frames(20);
            Assert.Equal(item, P.holdItem);
            return item;
        }

        static string Hud => Scene.Hud();

        [Fact]
        public void TalkStartsPraisesDegradesSkipsAndShowsInfo()
        {
            var s = Start();
            Near(s);
            Assert.Contains("(A)Talk (B)Follow me", Hud);
            // The HUD labels character 3 as "#4" followed by its name.
            Assert.Contains("#4 " + main.getName(3), Hud);
            Talk(s);
            Assert.Equal(3, P.talkingNo); Assert.Equal(2, s.talkingNo);
            Assert.Contains("TALKING (X)Skip", Hud);
            Assert.Contains("Eval for you:0.0", Hud);

            Frames(30);
            // After 30 frames the student faces the player: a dot product below -0.9 means nearly
            // opposite directions.
            Assert.True(Vector3.Dot(s.transform.forward, P.transform.forward) < -0.9f);
            // Y praises: the student's reputation of the player lands between 15 and 34, mission 2
            // moves to state 1 and the talk ends.
            Scene.Frame("Y");
            float rep = s.reputation[2];
            Assert.InRange(rep, 15, 34);
            Assert.Equal(1, main.mis1.state[2]);
            Assert.False(P.isCommunicate);

            Talk(s);
            // B lowers that reputation by between 5 and 14.
            Scene.Frame("B");
            Assert.InRange(rep - s.reputation[2], 5, 14);

            Talk(s);
            // L shows the info text, and X skips, which ends the talk for both sides.
            Scene.Frame("L"); Scene.Frame("");
            Assert.StartsWith("#4 " + main.getName(3), P.Text.text);
            Scene.Frame("X");
            Assert.False(P.isCommunicate || s.isCommunicate);
        }

        [Fact]
        public void FollowMeNeedsAGoodName()
        {
            var s = Start();
            // A reputation of -1 gets "No!" and no follow state. At 0 the student follows (state
            // 20) with goalNo 2, the player.
            s.reputation[2] = -1;
            Near(s);
            Scene.Frame("B");
            Assert.Equal("No!", s.fukidasi.text);
            Assert.NotEqual(20, s.state);
            s.reputation[2] = 0;
            Scene.Frame("B");
            Assert.Equal(20, s.state);
            Assert.Equal(2, s.goalNo);
            // the follower stops short of the player, where it can be talked to and, as the
            // lover, holds hands
            s.agent.isStopped = false;
            P.lover = s.characterNo;
            P.transform.position = new Vector3(0, 0, -5);
            // Ninety frames after the player moves to (0, 0, -5), the lover stands 0.4 to 0.6 away
            // and holds hands.
            Frames(90);
            Assert.InRange(Vector3.Distance(s.transform.position, P.transform.position), 0.4f, 0.6f);
            Assert.True(P.isHandShake);
            Assert.Contains("(A)Talk", Hud);
        }

        [Fact]
        public void ReputationOpensSnsAskOutAndKiss()
        {
            var s = Start();
            s.reputation[2] = P.reputation[3] = 20;
            Talk(s);
            Assert.Contains("(A)GetSNS", Hud);
            // GetSNS stores the address: email[3] is 1 forty frames later.
            Scene.Frame("A");
            Frames(40);
            Assert.Equal(1, main.environment.email[3]);

            // asked out while not liked enough: refused, the player's reputation of them drops
            P.reputation[3] = 60;
            Talk(s);
            Assert.Contains("(A)AskOut", Hud);
            Scene.Frame("A");
            Frames(60);
            Assert.Equal(-1, P.lover);
            // The refusal lowers the player's reputation of character 3 from 60 to 50, and lover
            // stays -1.
            Assert.Equal(50, P.reputation[3]);

            // At reputation 50, with the kiss timer cleared, the student accepts: each side's
            // lover points to the other and the student follows.
            s.reputation[2] = 50; s.kissTimer = 0;
            Talk(s);
            Scene.Frame("A");
            Frames(60);
            Assert.Equal(3, P.lover); Assert.Equal(2, s.lover);
            Assert.Equal(20, s.state);
            Assert.Contains("have become lovers", Hud);

            // Kisses, up to 20 times with the timer cleared each round, until emotion reaches 60.
            // The check expects exactly 60.
            for (int i = 0; i < 20 && P.emotion < 60; i++)
            {
                s.kissTimer = 0;
                Talk(s);
                Assert.Contains("(A)Kiss", Hud);
                Scene.Frame("A");
                Frames(70);
            }
            Assert.Equal(60, P.emotion);
        }

        [Fact]
        public void GiveSellAndDeliverHeldItems()
        {
            var s = Start();
            var cake = Hold("Cake");
            Talk(s);
            Assert.Contains("(A)Give Cake", Hud);
            Scene.Frame("A");
            // A gift hands the item over, sets the student's reputation between 20 and 49 and
            // moves mission 4 to state 1.
            Assert.Equal(cake, s.holdItem);
            Assert.Null(P.holdItem);
            Assert.InRange(s.reputation[2], 20, 49);
            Assert.Equal(1, main.mis1.state[4]);

            // a student asks for something; handing it over later pleases much more
            s.holdItem = null; s.isWantAny = true; s.wantAny = 3;
            Talk(s);
            Assert.Contains("deliver?", Hud);
            // Y accepts the request; the bubble names Donuts, which is item 3 here.
            Scene.Frame("Y");
            Assert.Contains("Donuts", s.fukidasi.text);
            float rep = s.reputation[2];
            Hold("Donuts");
            Talk(s);
            Scene.Frame("A");
            // Delivering the requested item adds between 40 and 98 reputation and clears wantAny
            // to -1.
            Assert.InRange(s.reputation[2] - rep, 40, 98);
            Assert.Equal(-1, s.wantAny);

            // the buyer (type 2) pays 50 for food, if it has the money
            s.holdItem = null; s.type = 2;
            var fish = Hold("fish");
            Talk(s);
            Assert.Contains("(A)Sell fish", Hud);
            Scene.Frame("A");
            // With no money the buyer refuses and the player keeps the fish.
            Assert.Contains("short on money", s.fukidasi.text);
            Assert.Equal(fish, P.holdItem);
            s.money = 80;
            Talk(s);
            Scene.Frame("A");
            // With 80 money the buyer pays 50, leaving 30.
            Assert.Equal(50, P.money); Assert.Equal(30, s.money);
            Assert.Null(P.holdItem);

            // a cafe guest's order
            s.type = 0; s.holdItem = null; s.state = 34; s.cafeOrder = "Cake";
            Hold("Cake");
            Near(s);
            Assert.Contains("(A)Give (B)Recheck order", Hud);
            Scene.Frame("A");
            // Serving the order raises the player's money from 50 to 200, so it is worth 150.
            Assert.Equal(200, P.money);
        }

        [Fact]
        public void GiftIsRefusedByWhoDislikesThePlayer()
        {
            var s = Start();
            s.reputation[2] = -5;
            var cake = Hold("Cake");
            Talk(s);
            Scene.Frame("A");
            // Below zero reputation the gift is refused and the item stays with the player.
            Assert.Equal("Not for me", s.fukidasi.text);
            Assert.Equal(cake, P.holdItem);
            Assert.Null(s.holdItem);
        }

        [Fact]
        public void PhoneCallsStudentsWithTheAddressAndTakesPictures()
        {
            var s = Start(2);
            var other = Main.Characters[4];
            // With the address known, the phone, opened with Y, offers Follow me and Call for this
            // student.
            main.environment.email[3] = 1;
            Scene.Frame("Y"); Scene.Frame("");
            Assert.Contains("(X)Follow me (A)Call", Hud);
            // X makes only the student with the address follow. Y and then B stops the follow
            // (state 0). Y and then A calls it to the player's position (state 21).
            Scene.Frame("X");
            Assert.Equal(20, s.state); Assert.Equal(2, s.goalNo);
            Assert.NotEqual(20, other.state);
            Scene.Frame("Y"); Scene.Frame("B");
            Assert.Equal(0, s.state);
            Scene.Frame("Y"); Scene.Frame("A");
            Assert.Equal(21, s.state);
            Assert.Equal(P.transform.position, s.goalPos);

            // Y and then R open the camera, enabling the phone frame.
            Scene.Frame("Y"); Scene.Frame("R");
            Assert.True(main.SmartPhoneFrame.enabled);
            // a shot is saved as a picture; a shared one is handed to the share sheet
            ShareSheet.Shared.Clear();
            Directory.CreateDirectory(Application.persistentDataPath);
            string[] before = Directory.GetFiles(Application.persistentDataPath, "capture*.png");
            // L takes a shot, which adds one capture file and shares nothing.
            Scene.Frame("L"); Frames(5);
            Assert.Equal(before.Length + 1, Directory.GetFiles(Application.persistentDataPath, "capture*.png").Length);
            before = Directory.GetFiles(Application.persistentDataPath, "capture*.png");
            Assert.Empty(ShareSheet.Shared);
            // a second shot during the shared one's flash is not what is shared
            Thread.Sleep(2);
            // R takes the shot that is shared. The sleeps separate these shots in wall-clock time,
            // and the L shot during the flash must not replace the shared one.
            Scene.Frame("R");
            string shared = Directory.GetFiles(Application.persistentDataPath, "capture*.png").Except(before).Single();
            Thread.Sleep(2);
            Scene.Frame("L"); Frames(5);
            Assert.Equal(shared, Assert.Single(ShareSheet.Shared));
            // Y closes the camera frame again.
            Scene.Frame("Y");
            Assert.False(main.SmartPhoneFrame.enabled);
        }

        [Fact]
        public void FoodGoesToANetworkGhostWithinReach()
        {
            Start(0);
            // another player's client has sent the server its position, in front of the player
            GameServer.SendPosition("Rin", new Vector3(0, 0, 0.5f));
            var cake = Hold("Cake");
            Assert.DoesNotContain("Give", Hud); // the Ghost window shut: nobody met
            main.ghostWindow(true);
            Scene.Frame("");
            Assert.Contains("(A)Give Cake", Hud);
            // Giving to the ghost destroys the cake and sends one command: sender, ghost name,
            // "give" and item.
            Scene.Frame("A");
            Assert.Null(P.holdItem);
            Assert.False(cake);
            Assert.Equal("Me,Rin,give,Cake", Assert.Single(GameServer.Commands));
            // the next answer shows Rin holding it; the player's own name is no ghost
            for (int i = 0; i < 35; i++) Scene.Frame("");
            // After 35 frames, ghost slot 0 shows Rin holding the cake's index in buy.foods.
            Assert.Equal(("Rin", System.Array.IndexOf(buy.foods, "Cake")), (main.netGhostName[0].text, main.netGhostIsItemHave[0]));
            Assert.False(main.netGhost[1].activeSelf);
            // Closing the window hides the ghosts and clears their names.
            main.ghostWindow(false);
            Assert.False(main.netGhost[0].activeSelf || main.netGhostName[0].text != "");
        }

        [Fact]
        public void RumorsAtThePostersCost1000()
        {
            foreach (var bad in new[] { true, false })
            {
                Start(3);
                // With 1500 money, a post costs 1000 and leaves 500. The prompt's "$10" stands for
                // those 1000, as the balance shows.
                P.money = 1500;
                // Chair way15 posts bad rumours and way16 posts good ones. The seat trigger
                // followed by A sits the player down.
                var seat = GameObject.Find("/WayPoint/way" + (bad ? 15 : 16) + "/Chair");
                P.transform.position = seat.transform.position + Vector3.back * 0.3f;
                P.SendMessage("OnTriggerEnter", seat.GetComponent<Collider>());
                Scene.Frame("A"); Scene.Frame("");
                Assert.True(P.isSitdown);
                Assert.Contains("(A)post " + (bad ? "Bad" : "Good") + " Rumor($10)", Hud);
                Scene.Frame("A");
                Assert.Equal(500, P.money);
                // Finds the character now carrying the rumour. It must be a student other than the
                // player, its target a different student, and the rumour's power between 30 and
                // 69.
                var from = Main.Characters.Find(c => c != null && (bad ? c.badRumorNo : c.goodRumorNo) >= 0);
                int target = bad ? from.badRumorNo : from.goodRumorNo;
                Assert.True(from.characterNo != 2 && from.type == 0);
                Assert.Equal(0, Main.Characters[target].type); // a student; the player can be the one talked about
                Assert.NotEqual(from.characterNo, target);
                Assert.InRange(bad ? from.badRumorPower : from.goodRumorPower, 30, 69);
                Assert.Contains((bad ? "bad" : "good") + " rumor", Hud);
                // too little money left: no prompt, nothing spent
                Scene.Frame("A");
                Assert.DoesNotContain("Rumor", Hud);
                Assert.Equal(500, P.money);
            }
        }

        [Fact]
        public void MissionRewardAtThePrincipalsPhone()
        {
            var s = Start();
            Talk(s);
            // The praise sets mission 2 to state 1, which makes the reward available.
            Scene.Frame("Y");
            // The principal sits at index TeacherStartNo + classMax + 1. The prompt shows only
            // while the principal is near the desk.
            var principal = Main.Characters[Main.TeacherStartNo + Main.classMax + 1];
            P.transform.position = P.principalDesk.transform.position + Vector3.forward * 0.5f;
            principal.transform.position += Vector3.forward * 5;
            Scene.Frame("");
            Assert.DoesNotContain("reward", Hud);
            principal.transform.position -= Vector3.forward * 5;
            Scene.Frame("");
            Assert.Contains("(A)Get the mission reward", Hud);
            // The reward pays 1000 (shown as $10) and moves mission 2 to state 2. A second A pays
            // nothing more.
            Scene.Frame("A");
            Assert.Equal(1000, P.money);
            Assert.Equal(2, main.mis1.state[2]);
            Assert.Contains("Mission reward $10", Hud);
            Scene.Frame("A");
            Assert.Equal(1000, P.money);
        }

        [Fact]
        public void MeasuresWeightAndHeightAtTheNurse()
        {
            Start(0);
            P.height = 1.1f;
            P.transform.position = P.nurse3.transform.position + Vector3.right * 0.3f;
            Scene.Frame("");
            Assert.Contains("(A)Mesure Weight", Hud);
            // The weight prompt comes up near nurse3, and A moves the player onto that spot. With
            // height 1.1 the bubble reads 58.3 kg.
            Scene.Frame("A");
            Assert.Equal("My weight is\n58.3kg", P.fukidasi.text);
            Assert.Equal(P.nurse3.transform.position, P.transform.position);
            P.transform.position = P.nurse2.transform.position;
            // At nurse2 the same height gives 173.8 cm.
            Scene.Frame("A");
            Assert.Equal("My height is\n173.8cm", P.fukidasi.text);
        }
    }
}
