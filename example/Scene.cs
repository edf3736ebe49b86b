using System;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Yandere;

namespace Example
{
    /// <summary>
    /// The host's part: the scene the started code looks up (only the named objects, components
    /// and prefabs it needs), as the engine's scene file would hold it; input and frames.
    /// </summary>
    public static class Scene
    {
        public static Main main;

        /// <summary>The school with the player (characterNo 2) and the given students (numbers from 3).</summary>
        public static Main Build(int students = 2)
        {
            Host.Reset();
            if (Environment.GetEnvironmentVariable("YANDERE_DATA") == null)
                Environment.SetEnvironmentVariable("YANDERE_DATA", System.IO.Path.Combine(System.IO.Path.GetTempPath(), "yandere-example"));
            new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>().transform.position = new Vector3(0, 2, -4);
            Prefabs();

            var canvas = new GameObject("Canvas");
            var game = Child(canvas, "Game");
            foreach (var n in new[] { "crosshair", "crosshair2", "Panel" }) Child(game, n).gameObject.AddComponent<Image>();
            foreach (var n in new[] { "Text", "ActionText", "ActionText (1)", "ActionText (2)", "ActionStatic", "StatusText2", "Message" })
                Child(game, n).gameObject.AddComponent<Text>();
            var kuji = Child(canvas, "Kuji").gameObject; kuji.SetActive(false); // the fortune window, shut until opened
            Child(kuji, "KujiText").gameObject.AddComponent<Text>();
            foreach (var n in new[] { "SmartPhone", "SetupMenu", "Move", "Mission", "Kakunin", "Chat", "Ghost" }) Child(canvas, n);
            var pads = Child(canvas, "Pads").gameObject;

            main = new GameObject("Main").AddComponent<Main>();
            Assets(main);
            main.audioSource = main.gameObject.AddComponent<AudioSource>();
            main.audioSource2 = main.gameObject.AddComponent<AudioSource>();
            main.PanelImage = game.Find("Panel").GetComponent<Image>();
            main.SmartPhoneFrame = Child(game.gameObject, "SmartPhoneFrame").gameObject.AddComponent<Image>();
            main.ScopeFrame = Child(game.gameObject, "ScopeFrame").gameObject.AddComponent<Image>();
            main.SmartPhoneFrame.enabled = main.ScopeFrame.enabled = false; // shown only while the phone camera or scope is on
            // the Ghost window's name field, and three network ghosts with their name texts
            main.GhostNameField = Child(canvas.transform.Find("Ghost").gameObject, "Name").gameObject.AddComponent<InputField>();
            main.GhostNameField.text = "Me";
            main.netGhost = Enumerable.Range(0, 3).Select(i => new GameObject("ghost" + i)).ToArray();
            foreach (var g in main.netGhost) g.SetActive(false); // shown once the game fills them
            main.netGhostName = main.netGhost.Select(g => Child(g, "name").gameObject.AddComponent<TextMesh>()).ToArray();
            main.netGhostIsItemHave = new[] { -1, -1, -1 };
            main._joypadA = Child(pads, "A").gameObject.AddComponent<Joypad>();
            main._joypadB = Child(pads, "B").gameObject.AddComponent<Joypad>();
            main._joypadX = Child(pads, "X").gameObject.AddComponent<Joypad>();
            main._joypadY = Child(pads, "Y").gameObject.AddComponent<Joypad>();
            main._joypadL = Child(pads, "L").gameObject.AddComponent<Joypad>();
            main._joypadR = Child(pads, "R").gameObject.AddComponent<Joypad>();
            main._joystickL = Child(pads, "StickL").gameObject.AddComponent<Joystick>();
            main._joystickR = Child(pads, "StickR").gameObject.AddComponent<JoystickR>();
            Main.axis = 2;
            main.leaders = Enumerable.Repeat(-1, 10).ToArray(); // club leaders 1..9 by characterNo, none here
            // interaction points: 1 stall, 2 4 17 seats, 3 18 beds, 5 8 baths, 19 toilet, 22 incinerator
            var points = new GameObject("Points");
            main.points = Enumerable.Range(0, 23).Select(i => Child(points, "point" + i).gameObject).ToArray();
            for (int i = 0; i < 23; i++) main.points[i].transform.position = new Vector3(100 + i * 10, 0, 100);
            main.liftStart = Child(points, "liftStart").gameObject;
            main.liftGoal = Child(points, "liftGoal").gameObject;
            main.liftStart.transform.position = new Vector3(-100, 0, 0);
            main.liftGoal.transform.position = new Vector3(-100, 21, 0);
            main.SpawnZ3 = Child(points, "SpawnZ3").gameObject;
            new GameObject("Main2").AddComponent<Main2>();
            new GameObject("Fence2");
            new GameObject("GunTarget").transform.position = new Vector3(0, 1, 30);
            main.incinerator = main.points[22].AddComponent<incinerator>();
            main.points[22].AddComponent<BoxCollider>().isTrigger = true;

            var way = new GameObject("WayPoint");
            for (int i = 0; i < 7; i++) Child(way, "way" + i).position = new Vector3(i * 4 - 10, 0, 10);
            string[] spots = { "home", "SpawnP", "myDress", "nurse", "nurse2", "nurse3", "nurse4", "busStop" };
            for (int i = 0; i < spots.Length; i++) Child(way, spots[i]).position = new Vector3(20, 0, i * 3);
            // the social studies room's posters, a chair by each: bad rumor (way15) and good rumor (way16)
            foreach (var i in new[] { 15, 16 })
            {
                var w = Child(way, "way" + i); w.position = new Vector3(-20, 0, -i);
                var seat = Child(w, "Chair").gameObject;
                seat.AddComponent<chair>(); seat.AddComponent<BoxCollider>();
            }
            var school = new GameObject("School");
            var toilet = Child(school, "Toilet").gameObject;
            foreach (var n in new[] { "MirrorCamera", "Toilet01", "Toilet02", "Toilet03" }) Child(toilet, n).position = new Vector3(-30, 0, n.Length);
            Child(Child(school, "TeacherRoom").gameObject, "Chair (6)").position = new Vector3(30, 0, -30);
            var shop = Child(school, "shop2");
            var all = new GameObject("SCHOOL_ALL");
            var locker = Child(Child(all, "lockers"), "locker3"); locker.position = new Vector3(-40, 0, 10); Child(locker, "door");
            var restaurant = Child(all, "RESTAURANT");
            for (int i = 0; i < 3; i++) Child(restaurant, i == 0 ? "cold" : "cold" + (i + 1)).position = new Vector3(-50, 0, 12 + i * 3);
            Child(new GameObject("Beach"), "cold").position = new Vector3(0, 0, -200);
            for (int i = 0; i < 3; i++)
            {
                var ball = new GameObject(i == 0 ? "ball" : "ball" + (i + 1));
                ball.transform.position = new Vector3(60, 0, 12 + i * 3);
                ball.AddComponent<Rigidbody>(); ball.AddComponent<SphereCollider>().radius = 0.1f;
            }
            // a row 6 behind the start (s 60): the shop, the food stall, the cafe's food and chair,
            // the incinerator, the shrine maiden (below) and the zombie spawn zone
            var cafeFood = Child(restaurant, "Cake"); cafeFood.tag = "CafeFood";
            var cafeChair = Child(restaurant, "Chair"); cafeChair.tag = "CafeChair"; cafeChair.gameObject.AddComponent<chair>();
            var row = new[] { shop, main.points[1].transform, cafeFood, cafeChair, main.points[22].transform, null, main.SpawnZ3.transform };
            for (int i = 0; i < row.Length; i++) if (row[i]) row[i].position = new Vector3(i * 3 - 7.5f, 0, -6);
            cafeFood.gameObject.AddComponent<BoxCollider>(); cafeChair.gameObject.AddComponent<BoxCollider>();

            // vehicles, the bus, seats and toilets; the bed and bath at home
            main.shadow = new GameObject("shadow");
            string[] rides = { "mountine_bike2", "Vespa", "yacht", "Jeep", "Heli", "Car" };
            var mobiles = new GameObject("Mobiles");
            for (int i = 0; i < rides.Length; i++) Child(mobiles, rides[i]).gameObject.AddComponent<CharacterController>().transform.position = new Vector3(i * 5 - 15, 0, -10);
            Child(new GameObject("bus"), "seat").parent.position = new Vector3(30, 0, 30);
            Prop(Child(Child(school, "Library").gameObject, "chair01"), -6, -16);
            Prop(Child(Child(school, "Council").gameObject, "chair01"), -3, -16);
            Prop(Child(GameObject.Find("Beach"), "Bench"), 3, -16);
            Prop(Child(toilet, "wct"), 6, -16);
            Prop(Child(toilet, "toilet02"), 9, -16);
            var board = Prop(new GameObject("Ski").transform, 12, -16);
            board.AddComponent<Rigidbody>(); Child(board, "SkiTrail").gameObject.AddComponent<TrailRenderer>();
            var desk = Child(school, "Desk"); desk.position = new Vector3(0, 0, -20);
            Prop(Child(desk, "Chair"), 0, -21).AddComponent<chair>();
            var benches = Child(way, "FreeSeat").gameObject;
            for (int i = 0; i < 2; i++) Child(benches, "seat" + i).position = new Vector3(-12 - i * 2, 0, -16);
            main.points[3].transform.position = new Vector3(17, 0, 0);
            main.points[5].transform.position = new Vector3(23, 0, 0);
            var me = Body("p_Sakura", 2, 0, 0, Vector3.zero, true);
            me.myDesk = desk.gameObject; me.myChair = desk.Find("Chair").gameObject;
            for (int i = 0; i < students; i++) Body("npc", 3 + i, 0, i % 2, new Vector3(i * 2 - 1, 0, 3), false);
            // standing where the scene puts them (state idle, 99): the principal (a teacher, type 1) by
            // the desk phone, the clerk (0) by the shop, the stall keeper (a teacher) by the stall,
            // the shrine maiden (type 49) who sells fortune slips in the row
            Body("npc", Main.TeacherStartNo + Main.classMax + 1, 1, 1, new Vector3(31, 0, -30), false).state = 99;
            Body("npc", 0, 0, 0, shop.position + new Vector3(0, 0, -1.5f), false).state = 99;
            Body("npc", Main.TeacherStartNo + Main.classMax + 4, 1, 1, main.points[1].transform.position + new Vector3(0, 0, -1.5f), false).state = 99;
            Body("npc", 49, 49, 0, new Vector3(7.5f, 0, -6), false).state = 99;
            Host.Step();
            return main;
        }

