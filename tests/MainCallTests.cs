/*
 * Tests that build the example scene, call Main directly or through SendMessage, and then check
 * the objects, materials and fields that Main leaves behind. Each test starts from Build. Build
 * clears the static language and auto flags, builds the scene and points YANDERE_DATA at a new
 * temporary folder. P is character 2, the player. Frames steps the scene with a fixed time step,
 * and Under and Count search a hierarchy by object name. Many checks come only after a Frames
 * call, so that changes which show up a frame later are visible.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Example;
using UnityEngine;
using Xunit;
using Yandere;

namespace Tests
{
    /// <summary>Main's calls, in the example's scene.</summary>
    public class MainCallTests
    {
        /// <summary>
        /// Builds the scene with the given number of students and returns its Main. The save folder
        /// is set after Scene.Build, so a test that needs an earlier folder has to set the variable
        /// again after calling Build.
        /// </summary>
        static Main Build(int students = 2)
        {
            // These flags are static and carry over from one test to the next, so they are reset
            // before every build.
            Main.English = Main.Spanish = Main.Auto = false;
            var m = Scene.Build(students);
            // a fresh save folder: the slots start empty
            Environment.SetEnvironmentVariable("YANDERE_DATA", Path.Combine(Path.GetTempPath(), "yandere-test-" + Guid.NewGuid()));
            return m;
        }
        /// <summary>
        /// The tests treat index 2 as the player and use the students from index 3 upward.
        /// </summary>
        static Character P => Main.Characters[2];
        /// <summary>
        /// Each step passes no input and the given time step, which defaults to one thirtieth of a
        /// second. A larger step moves timed effects forward quickly.
        /// </summary>
        static void Frames(int n, float dt = 1f / 30) { for (int i = 0; i < n; i++) Scene.Frame("", dt); }
        /// <summary>
        /// The search includes the root itself and returns null when nothing matches. Unity's
        /// GetComponentsInChildren without arguments skips inactive objects.
        /// </summary>
        static GameObject Under(GameObject root, string name) =>
            root.GetComponentsInChildren<Transform>().Select(t => t.gameObject).FirstOrDefault(g => g.name == name);
        static int Count(GameObject root, string name) => root.GetComponentsInChildren<Transform>().Count(t => t.name == name);

        [Fact]
        public void WeatherRainStormSnowAndSunny()
        {
            var m = Build();
            // Weather 1 makes rain: whether1 is parented to the player and both rain sounds play.
            m.SendMessage("setWeather", 1);
            var rain = m.whether1;
            Assert.Equal(1, m.whether);
            Assert.Equal(P.transform, rain.transform.parent);
            Assert.True(Main.RainInner.isPlaying && Main.RainOuter.isPlaying);
            // Switching to weather 2 removes the old rain object by the next frame and parents the
            // new whether2 to the player.
            m.SendMessage("setWeather", 2);
            Frames(1);
            Assert.False(rain);
            Assert.Equal(P.transform, m.whether2.transform.parent);
            Assert.True(Main.RainInner.isPlaying && Main.RainOuter.isPlaying);
            m.SendMessage("setWeather", 3);
            // Weather 3, given a 2.1 second step, leaves no rain object, resets whether to 0 and
            // switches every snow material to the snow shader. _Snow is checked to 4 decimal
            // places.
            Frames(1, 2.1f);
            Assert.False(m.whether1 || m.whether2);
            Assert.Equal(0, m.whether);
            Assert.All(m.snowMaterials, s => Assert.Equal("Custom/Snow2", s.shader.name));
            Assert.Equal(0.012f, m.snowMaterials[0].GetFloat("_Snow"), 4);
            // Going back to rain switches the snow materials back to the plain diffuse shader.
            m.SendMessage("setWeather", 1);
            Frames(1, 2.1f);
            Assert.All(m.snowMaterials, s => Assert.Equal("Mobile/Diffuse", s.shader.name));
        }

        [Fact]
        public void LooksHairGlassesCostumeUniformsAndOutline()
        {
            var m = Build(3);
            // hair -5 clamps to 1, which the player wears as 18; colour 99 clamps to 10, glasses 9 to 3, eyes 99 to 7
            P.cosNo = 5;
            // The arguments are character, hair, a flag, hair colour, eyes, glasses and costume.
            // The clamped values pick Hair0018, megane3, hairMaterials[10] and faceMaterials[7].
            m.setupHair(2, -5, false, 99, 99, 9, P.cosNo);
            var head = P.playerHead.transform;
            Assert.Equal(head, Under(P.gameObject, "Hair0018").transform.parent);
            Assert.Equal(head, Under(P.gameObject, "megane3").transform.parent);
            Assert.Same(m.hairMaterials[10], P.myHair2.sharedMaterials[0]);
            // The skin's first two materials follow the costume (costuneMaterials[5]) and the
            // clamped eyes (faceMaterials[7]).
            Assert.Equal(new[] { m.costuneMaterials[5], m.faceMaterials[7] }, P.skinRender.sharedMaterials.Take(2));
            Assert.Same(m.humanoidMeshes[5], P.skinRender.sharedMesh);
            // the uniforms wait one frame after the start: type-0 students in uniform, never the player
            m.environment.uniform = 3; m.environment.uniform2 = 5;
            Main.Characters[5].cosNo = 2;
            Frames(1);
            // Expected results: the player keeps 5, character 3 gets 31, character 4 gets 8 and
            // character 5 keeps the 2 set above.
            Assert.Equal(new[] { 5, 31, 8, 2 }, new[] { 2, 3, 4, 5 }.Select(i => Main.Characters[i].cosNo));
            Assert.Same(m.costuneMaterials[31], Main.Characters[3].skinRender.sharedMaterials[0]);
            // For the boy, the costume material sits in slot 1 and the mesh index is one below
            // cosNo: cosNo 8 gives maleMesh[7].
            Assert.Same(m.maleCos[8], Main.Characters[4].skinRender.sharedMaterials[1]);
            Assert.Same(m.maleMesh[7], Main.Characters[4].skinRender.sharedMesh);
            m.environment.outline = true;
            // With outline on, the shared hair, face and male hair-face materials switch to their
            // outline shaders, and so does the player's own hair material instance.
            m.SendMessage("setOutline");
            Assert.Equal("Toony Colors Free/Outline", m.hairMaterials[3].shader.name);
            Assert.Equal("Toon/FaceOutline", m.faceMaterials[3].shader.name);
            Assert.Equal("Toon/HairEyeDecalOutline", m.maleHairFace[3].shader.name);
            Assert.Equal("Toony Colors Free/Outline", P.myHair2.material.shader.name);
            m.environment.outline = false;
            // Turning outline off brings back the regular and plain face shaders.
            m.SendMessage("setOutline");
            Assert.Equal("Toony Colors Free/Regular", m.costuneMaterials[3].shader.name);
            Assert.Equal("Toon/Face", m.faceMaterials[3].shader.name);
        }

        [Fact]
        public void CostumeByModelAndSexClampsAndRedressingLeavesNothingBehind()
        {
            var m = Build();
            Character girl = Main.Characters[3], boy = Main.Characters[4];
            girl.model = 1; girl.isLongSkirt = true;
            // For a model 1 girl, costume 50 ends as cosNo 36, drawn with costuneMaterials[40] on
            // humanoidMeshes2[0], and the long skirt flag is cleared.
            m.costumeEyeChange(3, 50, 2, 1);
            Assert.Equal(36, girl.cosNo);
            Assert.False(girl.isLongSkirt);
            Assert.Same(m.humanoidMeshes2[0], girl.skinRender.sharedMesh);
            Assert.Equal(new[] { m.costuneMaterials[40], m.faceMaterials[2] }, girl.skinRender.sharedMaterials.Take(2));
            boy.hairColor = 3;
            // The boy's second material comes from his hair colour 3, whatever eye value is
            // passed.
            m.costumeEyeChange2(boy, 2, 0, 0);
            Assert.Equal(new[] { m.maleCos[2], m.maleHairFace[3] }, boy.skinRender.sharedMaterials.Take(2));
            Assert.Same(m.maleMesh[2], boy.skinRender.sharedMesh);
            // Costume 1 for a girl and 6 for a boy count as uniforms; 2 and 1 do not.
            girl.cosNo = 1; boy.cosNo = 6;
            Assert.True(girl.isUniform(3) && boy.isUniform(4));
            girl.cosNo = 2; boy.cosNo = 1;
            Assert.False(girl.isUniform(3) || boy.isUniform(4));
            // a boy's hair style 9 clamps to 3; each new style and glasses replace the old ones
            m.setupHair(4, 9, false, 2, 0, 1, 0);
            Assert.Same(m.maleHair02[2], Under(boy.gameObject, "m03_hair").GetComponent<MeshRenderer>().sharedMaterials[0]);
            // Style 2 needs a frame before the old m03_hair and the glasses disappear, leaving a
            // single Hair0018, and myMegane ends as null.
            m.setupHair(4, 2, false, 2, 0, 0, 0);
            Frames(1);
            Assert.Equal(new[] { 0, 0, 1 }, new[] { "m03_hair", "megane", "Hair0018" }.Select(n => Count(boy.gameObject, n)));
            Assert.Null(boy.myMegane);
            // Style 0 gives m01_hair and removes Hair0018 along with any plain Hair object.
            m.setupHair(4, 0, false, 2, 0, 0, 0);
            Frames(1);
            // the face shares the hair's material, by hair colour, not by eye colour
            Assert.Same(m.maleHairFace[2], boy.skinRender.sharedMaterials[0]);
            Assert.Equal(new[] { 0, 0, 1 }, new[] { "Hair0018", "Hair", "m01_hair" }.Select(n => Count(boy.gameObject, n)));
        }

        [Fact]
        public void LockItemsPutOnAndTakeOffCatEarsHatsHeadphonesAndRibbons()
        {
            var m = Build();
            // Applies one lock item and waits a frame, so the objects it adds or removes are in
            // place before the checks.
            void Item(int b) { m.setLockItems(b); Frames(1); }
            GameObject On(string n) => Under(P.gameObject, n);
            Item(2);
            Assert.Equal(1, P.nekoMimi);
            Assert.Equal(P.playerHead.transform, On("Neko01").transform.parent);
            // Item 38 works as a toggle: the first use takes cat ears 1 off, and the second puts
            // on cat ears 3.
            Item(38);
            Assert.Equal(0, P.nekoMimi);
            Assert.Null(On("Neko01"));
            Item(38);
            Assert.Equal(3, P.nekoMimi);
            Assert.NotNull(On("Neko03"));
            Item(45);
            Assert.NotNull(On("XmasHat"));
            // Item 30 replaces the Christmas hat with a police cap on the head; using 30 again
            // takes the cap off.
            Item(30);
            Assert.Null(On("XmasHat"));
            Assert.Equal(P.playerHead.transform, On("PoliceCap").transform.parent);
            Item(30);
            Assert.Null(On("PoliceCap"));
            // After 16 and then 18 there is exactly one Headphone object and headphone is 18.
            // Using 18 again sets it back to 0 and removes the object.
            Item(16);
            Item(18);
            Assert.Equal(18, P.headphone);
            Assert.Equal(1, Count(P.gameObject, "Headphone"));
            Item(18);
            Assert.Equal(0, P.headphone);
            Assert.Null(On("Headphone"));
            Item(42);
            // The scarf hangs from the neck bone, not the head.
            Assert.Equal(P.playerNeck.transform, On("scarf").transform.parent);
            // the plain ribbon replaces ribbon 2
            Item(33);
            Item(31);
            Assert.Null(On("ribbon 2"));
            Assert.NotNull(On("ribbon"));
        }

        [Fact]
        public void SaveSlotsKeepMoneyAndReputationApartAndLoadGoesBackToSeven()
        {
            var m = Build();
            // Remembers the first game's save folder so the second build can read it again.
            string data = Environment.GetEnvironmentVariable("YANDERE_DATA");
            Main.English = true;
            void Set(int money, float rep) { P.money = money; Main.Characters[3].reputation[2] = rep; }
            // Slot 1 holds money 500 and reputation 40. Slot 2 holds 900 and -5, so a mix-up
            // between slots would show.
            Set(500, 40); m.playSave(1);
            Assert.Contains("SAVE GAME", Scene.Hud());
            Set(900, -5); m.playSave(2);
            // a new start of the game reads the slots back from the save file
            m = Build();
            Main.English = true;
            // Build has just pointed the variable at an empty folder; this puts it back on the
            // folder that holds the two saves.
            Environment.SetEnvironmentVariable("YANDERE_DATA", data);
            m.datetime = 50000;
            m.playLoad(1);
            Assert.Equal((500, 40f), (P.money, Main.Characters[3].reputation[2]));
            // Loading resets the clock from 50000 to 25200 seconds, which is 7 × 3600, or 07:00.
            Assert.Equal(25200f, m.datetime);
            Assert.Contains("Load Game: Time goes back to morning", Scene.Hud());
            m.playLoad(2);
            Assert.Equal((900, -5f), (P.money, Main.Characters[3].reputation[2]));
        }

        [Fact]
        public void TimelineKeepsTwentyPerCharacterAndNamesFollowTheLanguage()
        {
            var m = Build(5);
            // Reads the private timeLine array by reflection. The first index is the character and
            // the second is the entry, oldest first.
            var log = (string[,])typeof(Main).GetField("timeLine", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(m);
            string name4 = m.getName(4);
            Assert.Equal("伊藤ゆな", name4); // family name first
            // the day starts at 7:00 and the clock runs with the game's time
            Frames(2, 30f);
            m.addTimeline(6, 4, "Hi");
            // Two 30 second steps add 60 seconds to 25200, so the entry is stamped 07:01. Each
            // entry reads as the text, then " to:" and the partner's name, then the time.
            Assert.Equal("Hi to:" + name4 + " 07:01", log[6, 0]);
            // what a character says to its partner goes into its timeline
            P.talkingNo = 4; m.datetime = 30600;
            P.showTalkText("Hello");
            Assert.Equal("Hello to:" + name4 + " 08:30", log[2, 0]);
            // Makes 21 entries from 08:00 to 08:20. Only 20 are kept, so n0 drops out and n1 to
            // n20 fill slots 0 to 19.
            for (int i = 0; i < 21; i++) { m.datetime = 28800 + i * 60; m.addTimeline(3, 4, "n" + i); }
            Assert.Equal(Enumerable.Range(1, 20).Select(i => "n" + i + " to:" + name4 + $" 08:{i:00}"), Enumerable.Range(0, 20).Select(i => log[3, i]));
            Main.Characters[5].type = 50;
            // None of these calls should change a row: two fixed phrases, target 70, source -1,
            // and character 5 (now type 50) as target or as source.
            foreach (var (a, b, t) in new[] { (3, 4, "Can we talk?"), (3, 4, "ひそひそ"), (3, 70, "x"), (-1, 4, "x"), (3, 5, "x"), (5, 4, "x") })
                m.addTimeline(a, b, t);
            Assert.Equal("n20 to:" + name4 + " 08:20", log[3, 19]);
            Assert.Null(log[5, 0]);
            Assert.Equal("中村そら", m.getName(7));
            // A user name that is not empty replaces the player's name; an empty one brings back
            // the generated name.
            m.environment.userName = "Kira";
            Assert.Equal("Kira", m.getName(2));
            m.environment.userName = "";
            Main.English = true;
            // In English the given name comes first. The player's English name is built from
            // lnamesE[14] and fnamesE[2].
            Assert.Equal("Yuna Ito", m.getName(4));
            Assert.Equal("Sora Nakamura", m.getName(7));
            Assert.Equal(m.lnamesE[14] + " " + m.fnamesE[2], m.getName(2));
        }

        [Fact]
        public void WarpMovesWalkerVehicleSkiAndDraggedBodiesAndGivesAutoANewGoal()
        {
            var m = Build();
            var to = new Vector3(5, 0, 5);
            P.inPool = true;
            // Warping clears the in-pool flag.
            m.warp(P, to);
            Assert.False(P.inPool);
            var bike = new GameObject("bike");
            P.transform.SetParent(bike.transform);
            P.isMobile = true; P.Mobile = bike; P.mobileNo = 2;
            // With mobileNo 2 the vehicle stays where it is. With mobileNo 1 it moves to the
            // target, raised by 0.8.
            m.warp(P, to);
            Assert.Equal(Vector3.zero, bike.transform.position);
            P.mobileNo = 1;
            m.warp(P, to);
            Assert.Equal(to + Vector3.up * 0.8f, bike.transform.position);
            P.isMobile = false; P.isSki = true;
            // On skis the parent moves exactly to the target and the player stays its child.
            m.warp(P, to * 2);
            Assert.Equal(to * 2, bike.transform.position);
            Assert.Equal(bike.transform, P.transform.parent);
            P.isSki = false; P.isDrag = 3; P.isDrag2 = 4;
            // When dragging, the player leaves its parent, and both dragged characters (3 and 4)
            // end at the same target.
            m.warp(P, to * 3);
            Assert.Null(P.transform.parent);
            Assert.All(new[] { 2, 3, 4 }, i => Assert.Equal(to * 3, Main.Characters[i].transform.position));
            // In auto mode the warp resets state 5 to 0 and picks a new goal. The goal is a child
            // of /WayPoint, and goalPos is that goal's position.
            Main.Auto = true; P.state = 5;
            m.warp(P, to);
            Main.Auto = false;
            Assert.Equal(0, P.state);
            Assert.Same(GameObject.Find("/WayPoint/" + P.goal.name), P.goal);
            Assert.Equal(P.goal.transform.position, P.goalPos);
        }

        [Fact]
        public void FortuneWindowOpensWithTheServersNumberAndCloses()
        {
            var m = Build(1);
            // Kuji is found through the Canvas transform because GameObject.Find does not return
            // inactive objects.
            var kuji = GameObject.Find("/Canvas").transform.Find("Kuji").gameObject;
            Assert.False(kuji.activeSelf);
            // the shrine maiden (type 49) in front of the player sells the fortune slip
            var maiden = Main.Characters[3];
            maiden.type = 49;
            maiden.transform.position = P.transform.position + P.transform.forward * 0.5f;
            // Gives the player 1000 money and sets the purchase timer to 0.
            P.money = 1000; m.environment.kujiTimer2 = 0;
            // the phone's camera frame is off; the maiden is the nearest one the player sees
            m.SmartPhoneFrame.enabled = false; P.lookableNearestNo = 3;
            Scene.Frame("A");
            Assert.True(kuji.activeSelf && P.isKuji && maiden.isKuji && P.wait && maiden.wait);
            // the server's slip, paid with 500
            var slip = GameServer.GetKuji().Split(',');
            // GetKuji returns "number,level". Those two values must match Main's fields and the
            // window text, which starts with "No." and the number.
            Assert.Equal((int.Parse(slip[0]), int.Parse(slip[1])), (m.kujiNumber, m.kujiLevel));
            Assert.StartsWith("No." + slip[0] + " ", kuji.GetComponentInChildren<UnityEngine.UI.Text>().text);
            // The slip costs 500, so 1000 drops to 500.
            Assert.Equal(500, P.money);
            // the window's button lets both go
            Scene.Frame("O");
            Assert.False(kuji.activeSelf || P.isKuji || maiden.isKuji || P.wait || maiden.wait);
            // the next slip waits for the next day
            Assert.Contains("宝くじ購入可まで", Scene.Hud());
        }

        [Fact]
        public void StartPosAllDestroyThrownKnifeAndFence()
        {
            var m = Build();
            var ob = new GameObject("spot");
            ob.AddComponent<BoxCollider>(); // its own collider is not in the way
            ob.transform.position = new Vector3(500, 0, 500);
            // Five random offsets, each non-zero, flat, and within 2 on x and z.
            for (int i = 0; i < 5; i++)
            {
                var d = m.getStartPos(ob, 2f);
                Assert.True(d != Vector3.zero && d.y == 0 && Math.Abs(d.x) <= 2 && Math.Abs(d.z) <= 2);
            }
            // boxed in by four walls: no free line, no offset
            foreach (var w in new[] { Vector3.right, Vector3.left, Vector3.forward, Vector3.back })
            {
                var wall = new GameObject("wall").AddComponent<BoxCollider>();
                wall.transform.position = ob.transform.position + w * 0.02f;
                // Each wall is thin along its own direction and 1 wide across it, 3 tall and 0.02
                // from the centre, which closes every side.
                wall.size = new Vector3(w.x == 0 ? 1 : 0.01f, 3, w.z == 0 ? 1 : 0.01f);
            }
            Assert.Equal(Vector3.zero, m.getStartPos(ob, 2f));
            GameObject Pile() { var p = new GameObject("pile"); foreach (var n in new[] { "stone", "gravel" }) Scene.Child(p, n); return p; }
            GameObject a = Pile(), b = Pile();
            // AllDestroy removes the whole pile. AllDestroy2 keeps the root and gravel but removes
            // stone.
            m.AllDestroy(a); m.AllDestroy2(b);
            Frames(1);
            Assert.False(a);
            Assert.True(b && b.transform.Find("gravel") && !b.transform.Find("stone"));
            var knife = new GameObject("knife").AddComponent<ball2>();
            m.StartCoroutine(m.setTrowingKnife(knife.gameObject, 3));
            // After 0.05 s the knife has no owner yet. After a further 0.06 s it has owner 3,
            // timer 2 and zansu 1, so the delay lies between 0.05 and 0.11 s.
            Frames(1, 0.05f);
            Assert.Equal(-1, knife.owner);
            Frames(1, 0.06f);
            Assert.Equal((3, 2f, 1), (knife.owner, knife.timer, knife.zansu));
            var fence = GameObject.Find("/Fence2").transform.Cast<Transform>().ToList();
            // Fence2 holds 166 wall pieces. Of these, 62 are turned -90° about y, and two pieces
            // sit at fixed corner positions.
            Assert.Equal(166, fence.Count);
            Assert.All(fence, f => Assert.Equal("StoneFence_Wall_LOD2", f.name));
            Assert.Equal(62, fence.Count(f => f.localRotation == Quaternion.Euler(0, -90, 0)));
            Assert.Contains(fence, f => f.localPosition == new Vector3(-42, 0, -124));
            Assert.Contains(fence, f => f.localPosition == new Vector3(50, 0, 31));
        }
    }
}
