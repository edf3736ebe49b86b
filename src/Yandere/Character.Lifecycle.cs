/*
 * Brings a Character to its starting condition in Start and then drives it each frame in Update.
 * Start caches scene objects, effect prefabs and components, and resets counters, timers and
 * flags. For character number 2 it also wires bones, the overhead bubble, HUD texts, vehicles and
 * a locker. Some types then get a starting state and a first goal. Update finishes NPC setup on
 * the first frame through setupNPC and counts down timers that clear texts when they run out. It
 * ends one-sided talks, then runs Player2, calls personalSpace for idle characters, or checks on a
 * 0.4 s tick whether an agent has reached its goal.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

namespace Yandere
{
	public partial class Character : MonoBehaviour
	{
		/// <summary>
		/// Unity runs this once before the first Update, so every field Update reads
		/// (cameraTransform, the timers, agent) is set here first.
		/// </summary>
		private void Start()
		{
			// Resetting type keeps character number 2 out of the zombie branches further down,
			// which fire for any type of 50 or more.
			if (this.characterNo == 2 && this.type >= 50)
			{
				this.type = 0;
			}
			// Only when no Animator was assigned is one taken from the mecanim child; the implicit
			// Unity bool test also skips a destroyed mecanim.
			if (this.anim == null && this.mecanim)
			{
				this.anim = this.mecanim.GetComponent<Animator>();
			}
			// For characters 45, 47 and 2, the Animator on this object is the fallback when
			// neither the inspector nor mecanim gave one.
			if (this.characterNo == 45 && this.anim == null)
			{
				this.anim = base.GetComponent<Animator>();
			}
			if (this.characterNo == 47 && this.anim == null)
			{
				this.anim = base.GetComponent<Animator>();
			}
			if (this.characterNo == 2 && this.anim == null)
			{
				this.anim = base.GetComponent<Animator>();
			}
			this.HandShakeNo = -1;
			// GameObject.Find returns null for a missing or inactive path, so any of these fields
			// can be null if the scene differs.
			this.principalDesk = GameObject.Find("/School/TeacherRoom/Chair (6)");
			this.WayPoint3 = GameObject.Find("/WayPoint/way3");
			this.home = GameObject.Find("/WayPoint/home");
			this.spawnp = GameObject.Find("/WayPoint/SpawnP");
			this.dress = GameObject.Find("/WayPoint/myDress");
			this.ball = GameObject.Find("/ball");
			this.ball2 = GameObject.Find("/ball2");
			this.ball3 = GameObject.Find("/ball3");
			this.nurse = GameObject.Find("/WayPoint/nurse");
			this.nurse2 = GameObject.Find("/WayPoint/nurse2");
			this.nurse3 = GameObject.Find("/WayPoint/nurse3");
			this.nurse4 = GameObject.Find("/WayPoint/nurse4");
			this.dropPositionY = 0f;
			// A missing /Main or /Main2 object makes GetComponent run on null and throws here,
			// stopping the rest of Start.
			this.main = GameObject.Find("/Main").GetComponent<Main>();
			this.main2 = GameObject.Find("/Main2").GetComponent<Main2>();
			this.inPool = (this.isMobile = false);
			this.mainCamera = Camera.main;
			this.cameraTransform = this.mainCamera.transform;
			this.useLOD = 0;
			this.isBus = false;
			// -1 serves as the "none" value for item, drag, goal, teacher, capture and want
			// indices throughout this reset.
			this.isItemHave = -1;
			this.isItemHave2 = -1;
			this.isDrag = -1;
			this.isDrag2 = -1;
			// isGoal starts true with no goal set, the same condition Update sets before it asks
			// newGoal for a destination.
			this.isGoal = true;
			this.goalNo = -1;
			this.goal = null;
			this.isGround = (this.isJump = false);
			this.shoes = 0;
			this.zombieKillCount = 0;
			this.hatNo = 0;
			this.nekoMimi = 0;
			this.headphone = 0;
			this.kickCombo = 0;
			this.targetedTeacher = -1;
			this.cafeOrder = string.Empty;
			this.cafeState = 0;
			this.sitType = 0;
			this.sleep = false;
			this.kasa = null;
			this.captureReason = -1;
			this.wantAny = -1;
			this.isWantAny = false;
			this.BloodEffect = (GameObject)Resources.Load("Eff_Blood_1");
			this.HeartEffect = (GameObject)Resources.Load("HeartEffect");
			this.GunFireEffect = (GameObject)Resources.Load("GunFire");
			this.audioSource = base.GetComponent<AudioSource>();
			this.rb = base.GetComponent<Rigidbody>();
			this.controller = base.GetComponent<CharacterController>();
			if (this.characterNo == 2 || this.type == 45 || this.type == 47)
			{
				this.restoreRagDoll(this.characterNo, true, true);
			}
			this.path = new NavMeshPath();
			this.agent = base.GetComponent<NavMeshAgent>();
			this.index = 0;
			// Everything in this block runs only for character number 2, which Update hands to
			// Player2 unless Main.Auto is on.
			if (this.characterNo == 2)
			{
				if (this.PenObject == null)
				{
					this.PenObject = Character.FindDeep(Main.CharacterObjects[2], "writing_implements01_pen");
				}
				if (this.ChalkObject == null)
				{
					this.ChalkObject = Character.FindDeep(Main.CharacterObjects[2], "chalk01_white");
				}
				if (this.PenObject && this.PenObject.active)
				{
					this.PenObject.SetActive(false);
				}
				if (this.ChalkObject && this.ChalkObject.active)
				{
					this.ChalkObject.SetActive(false);
				}
				// Models 2 and 3 get no skin renderer; other models pick a female or male mesh by
				// sex.
				if (this.model == 2 || this.model == 3)
				{
					this.skinRender = null;
				}
				else if (this.sex == 0)
				{
					this.skinRender = Character.FindDeep(base.gameObject, "f02_h_Merged").GetComponent<SkinnedMeshRenderer>();
				}
				else
				{
					this.skinRender = Character.FindDeep(base.gameObject, "m01_schoolwear_000_h").GetComponent<SkinnedMeshRenderer>();
				}
				this.trailLine = base.GetComponent<LineRenderer>();
				this.trailLine.enabled = true;
				this.trailLine.SetWidth(0.01f, 0.01f);
				// Models 0 and 1 use one bone naming searched on this object, while later models
				// use "_M", "_R" and "_L" names searched on Main.CharacterObjects[2]; the neck is
				// always searched on this object.
				if (this.model <= 1)
				{
					this.playerHead = Character.FindDeep(base.gameObject, "Head");
					this.playerTorso = Character.FindDeep(base.gameObject, "Spine");
					this.playerHipmaster = Character.FindDeep(base.gameObject, "Hips");
					this.playerRightHand = Character.FindDeep(base.gameObject, "RightHand");
					this.playerLeftHand = Character.FindDeep(base.gameObject, "LeftHand");
					this.playerNeck = Character.FindDeep(base.gameObject, "Neck");
				}
				else
				{
					this.playerHead = Character.FindDeep2(Main.CharacterObjects[2], "Head_M");
					this.playerTorso = Character.FindDeep2(Main.CharacterObjects[2], "Spine1_M");
					this.playerHipmaster = Character.FindDeep2(Main.CharacterObjects[2], "Root_M");
					this.playerRightHand = Character.FindDeep2(Main.CharacterObjects[2], "Wrist_R");
					this.playerLeftHand = Character.FindDeep2(Main.CharacterObjects[2], "Wrist_L");
					this.playerNeck = Character.FindDeep(base.gameObject, "Neck");
				}
				this.Baloon = Character.FindDeep(base.gameObject, "characterUI");
				this.Fukidasi = Character.FindDeep(this.Baloon, "FukidasiImage");
				this.FukidasiImage = Character.FindDeep(base.gameObject, "FukidasiImage").GetComponent<SpriteRenderer>();
				this.SmileImage = Character.FindDeep(base.gameObject, "SmileImage").GetComponent<SpriteRenderer>();
				this.SmileTransform = Character.FindDeep(base.gameObject, "SmileImage").transform;
				this.NamidaImage = Character.FindDeep(base.gameObject, "NamidaImage").GetComponent<SpriteRenderer>();
				this.NamidaTransform = Character.FindDeep(base.gameObject, "NamidaImage").transform;
				this.WarnImage = Character.FindDeep(base.gameObject, "WarnImage").GetComponent<SpriteRenderer>();
				this.WarnTransform = Character.FindDeep(base.gameObject, "WarnImage").transform;
				this.fukidasi = Character.FindDeep(base.gameObject, "FukidasiText").GetComponent<TextMesh>();
				this.StatusText = Character.FindDeep(base.gameObject, "StatusText").GetComponent<TextMesh>();
				this.StatusTextOutline = Character.FindDeep(base.gameObject, "StatusTextOutline").GetComponent<TextMesh>();
				this.heart = Character.FindDeep(Main.CharacterObjects[2], "HeartParticle").GetComponent<ParticleSystem>();
				this.UpdateStatusName();
				this.fukidasi.text = string.Empty;
				this.FukidasiImage.enabled = false;
				this.NamidaImage.enabled = false;
				this.SmileImage.enabled = false;
				this.WarnImage.enabled = false;
				this.Fukidasi.SetActive(false);
				this.Baloon.SetActive(true);
				// The bubble sits 0.25 above the head and 0.25 ahead: a head at (0, 1.5, 0) facing
				// +z puts it at (0, 1.75, 0.25).
				this.Baloon.transform.position = this.playerHead.transform.position + Vector3.up * 0.25f + base.transform.forward * 0.25f;
				this.mirrorCamera = GameObject.Find("School/Toilet/MirrorCamera");
				this.mirrorCamera.SetActive(false);
				this.controller.enabled = true;
				if (this.sex == 0)
				{
					// playerNo is zero-based and locker names start at 1, so playerNo 0 gives
					// "locker1"; male characters always get Menslockers/locker1.
					this.myLocker = GameObject.Find("/SCHOOL_ALL/lockers/locker" + (this.playerNo + 1));
				}
				else
				{
					this.myLocker = GameObject.Find("/SCHOOL_ALL/Menslockers/locker1");
				}
				this.gunTarget = GameObject.Find("GunTarget").transform;
				this.playerRightHandSetJoint();
				// Ten slots are made but only the first six are filled; indices 6 to 9 stay null.
				this.mobiles = new GameObject[10];
				this.mobiles[0] = GameObject.Find("/Mobiles/mountine_bike2");
				this.mobiles[1] = GameObject.Find("/Mobiles/Vespa");
				this.mobiles[2] = GameObject.Find("/Mobiles/yacht");
				this.mobiles[3] = GameObject.Find("/Mobiles/Jeep");
				this.mobiles[4] = GameObject.Find("/Mobiles/Heli");
				this.mobiles[5] = GameObject.Find("/Mobiles/Car");
				this.RIK = Character.FindDeep(base.gameObject, "RIK").transform;
				this.LIK = Character.FindDeep(base.gameObject, "LIK").transform;
				// The Game panel is switched on first because GameObject.Find cannot locate
				// children of an inactive object; it is switched off again below when the top menu
				// is showing.
				Character.SetActive(Main.canvas, "Game", true);
				this.crosshair = GameObject.Find("/Canvas/Game/crosshair").GetComponent<Image>();
				this.crosshair.enabled = false;
				this.crosshair2 = GameObject.Find("/Canvas/Game/crosshair2").GetComponent<Image>();
				this.crosshair2.enabled = false;
				this.Text = GameObject.Find("/Canvas/Game/Text").GetComponent<Text>();
				this.PanelImage = GameObject.Find("/Canvas/Game/Panel").GetComponent<Image>();
				this.PanelImage.enabled = false;
				this.ActionText = GameObject.Find("/Canvas/Game/ActionText").GetComponent<Text>();
				this.ActionText1 = GameObject.Find("/Canvas/Game/ActionText (1)").GetComponent<Text>();
				this.ActionText2 = GameObject.Find("/Canvas/Game/ActionText (2)").GetComponent<Text>();
				this.ActionStatic = GameObject.Find("/Canvas/Game/ActionStatic").GetComponent<Text>();
				this.StatusText2 = GameObject.Find("/Canvas/Game/StatusText2").GetComponent<Text>();
				this.gameMessage = GameObject.Find("/Canvas/Game/Message").GetComponent<Text>();
				this.Text.text = string.Empty;
				this.showActionText(string.Empty);
				this.showActionText1(string.Empty);
				this.showActionText2(string.Empty);
				this.showActionStatic(string.Empty);
				this.showMessage(string.Empty);
				this.messageWindow = false;
				if (Main.isTopMenu)
				{
					Character.SetActive(Main.canvas, "Game", false);
				}
				// With the ragdoll restored, the CharacterController is left on and the
				// NavMeshAgent off, so this character moves through the controller, not the agent.
				this.restoreRagDoll(this.characterNo, true, true);
				if (this.controller)
				{
					this.controller.enabled = true;
				}
				if (this.agent)
				{
					this.agent.enabled = false;
				}
			}
			// Arrays of 70 or more entries are kept with their values; a null or shorter array is
			// replaced by 70 zeros.
			if (this.type < 50 && (this.reputation == null || this.reputation.Length < 70))
			{
				this.reputation = new float[70];
				for (int i = 0; i < this.reputation.Length; i++)
				{
					this.reputation[i] = 0f;
				}
			}
			this.emotion = 0f;
			this.talkingNo = -1;
			this.nowMurder = false;
			this.nowSwing = false;
			this.deadNo = -1;
			this.murderNo = -1;
			this.reportNo = -1;
			this.goodRumorNo = -1;
			this.goodRumorPower = 0;
			this.badRumorNo = -1;
			this.badRumorPower = 0;
			this.pointTimer = 0f;
			this.ballonTalkTimer = 0f;
			this.talkTimer = 0f;
			this.mesTimer = 0f;
			this.kissTimer = 0f;
			this.ztimer = 0f;
			this.timer4 = 0f;
			this.timer3 = 5f;
			// The int overload of Random.Range gives a whole number from 10 to 29; characters
			// numbered 3 or lower start with it at 0 instead.
			this.timer2 = UnityEngine.Random.Range(10, 30);
			if (this.characterNo <= 3)
			{
				this.timer2 = 0f;
			}
			this.timer = 0f;
			// A random start between 0 and 0.4 spreads the characters' first fast ticks in Update
			// over different frames.
			this.timerFast = UnityEngine.Random.Range(0f, 0.4f);
			this.skipFlag = true;
			this.toilet03 = GameObject.Find("School/Toilet/Toilet03");
			this.speechFlag = false;
			this.routine = null;
			this.showTalkText(string.Empty);
			// Face bones are only looked up for types below 45; other types keep whatever these
			// fields held.
			if (this.type < 45)
			{
				this.jaw = Character.FindDeep(base.gameObject, "jaw");
				this.mayuLeft = Character.FindDeep(base.gameObject, "eyebrow_b_Left");
				this.mayuRight = Character.FindDeep(base.gameObject, "eyebrow_b_Right");
				this.eyeLeft = Character.FindDeep(base.gameObject, "eye_Right");
				this.eyeRight = Character.FindDeep(base.gameObject, "eye_Left");
			}
			this.drink = GameObject.Find("/SCHOOL_ALL/RESTAURANT/cold");
			this.drink2 = GameObject.Find("/SCHOOL_ALL/RESTAURANT/cold2");
			this.drink3 = GameObject.Find("/SCHOOL_ALL/RESTAURANT/cold3");
			this.drink4 = GameObject.Find("/Beach/cold");
			this.shop = GameObject.Find("/School/shop2");
			this.shakeCount = 0;
			this.stackPoint = 0;
			// The state stack holds 80 entries and stackPoint 0 marks it empty.
			this.stateStack = new Character.stateInfo[80];
			this.personalSpace();
			// Types 40, 41 and 45 start in freetime and type 47 in cafeMaid; type 54 is a zombie
			// that starts in zombie2 and other zombies start in zombie. Other types keep
			// their state and do not ask for a goal here.
			if (this.type == 40)
			{
				this.state = (int)CharacterState.freetime;
				this.newGoal();
			}
			else if (this.type == 41)
			{
				this.state = (int)CharacterState.freetime;
				this.newGoal();
			}
			else if (this.type == 47)
			{
				this.state = (int)CharacterState.cafeMaid;
				this.newGoal();
			}
			else if (this.type == 45)
			{
				this.state = (int)CharacterState.freetime;
				this.newGoal();
			}
			else if (this.type == 54)
			{
				if (this.anim)
				{
					this.anim.SetBool("Zombie", true);
				}
				this.state = (int)CharacterState.zombie2;
				this.newGoal();
			}
			else if (this.type >= 50)
			{
				if (this.anim)
				{
					this.anim.SetBool("Zombie", true);
				}
				this.state = (int)CharacterState.zombie;
				this.newGoal();
			}
			this.holdItem = null;
			this.holdItem2 = null;
			// A character already dead at start has its coroutines stopped and animator, agent and
			// controller disabled, and Update's goal branch also skips it through the isDead test.
			if (this.isDead)
			{
				base.StopAllCoroutines();
				if (this.anim)
				{
					this.anim.enabled = false;
				}
				if (this.agent)
				{
					this.agent.enabled = false;
				}
				if (this.controller)
				{
					this.controller.enabled = false;
				}
			}
		}

		/// <summary>
		/// Unity calls this every frame; everything it reads was prepared in Start.
		/// </summary>
		private void Update()
		{
			// An NPC is set up (bones, HUD bubble, looks, animation and agent on) on its first frame;
			// useLOD 1 marks it done. The state Start chose by type stays. Sounds are heard within
			// 20 of the camera.
			if (this.characterNo != 2 && this.useLOD == 0)
			{
				this.useLOD = 1;
				int startState = this.state;
				this.setupNPC(this.characterNo, true);
				this.state = startState;
				this.newGoal();
			}
			// The camera distance is refreshed each frame before any other work, so later code in
			// the frame sees the current value.
			this.distCamera = Vector3.Distance(this.cameraTransform.position, base.transform.position);
			// Timers count down while above zero.
			float dt = Time.deltaTime;
			if (this.timer4 > 0f)
			{
				this.timer4 -= dt;
			}
			if (this.kissTimer > 0f)
			{
				this.kissTimer -= dt;
			}
			// The point text, the message and the speech bubble go away when their time is up;
			// the status name comes back.
			if (this.pointTimer > 0f)
			{
				this.pointTimer -= dt;
				// Once the timer drops to zero or below, the outer test fails on later frames, so
				// this fires once: 0.01 left with a 0.016 s frame gives -0.006 and one call.
				if (this.pointTimer <= 0f)
				{
					this.UpdateStatusName();
				}
			}
			if (this.mesTimer > 0f)
			{
				this.mesTimer -= dt;
				if (this.mesTimer <= 0f)
				{
					this.showMessage(string.Empty);
				}
			}
			if (this.ballonTalkTimer > 0f)
			{
				this.ballonTalkTimer -= dt;
				if (this.ballonTalkTimer <= 0f)
				{
					this.showTalkText(string.Empty);
				}
			}
			// The talk ends on this side once the partner left it.
			if (this.isCommunicate && this.talkingNo >= 0)
			{
				// talkingNo indexes Main.Characters; the talk stays only while the partner is
				// still communicating and still points back at this characterNo.
				Character c = Main.Characters[this.talkingNo];
				if (!c.isCommunicate || c.talkingNo != this.characterNo)
				{
					this.isCommunicate = false;
					this.talkingNo = -1;
				}
			}
			if (this.characterNo == 2 && !Main.Auto)
			{
				// Player2 sets the prompts afresh each frame.
				this.showActionText(string.Empty);
				this.showActionText1(string.Empty);
				this.showActionText2(string.Empty);
				// The nearest lookable character is refreshed before Player2 runs each frame.
				this.lookableNearestNo = this.nearestNo(false, true);
				this.Player2();
			}
			else if (this.freeze || this.wait || this.isCommunicate || this.isSleep)
			{
				// Waiting, frozen, in a talk or asleep, a character stands where it is.
				this.personalSpace();
			}
			else if (!this.isDead && this.agent && this.agent.enabled)
			{
				// NPCs (and the player in auto mode) look at their goal on the fast tick, every
				// 0.4 s, and ask for the next one once they are there.
				this.timerFast -= dt;
				if (this.timerFast <= 0f)
				{
					this.timerFast = 0.4f;
					// When less than 1 unit of path remains, for example 0.6, the goal counts as
					// reached and newGoal picks the next one.
					if (this.agent.remainingDistance < 1f)
					{
						this.isGoal = true;
						this.newGoal();
					}
				}
			}
		}
	}
}