        /// <summary>
        /// A character root (the player p_Sakura is number 2) with its bones and UI children; its
        /// agent stops 0.5 short of where it goes, within the lover's hand reach (0.6). The zombie
        /// (ZomOyaji) and the shrine maiden (type 49, Reimu) have rigs of their own names.
        /// </summary>
        static Character Body(string name, int no, int type, int sex, Vector3 pos, bool player)
        {
            var root = new GameObject(name);
            root.transform.position = pos;
            root.AddComponent<AudioSource>();
            root.AddComponent<Rigidbody>().isKinematic = true;
            root.AddComponent<CharacterController>();
            root.AddComponent<NavMeshAgent>().stoppingDistance = 0.5f;
            root.AddComponent<FixedJoint>();
            root.AddComponent<LineRenderer>();
            string[] rig = name == "ZomOyaji" ? new[] { "ZomOyaji_noRag", "U_Char", "joint_HipMaster", "joint_Torso", "joint_Neck", "joint_Head" }
                : type == 49 ? new[] { "Reimu_norag", "U_Char", "joint_HipMaster", "joint_Torso", "joint_Neck", "joint_Head" }
                : sex == 1 ? new[] { "m01_h_noRag", "m01_schoolwear_000_h", "Hips", "Spine", "Neck", "Head" }
                : new[] { "f02_h_noRag", "f02_h_Merged", "Hips", "Spine", "Neck", "Head" };
            var mec = Child(root, rig[0]).gameObject;
            (player ? root : mec).AddComponent<Animator>();
            var skin = Child(mec, rig[1]).gameObject.AddComponent<SkinnedMeshRenderer>();
            skin.sharedMaterials = new[] { new Material(), new Material(), new Material() };
            var hips = Child(mec, rig[2]); hips.localPosition = new Vector3(0, 1, 0);
            hips.gameObject.AddComponent<Rigidbody>();
            var spine = Child(hips.gameObject, rig[3]);
            foreach (var b in new[] { spine, Child(hips.gameObject, "LeftFoot"), Child(hips.gameObject, "RightFoot") }) b.gameObject.AddComponent<Rigidbody>();
            if (type == 49)
            {
                Child(mec, "U_Char_0").gameObject.AddComponent<SkinnedMeshRenderer>();
                Child(hips.gameObject, "RightKnee").gameObject.AddComponent<Rigidbody>();
            }
            var neck = Child(spine.gameObject, rig[4]); neck.localPosition = new Vector3(0, 0.4f, 0);
            var head = Child(neck.gameObject, rig[5]); head.localPosition = new Vector3(0, 0.1f, 0);
            foreach (var n in new[] { "jaw", "eyebrow_b_Left", "eyebrow_b_Right", "eye_Right", "eye_Left" }) Child(head.gameObject, n);
            var rh = Child(spine.gameObject, "RightHand"); rh.localPosition = new Vector3(0.3f, 0, 0.2f);
            Child(spine.gameObject, "LeftHand").localPosition = new Vector3(-0.3f, 0, 0.2f);
            Child(rh.gameObject, "writing_implements01_pen");
            Child(rh.gameObject, "chalk01_white");
            var ui = Child(root, "characterUI").gameObject;
            foreach (var n in new[] { "FukidasiImage", "SmileImage", "NamidaImage", "WarnImage" }) Child(ui, n).gameObject.AddComponent<SpriteRenderer>();
            foreach (var n in new[] { "FukidasiText", "StatusText", "StatusTextOutline" }) Child(ui, n).gameObject.AddComponent<TextMesh>();
            Child(ui, "HeartParticle").gameObject.AddComponent<ParticleSystem>();
            Child(root, "RIK"); Child(root, "LIK");
            var c = root.AddComponent<Character>();
            c.characterNo = no; c.type = type; c.sex = sex; c.mecanim = mec;
            c.fname = no % 20; c.lname = (no * 7) % 20; c.hairNo = 1; c.playerNo = 2;
            return c;
        }

