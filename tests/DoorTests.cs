/*
 * Drives the door and bike scripts with hand-sent trigger messages and fixed-step frames, then
 * checks the transforms after a set number of frames. Each test calls Host.Reset first, so objects
 * from an earlier test do not stay in the scene. Frames advances Host.Step with a default step of
 * 0.1 s. The door tests send OnTriggerStay and OnTriggerExit with SendMessage instead of relying
 * on physics overlap, so opening and closing follow only from those messages and the frames that
 * pass.
 */
using UnityEngine;
using Xunit;

// The stand-in's scene is static: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>The engine-only scripts (doors and the bike), driven by trigger messages and frames.</summary>
    public class DoorTests
    {
        /// <summary>
        /// Advances the host n times by dt, so with the default step Frames(20) covers two seconds.
        /// </summary>
        static void Frames(int n, float dt = 0.1f) { for (int i = 0; i < n; i++) Host.Step(dt); }

        [Fact]
        public void SlidingDoorOpensWhileStayedInAndClosesAfterExit()
        {
            Host.Reset();
            var door = new GameObject("door").AddComponent<Yandere.DoorOpen>();
            door.doorL = new GameObject("L"); door.doorR = new GameObject("R");
            door.doorL.transform.SetParent(door.transform); door.doorR.transform.SetParent(door.transform);
            var other = new GameObject("p_Sakura").AddComponent<CapsuleCollider>();
            // One empty frame runs before the first trigger message, so the door has been stepped
            // once before anyone enters it.
            Frames(1);
            // The stay message is sent again every frame, as physics would send it while a
            // collider remains inside. Twelve 0.1 s frames give the leaves time to reach their
            // open offsets on opposite sides.
            for (int i = 0; i < 12; i++) { door.SendMessage("OnTriggerStay", other); Frames(1); }
            Assert.InRange(door.doorL.transform.localPosition.x, 0.8f, 0.9f);
            Assert.InRange(door.doorR.transform.localPosition.x, -0.9f, -0.8f);
            // Two frames after the exit, the left leaf has only moved part of the way back (0.65
            // to 0.75), so closing is gradual. Twenty more frames bring both leaves exactly to
            // zero.
            door.SendMessage("OnTriggerExit", other);
            Frames(2);
            Assert.InRange(door.doorL.transform.localPosition.x, 0.65f, 0.75f);
            Frames(20);
            Assert.Equal(Vector3.zero, door.doorL.transform.localPosition);
            Assert.Equal(Vector3.zero, door.doorR.transform.localPosition);
        }

        [Fact]
        public void SwingDoorOpensForAnythingButTheCatAndShutsThreeSecondsLater()
        {
            Host.Reset();
            var door = new GameObject("gate").AddComponent<DoorOpen2>();
            door.door = new GameObject("leaf");
            door.openAngle = 90; door.closeAngle = 0;
            var cat = new GameObject("cat").AddComponent<SphereCollider>();
            // A stay message from the object named cat leaves the leaf shut through ten frames.
            door.SendMessage("OnTriggerStay", cat);
            Frames(10);
            Assert.Equal(Quaternion.identity, door.door.transform.localRotation);
            var student = new GameObject("npc").AddComponent<CapsuleCollider>();
            door.SendMessage("OnTriggerStay", student);
            // Twenty 0.1 s frames after the stay message bring the leaf to its 90 degree open
            // angle. The upper bound of 90.01 allows for float error.
            Frames(20);
            Assert.InRange(door.door.transform.localEulerAngles.y, 89f, 90.01f);
            // Twelve more frames make 3.2 s since the stay message, which is past the three
            // seconds in the test name, and the leaf is back at identity.
            Frames(12);
            Assert.Equal(Quaternion.identity, door.door.transform.localRotation);
        }

        [Fact]
        public void DoubleSwingDoorOpensBothLeaves()
        {
            Host.Reset();
            var door = new GameObject("gate2").AddComponent<DoorOpen3>();
            door.doorL = new GameObject("L"); door.doorR = new GameObject("R");
            door.openAngle = -80; door.closeAngle = 0;
            door.SendMessage("OnTriggerStay", new GameObject("cat").AddComponent<SphereCollider>());
            Frames(5);
            Assert.Equal(Quaternion.identity, door.doorL.transform.localRotation);
            door.SendMessage("OnTriggerStay", new GameObject("npc").AddComponent<CapsuleCollider>());
            Frames(20);
            // An openAngle of -80 reads back as 280 because localEulerAngles reports angles in 0
            // to 360. That is why both leaves are checked against 279 to 281.
            Assert.InRange(door.doorL.transform.localEulerAngles.y, 279f, 281f);
            Assert.InRange(door.doorR.transform.localEulerAngles.y, 279f, 281f);
            Frames(12);
            Assert.Equal(Quaternion.identity, door.doorR.transform.localRotation);
        }

        [Fact]
        public void BikeTurnsWheelAndPedalEachFrame()
        {
            Host.Reset();
            var bike = new GameObject("mountine_bike2");
            var wheel = new GameObject("Cylinder098"); wheel.transform.SetParent(bike.transform);
            var pedal = new GameObject("PedalPivot"); pedal.transform.SetParent(bike.transform);
            new GameObject("HandleSet").transform.SetParent(bike.transform);
            // The named children are parented before bikeTear is added, so they already exist on
            // its first frame.
            bike.AddComponent<bikeTear>();
            Frames(3, 1f);
            // angle grows 0.3 per second: 0 + 0.3 + 0.6 degrees after three one-second frames
            Assert.InRange(wheel.transform.localEulerAngles.z, 0.89f, 0.91f);
            // The pedal turns by the same accumulated angle as the wheel.
            Assert.InRange(pedal.transform.localEulerAngles.z, 0.89f, 0.91f);
        }
    }
}
