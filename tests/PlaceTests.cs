/*
 * Tests the rides, seats, toilets, bed, bath and home trips by building a scene and stepping it
 * one frame at a time with pad keys, then checking the player's flags, parent transform, position
 * and HUD prompt. Every test first calls Begin, which rebuilds the scene and puts character 2 in
 * the shared field p. The helpers move the player next to a named object, send it a trigger
 * message directly, step several frames, count spawned objects by name, or pair character 3 with
 * the player as lover.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Yandere;
using static Example.Scene;

namespace Tests
{
    /// <summary>Vehicles, sitting and toilets, home; the player through the pads.</summary>
    public class PlaceTests
    {
        /// <summary>
        /// Static and shared by all tests, so each test must call Begin before touching it.
        /// </summary>
        static Character p;

        /// <summary>
        /// The student count goes to Build; the tests that use Main.Characters[3] pass 1, the rest
        /// use the default 0.
        /// </summary>
        static void Begin(int students = 0)
        {
            // Both language flags are static and PlayerTests can set Spanish, so both are set here
            // so the HUD shows the English strings these tests expect.
            Main.English = true; Main.Spanish = false;
            Build(students);
            p = Main.Characters[2];
        }

        /// <summary>
        /// dx shifts the player along x so it stands beside the object rather than on its origin,
        /// for example 1.5 for the yacht and the helicopter; GameObject.Find returns null for an
        /// unknown path, and this line then throws.
        /// </summary>
        static void At(string path, float dx = 0) => p.transform.position = GameObject.Find(path).transform.position + new Vector3(dx, 0, 0);
        /// <summary>
        /// Calls the player's trigger handler directly with the object's collider, so the test does
        /// not wait for physics to detect the overlap.
        /// </summary>
        static void Touch(string path) => p.SendMessage("OnTriggerEnter", GameObject.Find(path).GetComponent<Collider>());
        static void Frames(int n, string keys = "") { for (int i = 0; i < n; i++) Frame(keys); }
        /// <summary>
        /// Counts the active scene objects with exactly this name, such as spawned "Bullet" or
        /// "Urine(Clone)" objects.
        /// </summary>
        static int Count(string name) => Object.FindObjectsOfType<Transform>().Count(t => t.name == name);
        /// <summary>
        /// Links characters 2 and 3 as each other's lover and warps character 3's agent to pos.
        /// </summary>
        static Character Lover(Vector3 pos)
        {
            Character c = Main.Characters[3];
            p.lover = 3; c.lover = 2;
            c.agent.Warp(pos);
            return c;
        }

        [Fact]
        public void RidesAVehicleAndGetsOffBesideItReleasingThePassenger()
        {
            Begin(1);
            // 1.5 units to the side is close enough for the ride prompt to appear.
            At("/Mobiles/yacht", 1.5f);
            Character c = Lover(p.transform.position + Vector3.right);
            Frame("");
            Assert.Contains("(A)Ride yacht", Hud());
            Frame("A");
            var yacht = GameObject.Find("/Mobiles/yacht").transform;
            // Riding sets mobileNo to 2 for the yacht and parents the player to it.
            Assert.True(p.isMobile); Assert.Equal(2, p.mobileNo); Assert.Same(yacht, p.transform.parent);
            // The lover nearby boards as a waiting passenger parented to the yacht.
            Assert.True(c.wait); Assert.Same(yacht, c.transform.parent);
            Vector3 before = yacht.position;
            // Twenty frames of forward input move the yacht more than 1 unit along +z.
            Frames(20, "w");
            Assert.True(yacht.position.z > before.z + 1);
            Assert.Equal(Vector3.back * 0.5f, c.transform.localPosition); // the passenger stays in its seat
            Assert.Contains("(A)Get Off", Hud());
            Frame("A");
            Assert.False(p.isMobile); Assert.Null(p.transform.parent);
            // Getting off puts the player 1.5 units above the yacht's position.
            Assert.Equal(yacht.position + Vector3.up * 1.5f, p.transform.position);
            Assert.False(c.wait); Assert.Null(c.transform.parent);
            // set down 1 up and 1 behind (its agent has taken one step since)
            Assert.InRange(Vector3.Distance(yacht.position - yacht.forward * 1.0f + Vector3.up, c.transform.position), 0, 0.2f);
            // Getting off also sets the released lover's speech bubble to this text.
            Assert.Equal("I really feel joy", c.fukidasi.text);
        }

        [Fact]
        public void HeliCyclesItsThreeWeaponsWithBAndFiresWithX()
        {
            Begin();
            At("/Mobiles/Heli", 1.5f);
            Frame("A");
            var gun = new GameObject("Pistol").AddComponent<weapon>();
            p.holdItem = gun.gameObject; p.reload = 5; p.magazine = 2; // the held gun's rounds and magazines
            Frame("");
            Assert.Contains("(B)Gun", Hud());
            Frame("x");
            // Firing the gun uses one round (5 to 4) and spawns one Bullet.
            Assert.Equal(4, p.reload); Assert.Equal(1, Count("Bullet"));
            Frame("B"); Frames(50);
            Assert.Contains("(B)Rocket", Hud());
            Frame("X");
            // The rocket uses a magazine (2 to 1) and adds a second Bullet.
            Assert.Equal(1, p.magazine); Assert.Equal(2, Count("Bullet"));
            Frame("B"); Frames(50);
            Assert.Contains("(B)Bomb", Hud());
            Frame("X");
            // The bomb uses the last magazine (1 to 0).
            Assert.Equal(0, p.magazine);
            // The held weapon now shows the player's counts: 4 rounds and 0 magazines.
            Assert.Equal((4, 0), (gun.bullets, gun.magazine)); // the gun keeps its counts
            Frames(50); Frame("X");
            // Fifty frames later another X brings the Bullet count to 3.
            Assert.Equal(3, Count("Bullet"));
            // A fourth B wraps from Bomb back to Gun, so the cycle has three weapons.
            Frame("B"); Frame("");
            Assert.Contains("(B)Gun", Hud());
        }

        [Fact]
        public void RidesTheSkiBoardAndGetsOff()
        {
            Begin();
            At("/Ski");
            // The board's prompt needs the trigger entry, not only the position.
            Touch("/Ski");
            Frame("");
            Assert.Contains("Board\n(A)Ride (B)Pickup", Hud());
            Frame("A");
            var board = GameObject.Find("/Ski");
            Assert.True(p.isSki); Assert.Same(board.transform, p.transform.parent);
            // Riding switches on the board's trail renderer.
            Assert.True(board.transform.Find("SkiTrail").GetComponent<TrailRenderer>().enabled);
            Frame("w");
            // Forward input drives the board's rigidbody, not the player's transform.
            Assert.True(board.GetComponent<Rigidbody>().velocity.z > 0);
            Assert.Contains("(A)Get off Board", Hud());
            Frame("A");
            Assert.False(p.isSki); Assert.Null(p.transform.parent);
        }

        [Fact]
        public void TakesTheBusAndGetsOffBesideIt()
        {
            Begin();
            At("/WayPoint/busStop");
            Frame("");
            Assert.Contains("(A)Take the Bus", Hud());
            Frame("A");
            var bus = GameObject.Find("/bus").transform;
            // The player is parented to the bus's "seat" child, not to the bus itself.
            Assert.True(p.isBus); Assert.Same(bus.Find("seat"), p.transform.parent);
            Frames(3, "w");
            // After three frames the player's position equals the bus's position.
            Assert.Equal(bus.position, p.transform.position);
            p.SendMessage("OnTriggerEnter", p.controller); // the player never picks up itself
            Assert.Null(p.pickupItemObj);
            Assert.Contains("(A)Get off bus", Hud());
            Frame("A");
            Assert.False(p.isBus); Assert.Null(p.transform.parent);
            // Getting off puts the player 2 units along the bus's right axis.
            Assert.Equal(bus.position + bus.right * 2, p.transform.position);
        }

        [Fact]
        public void LiftCarriesThePlayerUp()
        {
            Begin();
            At("/Points/liftStart", 1);
            Frame("");
            Assert.Contains("(A)ride lift", Hud());
            Frame("A");
            Frames(30, "w");
            // While the lift runs the player is frozen; after 30 frames it is between y 1 and 20
            // at x -100.
            Assert.True(p.freeze);
            Assert.InRange(p.transform.position.y, 1, 20);
            Assert.Equal(-100, p.transform.position.x, 3);
            // The cap of 400 frames keeps the test finite if the ride never ends.
            for (int i = 0; i < 400 && p.freeze; i++) Frame("");
            Assert.Equal(main.liftGoal.transform.position, p.transform.position);
            // At the goal the freeze ends and the character controller is enabled again.
            Assert.False(p.freeze); Assert.True(p.controller.enabled);
        }

        [Fact]
        public void SitsOnTheOwnClassroomChairAndGetsUp()
        {
            Begin();
            // With the mission state reset to 0, sitting on this chair advances it to 1 and shows
            // the completion message.
            main.mis1.state[0] = 0;
            At("/School/Desk/Chair");
            Touch("/School/Desk/Chair");
            Frame("");
            Assert.Contains("(A)Sitdown", Hud());
            Frame("A");
            var seat = GameObject.Find("/School/Desk/Chair").GetComponent<chair>();
            // The chair's reserveNo holds the seated character's number, 2 here, and -1 when free.
            Assert.True(p.isSitdown); Assert.Equal(2, seat.reserveNo);
            Assert.Equal(1, main.mis1.state[0]);
            Assert.Contains("Mission complete!", Hud());
            Frame("w");
            Assert.False(p.isSitdown); Assert.Equal(-1, seat.reserveNo);
        }

        [Fact]
        public void LibraryCouncilAndSeaChairsAreMarkedTakenWhileSatOn()
        {
            Begin(1);
            Main2 m2 = p.main2;
            // Each chair kind has its own ownership array; index 0 holds 2 while the player sits
            // and -1 after standing.
            foreach (var (path, own) in new[] { ("/School/Library/chair01", m2.libChairsOwn), ("/School/Council/chair01", m2.CouncilChairsOwn), ("/Beach/Bench", m2.SeaChairsOwn) })
            {
                At(path, 0.5f);
                Touch(path);
                Frame("");
                Assert.Contains("(A)SitDown", Hud());
                Frame("A");
                Assert.True(p.isSitdown); Assert.Equal(2, own[0]);
                // Stepping back with s and then an empty frame stands the player up.
                Frame("s"); Frame("");
                Assert.False(p.isSitdown); Assert.Equal(-1, own[0]);
            }
            var bench = GameObject.Find("/Beach/Bench").transform;
            Character c = Lover(bench.position + Vector3.right * 2.5f);
            At("/Beach/Bench", 0.5f);
            // Sitting on the bench with the lover 2.5 units away seats her too and makes her wait.
            Frame("A");
            Assert.True(c.isSitdown); Assert.True(c.wait);
            // She sits 0.4 units to the player's right and 0.46 units lower.
            Assert.Equal(p.transform.position + p.transform.right * 0.4f + Vector3.down * 0.46f, c.transform.position);
        }

        [Fact]
        public void DrinkMachineSellsTheToiletsEmptyTheBladderAndPeeingIsSeen()
        {
            Begin(1);
            // 120 exactly covers the $1.2 shown in the prompt, so the balance drops to 0.
            p.money = 120;
            At("/SCHOOL_ALL/RESTAURANT/cold", 0.3f);
            Frame("");
            Assert.Contains("(A)Buy Cola($1.2)", Hud());
            Frame("A");
            Assert.Equal(0, p.money); Assert.Equal("Cola", p.holdItem.name);
            p.urine = 30;
            At("/School/Toilet/wct", 0.5f);
            Touch("/School/Toilet/wct");
            Frame("A");
            // Sitting on the western toilet empties the bladder, from 30 to 0.
            Assert.True(p.isSitdown); Assert.Equal(0, p.urine);
            Assert.Equal("good", p.fukidasi.text);
            Frame("w");
            p.urine = 30;
            // Character 3 is frozen 3 units behind the urinal along -z, facing +z toward it, as a
            // witness.
            var wc = GameObject.Find("/School/Toilet/toilet02").transform;
            Character c = Main.Characters[3];
            c.agent.enabled = false;
            c.transform.position = wc.position + new Vector3(0, 0, -3);
            c.transform.rotation = Quaternion.identity;
            At("/School/Toilet/toilet02", 0.5f);
            Touch("/School/Toilet/toilet02");
            Frame("");
            Assert.Contains("(A)Pee", Hud());
            Frame("A");
            Assert.Equal(0, p.urine); Assert.True(p.isSitdown);
            // Peeing in view of the witness sets APPREHENDED and spawns one urine object.
            Assert.True(p.anim.GetBool("APPREHENDED"));
            Assert.Equal(1, Count("Urine(Clone)"));
            // The witness switches to state 21, records the player (2) in reportNo and says "wow".
            Assert.Equal(21, c.state); Assert.Equal(2, c.reportNo); Assert.Equal("wow", c.fukidasi.text);
        }

        [Fact]
        public void BenchSeatTurnsAwayItsWalkersAndIsReclaimedFromAFarOwner()
        {
            Begin(1);
            Character c = Main.Characters[3];
            // Character 3 is heading for free seat 0 and holds its sittingSeat entry.
            c.goal = Main.freeSeat[0]; Main.sittingSeat[0] = 3;
            p.transform.position = Main.freeSeat[0].transform.position + Vector3.right * 0.5f;
            Frame("");
            Frame("A");
            // The player takes the seat: FreeSeats[0] becomes 2, character 3's claim is cleared
            // and its goal moves elsewhere.
            Assert.True(p.isSitdown); Assert.Equal(2, Main.FreeSeats[0]); Assert.Equal(-1, Main.sittingSeat[0]);
            Assert.NotSame(Main.freeSeat[0], c.goal);
            Frame("w");
            Assert.Equal(-1, Main.FreeSeats[0]);
            // Character 3 is seated on seat 1 (state 37) but placed 4 units away from it.
            Main.FreeSeats[1] = 3; c.isSitdown = true; c.state = 37;
            c.transform.position = Main.freeSeat[1].transform.position + Vector3.back * 4;
            p.transform.position = Main.freeSeat[1].transform.position;
            Frame("");
            // With the owner that far off, one frame with the player at the seat frees it and
            // resets the owner's state to 0.
            Assert.Equal(-1, Main.FreeSeats[1]); Assert.Equal(0, c.state);
            Assert.Contains("(A)Sitdown", Hud());
        }

        [Fact]
        public void KneelingCallsTheLoverOver()
        {
            Begin(1);
            Character c = Lover(new Vector3(0, 0, 5));
            Frame("B"); Frame("B");
            Assert.NotEqual(21, c.state);
            // The first two B presses do not call the lover; the third sets her state to 21.
            Frame("B");
            Assert.Equal(21, c.state);
            Assert.Equal("Coming!", c.fukidasi.text);
        }

        [Fact]
        public void GoesHomeAndBackToSchool()
        {
            Begin();
            At("/WayPoint/SpawnP");
            Frame("");
            Assert.Contains("(A)Go to my home", Hud());
            // A at the spawn point teleports the player to the home waypoint, and A there returns
            // it.
            Frame("A");
            Assert.Equal(GameObject.Find("/WayPoint/home").transform.position, p.transform.position);
            Frame("");
            Assert.Contains("(A)Go to school", Hud());
            Frame("A");
            Assert.Equal(GameObject.Find("/WayPoint/SpawnP").transform.position, p.transform.position);
        }

        [Fact]
        public void SleepsInBedWithTheLover()
        {
            Begin(1);
            var bed = main.points[3].transform;
            p.transform.position = bed.position + Vector3.right;
            Character c = Lover(bed.position + Vector3.left);
            c.state = 20; c.goalNo = 2; // following
            Frame("");
            Assert.Contains("(A)Sleep", Hud());
            Frame("A");
            Assert.True(p.isSleep); Assert.Equal(bed.position, p.transform.position);
            Assert.True(c.isSleep); Assert.True(c.anim.GetBool("Sleep"));
            Frame("w");
            Assert.False(p.isSleep);
            Assert.False(c.isSleep); Assert.False(c.anim.GetBool("Sleep"));
            Vector3 inBed = c.transform.position;
            Frames(20, "w"); Frames(60);
            // After 20 frames of walking and 60 idle frames she is within 0.6 of the player and
            // more than 1 unit from the bed.
            Assert.True(Vector3.Distance(c.transform.position, p.transform.position) < 0.6f); // she follows
            Assert.True(Vector3.Distance(c.transform.position, inBed) > 1);
        }

        [Fact]
        public void BathRestoresThePlayerAndTheLoverWhoFollowsAfterwards()
        {
            Begin(1);
            var bath = main.points[5].transform;
            p.transform.position = bath.position + Vector3.right;
            p.hp = 10; p.urine = 50;
            Character c = Lover(bath.position + Vector3.left * 2);
            c.hp = 5;
            Frame("");
            Assert.Contains("(A)Take a bath", Hud());
            Frame("A");
            // The bath fills hp to hpMax and empties the bladder for the player; the lover is
            // healed too and frozen.
            Assert.True(p.isBath); Assert.Equal(p.hpMax, p.hp); Assert.Equal(0, p.urine);
            Assert.True(c.anim.GetBool("Bath")); Assert.Equal(c.hpMax, c.hp); Assert.True(c.freeze);
            Frames(3);
            // The lover stays frozen while the player remains in the bath.
            Assert.True(c.freeze);
            Frame("w"); Frame("");
            Assert.False(p.isBath);
            // Leaving the bath unfreezes her and sets her to state 20.
            Assert.False(c.freeze); Assert.False(c.anim.GetBool("Bath"));
            Assert.Equal(20, c.state); // FollowMe
        }

        [Fact]
        public void TakenSeatsLowBladderAndNothingNearChangeNothing()
        {
            Begin(1);
            var seat = GameObject.Find("/School/Desk/Chair").GetComponent<chair>();
            // A chair reserved by character 5 is neither taken nor released by A.
            seat.reserveNo = 5;
            At("/School/Desk/Chair");
            Touch("/School/Desk/Chair");
            Frame("A");
            Assert.False(p.isSitdown); Assert.Equal(5, seat.reserveNo);
            // A library chair owned by a seated character 3 offers no SitDown prompt.
            p.main2.libChairsOwn[0] = 3;
            Main.Characters[3].isSitdown = true;
            At("/School/Library/chair01", 0.5f);
            Touch("/School/Library/chair01");
            Frame("A");
            Assert.DoesNotContain("SitDown", Hud());
            Assert.False(p.isSitdown);
            // A bladder of 20 does not offer Pee, while 30 did in the toilet test.
            p.urine = 20;
            At("/School/Toilet/toilet02", 0.5f);
            Touch("/School/Toilet/toilet02");
            Frame("A");
            Assert.DoesNotContain("Pee", Hud());
            Assert.Equal(20, p.urine); Assert.False(p.isSitdown);
            Vector3 pos = p.transform.position = new Vector3(-8, 0, -4);
            // After leaving the urinal's trigger from a spot far away, A changes neither the
            // position nor any ride or seat flag.
            p.SendMessage("OnTriggerExit", GameObject.Find("/School/Toilet/toilet02").GetComponent<Collider>());
            Frame("A");
            Assert.Equal(pos, p.transform.position);
            Assert.False(p.isSitdown || p.isMobile || p.isBus || p.isSleep);
        }
    }
}