        /// <summary>The prefabs the code loads, as blank placeholders with the children and components it looks up.</summary>
        static void Prefabs()
        {
            var rain = new GameObject("Rain Storm Parent Mobile");
            Child(rain, "RainInner").gameObject.AddComponent<ParticleSystem>();
            Child(rain, "RainOuter").gameObject.AddComponent<ParticleSystem>();
            Host.RegisterPrefab("Rain Storm Parent Mobile", rain);
            Host.RegisterPrefab("ZomOyaji", Body("ZomOyaji", 0, 50, 1, Vector3.zero, false).gameObject);
            var shot = new GameObject("Bullet");
            shot.AddComponent<bullet>(); shot.AddComponent<SphereCollider>().isTrigger = true;
            Host.RegisterPrefab("Bullet", shot);
            for (int i = 1; i <= 30; i++)
            {
                var hair = new GameObject("Hair00" + i);
                hair.AddComponent<MeshRenderer>().sharedMaterials = new[] { new Material() };
                Child(hair, "Hair").gameObject.AddComponent<SkinnedMeshRenderer>().sharedMaterials = new[] { new Material(), new Material() };
                Host.RegisterPrefab("hairs/Hair00" + i, hair);
            }
            foreach (var n in new[] { "m01_hair", "m02_hair", "m03_hair", "megane", "megane2", "megane3" })
            {
                var g = new GameObject(n);
                g.AddComponent<MeshRenderer>().sharedMaterials = new[] { new Material() };
                Host.RegisterPrefab("hairs/" + n, g);
            }
        }

        /// <summary>The art the inspector would hold: a blank placeholder in every asset slot of Main.</summary>
        static void Assets(Main m)
        {
            foreach (var f in typeof(Main).GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                if (f.FieldType == typeof(AudioClip)) f.SetValue(m, new AudioClip { name = f.Name });
                else if (f.FieldType == typeof(Material)) f.SetValue(m, new Material { name = f.Name });
                else if (f.FieldType == typeof(Mesh)) f.SetValue(m, new Mesh { name = f.Name });
                else if (f.FieldType == typeof(Material[]))
                    f.SetValue(m, Enumerable.Range(0, 64).Select(i => new Material { name = f.Name + i }).ToArray());
                else if (f.FieldType == typeof(Mesh[]))
                    f.SetValue(m, Enumerable.Range(0, 64).Select(i => new Mesh { name = f.Name + i }).ToArray());
            }
        }

        public static Transform Child(GameObject parent, string name)
        {
            var t = new GameObject(name).transform;
            t.SetParent(parent.transform, false);
            return t;
        }
        static Transform Child(Transform parent, string name) => Child(parent.gameObject, name);
        static GameObject Prop(Transform t, float x, float z)
        {
            t.position = new Vector3(x, 0, z);
            t.gameObject.AddComponent<BoxCollider>();
            return t.gameObject;
        }

        static readonly string held = "xr";

        /// <summary>
        /// One frame of typed keys: A B X Y L R tap a pad, x and r hold X and R while they are typed
        /// on following lines, w a s d push the left stick, O presses the fortune window's button, G
        /// the Ghost window's (open / shut).
        /// Then the frame runs.
        /// </summary>
        public static void Frame(string keys, float deltaTime = 1f / 30)
        {
            var e = new PointerEventData();
            Joypad[] pads = { main._joypadA, main._joypadB, main._joypadX, main._joypadY, main._joypadL, main._joypadR };
            string names = "ABXYLR";
            for (int i = 0; i < 6; i++)
            {
                bool hold = held.Contains(char.ToLower(names[i])) && keys.Contains(char.ToLower(names[i]));
                if (keys.Contains(names[i]) || (hold && !pads[i].isDown)) pads[i].OnPointerDown(e);
                else if (!hold && pads[i].isDown && !keys.Contains(names[i])) pads[i].OnPointerUp(e);
            }
            var stick = main._joystickL;
            var d = new Vector2((keys.Contains('d') ? 1 : 0) - (keys.Contains('a') ? 1 : 0), (keys.Contains('w') ? 1 : 0) - (keys.Contains('s') ? 1 : 0));
            var at = stick.transform.position;
            e.position = new Vector2(at.x + d.x * 100, at.y + d.y * 100);
            if (d.x != 0 || d.y != 0) stick.OnDrag(e); else stick.OnPointerUp(e);
            // O: the open fortune window's button; G: the Ghost window's button
            if (keys.Contains('O') && Main.canvas.transform.Find("Kuji").gameObject.activeSelf) main.kujiWindow(false);
            if (keys.Contains('G')) main.ghostWindow(!Main.canvas.transform.Find("Ghost").gameObject.activeSelf);
            Host.Step(deltaTime);
            for (int i = 0; i < 6; i++) if (keys.Contains(names[i])) pads[i].OnPointerUp(e);
        }

        static readonly System.Collections.Generic.Dictionary<Component, System.Collections.Generic.HashSet<Collider>> touching =
            new System.Collections.Generic.Dictionary<Component, System.Collections.Generic.HashSet<Collider>>();

        /// <summary>
        /// The physics engine's trigger contacts (the example's part) for the player and the
        /// incinerator: Enter when a collider comes within 0.7 of it on the ground plane, Exit when
        /// it leaves. A character never touches its own colliders. Tests send their own.
        /// </summary>
        public static void Contacts()
        {
            Touch(Main.Characters[2]);
            Touch(main.incinerator);
        }

        static void Touch(Component by)
        {
            if (!touching.TryGetValue(by, out var set)) touching[by] = set = new System.Collections.Generic.HashSet<Collider>();
            set.RemoveWhere(c => c == null);
            var own = by.GetComponentInParent<Character>();
            foreach (var c in UnityEngine.Object.FindObjectsOfType<Collider>())
            {
                if (c.gameObject == by.gameObject || (own != null && c.GetComponentInParent<Character>() == own)) { set.Remove(c); continue; }
                var d = c.transform.position - by.transform.position;
                bool near = c.enabled && new Vector3(d.x, 0, d.z).magnitude < 0.7f;
                if (near && set.Add(c)) by.SendMessage("OnTriggerEnter", c);
                else if (!near && set.Remove(c)) by.SendMessage("OnTriggerExit", c);
            }
        }

        /// <summary>Things to play with, 1.5 apart in rows 1.5 and 3 behind the start, and the prefabs their actions load.</summary>
        public static void Props()
        {
            Host.RegisterPrefab("ThrowingKnife", Prop("ThrowingKnife", Vector3.zero));
            Host.RegisterPrefab("medicine", Prop("medicine", Vector3.zero));
            string[] names = { "Bat", "Cola", "Cake", "medicine", "Mk98", "ThrowingKnife", "sball", "bball", "item", "vaulting horse", "cart" };
            for (int i = 0; i < names.Length; i++)
            {
                var g = Prop(names[i], new Vector3(i * 1.5f - 7.5f, 0, -1.5f));
                if (names[i] == "medicine") { var m = g.GetComponent<Medicine>(); m.name = "Poison"; }
                if (names[i] == "Mk98") { var w = g.AddComponent<weapon>(); w.bullets = w.maxBullets = 5; w.magazine = 1; }
                if (g.GetComponent<ball2>()) g.GetComponent<ball2>().zansu = 5;
                if (names[i] == "item") { var b = g.AddComponent<buy>(); b.itemName = "medicine"; b.price = 500; b.no = 1; }
            }
            // a second row 3 behind the start (s 30): weapons, the anti-zombie pot, a grave's gravel, the basement door
            string[] names2 = { "Knife", "Pistol", "syringe", "Shovel", "Cauldron", "Lighter", "gravel", "basement" };
            for (int i = 0; i < names2.Length; i++)
            {
                var g = Prop(names2[i], new Vector3(i * 1.5f - 7.5f, 0, -3f));
                if (names2[i] == "Pistol") { var w = g.AddComponent<weapon>(); w.bullets = w.maxBullets = 6; w.magazine = 2; }
                if (names2[i] == "syringe") { g.AddComponent<Syringe>(); g.AddComponent<MeshRenderer>(); }
                if (i >= 6) g.GetComponent<Collider>().isTrigger = true;
                if (names2[i] == "gravel") g.AddComponent<suna>();
            }
        }

        static GameObject Prop(string name, Vector3 pos)
        {
            var g = new GameObject(name);
            g.transform.position = pos;
            bool ball = name.EndsWith("ball");
            if (name != "item" && name != "vaulting horse") g.AddComponent<Rigidbody>();
            if (ball) g.AddComponent<SphereCollider>(); else g.AddComponent<BoxCollider>();
            if (ball || name == "ThrowingKnife") g.AddComponent<ball2>();
            if (name == "medicine") g.AddComponent<Medicine>();
            Child(g, "gunFire");
            return g;
        }

        /// <summary>What the HUD shows: the action texts, the info window, the message, the fortune window, the network ghosts, the talk bubbles and point texts, what the player wears, and who is near.</summary>
        public static string Hud()
        {
            var sb = new StringBuilder();
            foreach (var n in new[] { "ActionText", "ActionText (1)", "ActionText (2)", "ActionStatic", "Message", "Text" })
            {
                var t = GameObject.Find("/Canvas/Game/" + n)?.GetComponent<Text>();
                if (t != null && t.text != "") sb.AppendLine(n + ": " + t.text);
            }
            var kuji = GameObject.Find("/Canvas/Kuji/KujiText");
            if (kuji) sb.AppendLine("Fortune window (O closes it): " + kuji.GetComponent<Text>().text);
            for (int i = 0; i < main.netGhost.Length; i++)
                if (main.netGhost[i].activeSelf)
                    sb.AppendLine("ghost " + main.netGhostName[i].text + " at " + main.netGhost[i].transform.position +
                        (main.netGhostIsItemHave[i] >= 0 ? " holding " + buy.foods[main.netGhostIsItemHave[i]] : ""));
            foreach (var c in Main.Characters.Where(c => c != null && c.Fukidasi && c.Fukidasi.activeSelf && c.fukidasi))
                sb.AppendLine(c.name + " #" + c.characterNo + " says: " + c.fukidasi.text);
            foreach (var c in Main.Characters.Where(c => c != null && c.pointTimer > 0))
                sb.AppendLine(c.name + " #" + c.characterNo + " shows: " + c.StatusText.text);
            // what the player wears on the head and neck (the rig's face bones aside)
            var face = new[] { "Head", "jaw", "eyebrow_b_Left", "eyebrow_b_Right", "eye_Right", "eye_Left" };
            var player = Main.Characters[2];
            var worn = new[] { player.playerHead, player.playerNeck }.SelectMany(b => b.transform.Cast<Transform>()).Where(t => !face.Contains(t.name));
            if (worn.Any()) sb.AppendLine("player wears: " + string.Join(", ", worn.Select(t => t.name)));
            // what the camera would show: who is within 3 of the player
            var near = Main.Characters.Where(c => c != null && c.characterNo != 2 && c.gameObject.activeInHierarchy && Vector3.Distance(c.transform.position, Main.CharacterObjects[2].transform.position) < 3);
            if (near.Any()) sb.AppendLine("near: " + string.Join(", ", near.Select(c => c.name + " #" + c.characterNo + (c.isDead ? " (dead)" : ""))));
            return sb.ToString().TrimEnd();
        }
    }
}
