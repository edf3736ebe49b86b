/*
 * Finds and caches the bones, animator, navigation agent and overhead speech and emote objects of
 * one NPC in the static Main.Characters / Main.CharacterObjects tables, then switches its
 * animation and pathing on or off. setupNPC picks a lookup path from the character's type code:
 * some types return right after caching their rig, while the rest first get the shared
 * speech-bubble setup. Most lookups run only while their field is still null, so a later call
 * mostly just toggles the Animator and NavMeshAgent. When a character is switched on with flag
 * true, the ordinary humanoid path and types 49 and 56 also reset the state to freetime and call
 * newGoal.
 */
using iRobi;
using UnityEngine;
using UnityEngine.UI;

namespace Yandere {
public partial class Character : MonoBehaviour {
	//---set in the inspector---
	public int characterNo;
	/// <summary>
	/// setupNPC branches on this code: 50 and 54 return right after rig setup, 45, 47, 52 and 53
	/// return after the speech UI setup, 49 and 56 use their own rig names, 48 has its own rig
	/// names before the ordinary humanoid path, and 4 or below, 40 and 41 get their pen and chalk
	/// hidden.
	/// </summary>
	public int type;
	public int sex;	//0:female 1:male
	/// <summary>
	/// Used only when sex is 0: model 0 looks for the f02 rig and model 1 for the f05 rig, and any
	/// model up to 1 takes the f02_h_Merged skin.
	/// </summary>
	public int model;
	public int playerNo;
	public int fname, lname;	//index of the family and the given name
	public int hairNo, hairColor, eyeColor, megane, cosNo;
	public bool HairReversed;
	public float height = 1.0f;	//body scale, 1:standard
	/// <summary>
	/// Child object whose Animator becomes anim; setupNPC searches for it by rig name only while
	/// this is null.
	/// </summary>
	public GameObject mecanim;

	//---components---
	public Main main;
	public Main2 main2;
	/// <summary>
	/// setupNPC enables this when flag is true and disables it when flag is false.
	/// </summary>
	public Animator anim;
	public AudioSource audioSource;
	public Rigidbody rb;
	public CharacterController controller;
	public UnityEngine.AI.NavMeshPath path;
	public UnityEngine.AI.NavMeshAgent agent;
	public Camera mainCamera;
	public Transform cameraTransform;
	public LineRenderer trailLine;
	public int useLOD;
	public float distCamera;

	//---bones---
	public GameObject playerHead, playerTorso, playerHipmaster, playerRightHand, playerLeftHand, playerNeck;
	public GameObject jaw, mayuLeft, mayuRight, eyeLeft, eyeRight;
	public Transform RIK, LIK;
	public SkinnedMeshRenderer skinRender;

	//---looks---
	public MeshRenderer myHair, myMegane, armBand;
	public SkinnedMeshRenderer myHair2;
	public GameObject myHairObj, ribbonObj;
	public int hatNo, nekoMimi, headphone, shoes;
	public bool isLongSkirt, isArmBand;

	//---speech bubble and face---
	public GameObject Baloon, Fukidasi;
	public TextMesh fukidasi, StatusText, StatusTextOutline;
	public SpriteRenderer FukidasiImage, SmileImage, NamidaImage, WarnImage;
	public Transform SmileTransform, NamidaTransform, WarnTransform;
	public ParticleSystem heart;
	/// <summary>
	/// setupNPC copies this back into the fukidasi text, so the last bubble text comes back after a
	/// re-setup.
	/// </summary>
	public string preTalkText;
	public int emotionFace;

	//---HUD (player)---
	public Text Text, ActionText, ActionText1, ActionText2, ActionStatic, StatusText2, gameMessage;
	public Image PanelImage, crosshair, crosshair2;
	public Transform gunTarget, gunfire;
	public GameObject mirrorCamera;
	public bool messageWindow, informationWindow, itemWindow, lockerWindow;
	public int informationNo;

	//---scene objects---
	public GameObject principalDesk, WayPoint3, home, spawnp, dress, ball, ball2, ball3;
	public GameObject nurse, nurse2, nurse3, nurse4, toilet03, shop, drink, drink2, drink3, drink4;
	public GameObject myLocker, myChair, myDesk;
	public GameObject PenObject, ChalkObject;
	public GameObject BloodEffect, HeartEffect, GunFireEffect;

	//---state and goal---
	public int state;
	public GameObject goal;
	public int goalNo;
	public Vector3 goalPos;
	public bool isGoal;
	stateInfo[] stateStack;
	public int stackPoint, index, shakeCount;
	public System.Collections.IEnumerator routine;
	public bool freeze, wait, isDead, isExit, sleep, isSleep, isBath, skipFlag, speechFlag;
	public float timer, timer2, timer3, timer4, ztimer, timerFast, pointTimer, ballonTalkTimer, talkTimer, mesTimer, kissTimer;
	/// <summary>
	/// setupNPC sets this to -1 whenever it turns the NavMeshAgent back on.
	/// </summary>
	public int timer5;

	//---movement---
	public bool isGround, isJump, isCrouch, isSitdown, isStateEat;
	public float ax, ay, upspeed, dropPositionY;
	public RaycastHit hit;
	public bool inPool, inWater, isSwim, inMensToilet, inWomensToilet;
	public int sitType;
	public chair pickupChair, lastSittingChair;
	public float urine;

	//---vehicles and ski---
	public GameObject[] mobiles;
	public GameObject Mobile;
	public CharacterController MobileCC;
	public int mobileNo;
	public bool isMobile, isBus, isSki;
	public string busName;
	public Rigidbody skiRb;
	public TrailRenderer skiTrail;
	/// <summary>
	/// Starts at -1 rather than the int default of 0, so it cannot be mistaken for index 0;
	/// pickupItem, isStraddle, lookableNearestNo, lover and LoveMaxNo start at -1 the same way.
	/// </summary>
	public int ridingLover = -1;

	//---items---
	public GameObject holdItem, holdItem2;
	public int isItemHave, isItemHave2;
	public GameObject pickupItemObj, triggerItemObj;
	public int pickupItem = -1;
	public buy pickupBuy;
	public Medicine pickupMed;
	public suna sunaObj;
	public Syringe syr;
	public GameObject kasa;	//umbrella
	public int weaponNo, reload, magazine;
	/// <summary>
	/// Arrays are reference types, so this holds the same array object as buy.foods, set once when
	/// the class is initialised.
	/// </summary>
	public static string[] foods = buy.foods;

	//---damage and bodies---
	public float hp = 100f, hpMax = 100f;
	public float o2 = 100f;
	public bool firstAttack, nowMurder, nowSwing;
	public int kickCombo, zombieKillCount, deadNo, murderNo, reportNo, captureReason;
	public int isDrag, isDrag2;
	public int isStraddle = -1;
	public int targetNo, targetedTeacher;

	//---talk and relations---
	public int talkingNo, lastCommunicateNo, lookTarget;
	public int lookableNearestNo = -1;
	public bool isCommunicate, isConfess, isKuji;
	public float[] reputation;
	public float emotion;
	public int lover = -1;
	public float LoveMax;
	public int LoveMaxNo = -1;
	public int HandShakeNo;
	public bool isHandShake, isHeartMoving;
	public int goodRumorNo, goodRumorPower, badRumorNo, badRumorPower;
	public int wantAny;
	public bool isWantAny;
	public string cafeOrder;
	public int cafeState, cafeTargeted;
	public int money;
	public int clubNo;	//0:none 1-9:club 100:council president 102:council

	//---words (J:Japanese E:English, b_:said by a boy)---
	public static string[] good2 = { "かわいいね", "すてきだね", "頭いいね" };
	public static string[] b_good2 = { "かわいいな", "すごいな", "やるじゃん" };
	public static string[] good2E = { "You're cute!", "You're so nice!", "You're smart!" };
	public static string[] bad2 = { "ばか", "きらい", "ださいね" };
	public static string[] bad2E = { "Stupid!", "I hate you", "You're lame" };
	/// <summary>
	/// Indexed by clubNo: slot 0 is empty for no club, and 4 gives 空手 and Karate. Only 0 to 9
	/// exist, so the council codes 100 and 102 have no entry here.
	/// </summary>
	public static string[] clubNameJ = { "", "テニス", "水泳", "ゲーム", "空手", "バスケ", "音楽", "サッカー", "料理", "園芸" };
	public static string[] clubNameE = { "", "Tennis", "Swimming", "Game", "Karate", "Basketball", "Music", "Soccer", "Cooking", "Gardening" };

	/// <summary>
	/// no2 indexes both Main.Characters and Main.CharacterObjects, and those entries must line up.
	/// flag true enables the Animator and agent, and flag false disables them. Calling it again
	/// only repeats the work whose cached fields are still null.
	/// </summary>
	public void setupNPC(int no2, bool flag) {
		// Index 2 is left out completely: no lookups, no UI and no toggling.
		if(no2 == 2) return;
		// Type 50 takes only this block. Its bones are found once, keyed on playerHead being null
		// and joint_Head existing, and it never gets the speech UI setup below.
		if(Main.Characters[no2].type == 50) {
			if(Main.Characters[no2].playerHead == null && FindDeep(Main.CharacterObjects[no2],"joint_Head")) {
				// The rig is chosen only on the first setup, and flag decides which one: true
				// looks for ZomOyaji_noRag, false tries ZomOyaji_rag and then ZomOyaji_nohead. A
				// later call with a different flag keeps the first rig.
				if(Main.Characters[no2].mecanim == null && flag) Main.Characters[no2].mecanim = FindDeep(Main.CharacterObjects[no2],"ZomOyaji_noRag");
				if(Main.Characters[no2].mecanim == null && !flag) Main.Characters[no2].mecanim = FindDeep(Main.CharacterObjects[no2],"ZomOyaji_rag");
				if(Main.Characters[no2].mecanim == null && !flag) Main.Characters[no2].mecanim = FindDeep(Main.CharacterObjects[no2],"ZomOyaji_nohead");
				Main.Characters[no2].playerHead = FindDeep(Main.CharacterObjects[no2],"joint_Head");
				Main.Characters[no2].playerTorso = FindDeep(Main.CharacterObjects[no2],"joint_Torso");
				Main.Characters[no2].playerHipmaster = FindDeep(Main.CharacterObjects[no2],"joint_HipMaster");
				Main.Characters[no2].playerRightHand = FindDeep(Main.CharacterObjects[no2],"RightHand");
				Main.Characters[no2].playerLeftHand = FindDeep(Main.CharacterObjects[no2],"LeftHand");
				Main.Characters[no2].playerNeck = FindDeep(Main.CharacterObjects[no2],"joint_Neck");
				Main.Characters[no2].skinRender = FindDeep(Main.CharacterObjects[no2],"U_Char").GetComponent<SkinnedMeshRenderer>();
				// Ties the root object's FixedJoint to the hip bone's Rigidbody. The hip bone must
				// have a Rigidbody, or GetComponent returns null and the joint is left without a
				// body.
				Main.CharacterObjects[no2].GetComponent<FixedJoint>().connectedBody = Main.Characters[no2].playerHipmaster.GetComponent<Rigidbody>();
			}
			// anim and agent are turned on only when both exist. If either is missing, nothing
			// here is enabled.
			if(flag) {
				if(Main.Characters[no2].anim == null && Main.Characters[no2].mecanim)
					Main.Characters[no2].anim = Main.Characters[no2].mecanim.GetComponent<Animator>();
				if(Main.Characters[no2].anim && Main.Characters[no2].agent) {
					Main.Characters[no2].anim.enabled = true; Main.Characters[no2].agent.enabled = true;
					Main.Characters[no2].agent.updatePosition = true; Main.Characters[no2].agent.updateRotation = true;
					Main.Characters[no2].timer5 = -1;
				}
			} else {
				// Disabling stops the animation and pathing without clearing the cached bones, so
				// a later call with flag true can restart them.
				if(Main.Characters[no2].anim) Main.Characters[no2].anim.enabled = false;
				if(Main.Characters[no2].agent) Main.Characters[no2].agent.enabled = false;
			}
			// Returning here skips the speech UI, the state reset and newGoal for this type.
			return;
		} else if(Main.Characters[no2].type == 54) {
			// Type 54 keeps its Animator on the root object. Its bones use FindDeep2 with rig
			// names like Head_M and Root_M, except Neck, which uses FindDeep.
			Main.Characters[no2].anim = Main.CharacterObjects[no2].GetComponent<Animator>();
			Main.Characters[no2].playerHead = FindDeep2(Main.CharacterObjects[no2],"Head_M");
			Main.Characters[no2].playerTorso = FindDeep2(Main.CharacterObjects[no2],"Spine1_M");
			Main.Characters[no2].playerHipmaster = FindDeep2(Main.CharacterObjects[no2],"Root_M");
			Main.Characters[no2].playerRightHand = FindDeep2(Main.CharacterObjects[no2],"Wrist_R");
			Main.Characters[no2].playerLeftHand = FindDeep2(Main.CharacterObjects[no2],"Wrist_L");
			Main.Characters[no2].playerNeck = FindDeep(Main.CharacterObjects[no2],"Neck");
			// Type 54 returns without looking at flag, so its Animator and agent are not switched
			// on or off here.
			Main.CharacterObjects[no2].GetComponent<FixedJoint>().connectedBody = Main.Characters[no2].playerHipmaster.GetComponent<Rigidbody>();
			return;
		}
		// Types 4 and below, 40 and 41 have pen and chalk props in their hierarchy; these are
		// found once and hidden at every setup.
		if(Main.Characters[no2].type <= 4 || Main.Characters[no2].type == 40 || Main.Characters[no2].type == 41) {
			if(Main.Characters[no2].PenObject == null)
				Main.Characters[no2].PenObject = FindDeep(Main.CharacterObjects[no2],"writing_implements01_pen");
			if(Main.Characters[no2].ChalkObject == null)
				Main.Characters[no2].ChalkObject = FindDeep(Main.CharacterObjects[no2],"chalk01_white");
			if(Main.Characters[no2].PenObject && Main.Characters[no2].PenObject.active) Main.Characters[no2].PenObject.SetActive(false);
			if(Main.Characters[no2].ChalkObject && Main.Characters[no2].ChalkObject.active) Main.Characters[no2].ChalkObject.SetActive(false);
		}
		// Each UI field below is looked up only while it is null. The lookups that call
		// GetComponent need the named child to exist, or the call fails on a null object.
		if(Main.Characters[no2].Baloon == null)
			Main.Characters[no2].Baloon = FindDeep(Main.CharacterObjects[no2],"characterUI");
		if(Main.Characters[no2].Fukidasi == null)
			Main.Characters[no2].Fukidasi = FindDeep(Main.Characters[no2].Baloon,"FukidasiImage");
		if(Main.Characters[no2].FukidasiImage == null)
			Main.Characters[no2].FukidasiImage = FindDeep(Main.CharacterObjects[no2],"FukidasiImage").GetComponent<SpriteRenderer>();
		if(Main.Characters[no2].SmileImage == null)
			Main.Characters[no2].SmileImage = FindDeep(Main.CharacterObjects[no2],"SmileImage").GetComponent<SpriteRenderer>();
		if(Main.Characters[no2].SmileTransform == null)
			Main.Characters[no2].SmileTransform = FindDeep(Main.CharacterObjects[no2],"SmileImage").transform;
		if(Main.Characters[no2].NamidaImage == null)
			Main.Characters[no2].NamidaImage = FindDeep(Main.CharacterObjects[no2],"NamidaImage").GetComponent<SpriteRenderer>();
		if(Main.Characters[no2].NamidaTransform == null)
			Main.Characters[no2].NamidaTransform = FindDeep(Main.CharacterObjects[no2],"NamidaImage").transform;
		if(Main.Characters[no2].WarnImage == null)
			Main.Characters[no2].WarnImage = FindDeep(Main.CharacterObjects[no2],"WarnImage").GetComponent<SpriteRenderer>();
		if(Main.Characters[no2].WarnTransform == null)
			Main.Characters[no2].WarnTransform = FindDeep(Main.CharacterObjects[no2],"WarnImage").transform;
		if(Main.Characters[no2].fukidasi == null)
			Main.Characters[no2].fukidasi = FindDeep(Main.CharacterObjects[no2],"FukidasiText").GetComponent<TextMesh>();
		if(Main.Characters[no2].StatusText == null)
			Main.Characters[no2].StatusText = FindDeep(Main.CharacterObjects[no2],"StatusText").GetComponent<TextMesh>();
		if(Main.Characters[no2].StatusTextOutline == null)
			Main.Characters[no2].StatusTextOutline = FindDeep(Main.CharacterObjects[no2],"StatusTextOutline").GetComponent<TextMesh>();
		// Type 45 skips the HeartParticle lookup, so heart can stay null for it.
		if(Main.Characters[no2].type != 45 && Main.Characters[no2].heart == null)
			Main.Characters[no2].heart = FindDeep(Main.CharacterObjects[no2],"HeartParticle").GetComponent<ParticleSystem>();
		// Refreshes the name shown in the status text now that StatusText and StatusTextOutline
		// are cached.
		Main.Characters[no2].UpdateStatusName();
		// Every emote sprite and the bubble start hidden while the characterUI root is shown, so
		// the character begins with no active emote.
		if(Main.Characters[no2].FukidasiImage != null) Main.Characters[no2].FukidasiImage.enabled = false;
		if(Main.Characters[no2].NamidaImage != null) Main.Characters[no2].NamidaImage.enabled = false;
		if(Main.Characters[no2].SmileImage != null) Main.Characters[no2].SmileImage.enabled = false;
		if(Main.Characters[no2].WarnImage != null) Main.Characters[no2].WarnImage.enabled = false;
		if(Main.Characters[no2].Fukidasi) Main.Characters[no2].Fukidasi.SetActive(false);
		if(Main.Characters[no2].Baloon) Main.Characters[no2].Baloon.SetActive(true);
		if(Main.Characters[no2].fukidasi) Main.Characters[no2].fukidasi.text = Main.Characters[no2].preTalkText;
		// Types 45, 47, 52 and 53 return after the UI setup with only their Animator and bones
		// cached. flag is not used for them, so nothing is enabled or disabled.
		if(Main.Characters[no2].type == 45) {
			Main.Characters[no2].anim = Main.CharacterObjects[no2].GetComponent<Animator>();
			Main.Characters[no2].playerHead = FindDeep2(Main.CharacterObjects[no2],"Head_M");
			Main.Characters[no2].playerTorso = FindDeep2(Main.CharacterObjects[no2],"Spine1_M");
			Main.Characters[no2].playerHipmaster = FindDeep2(Main.CharacterObjects[no2],"Root_M");
			Main.Characters[no2].playerRightHand = FindDeep2(Main.CharacterObjects[no2],"Wrist_R");
			Main.Characters[no2].playerLeftHand = FindDeep2(Main.CharacterObjects[no2],"Wrist_L");
			Main.Characters[no2].playerNeck = FindDeep(Main.CharacterObjects[no2],"Neck");
			// Only type 45 gets a gunFire transform, taken from a child found with FindDeep2.
			Main.Characters[no2].gunfire = FindDeep2(Main.CharacterObjects[no2],"gunFire").transform;
			return;
		} else if(Main.Characters[no2].type == 47 || Main.Characters[no2].type == 52 || Main.Characters[no2].type == 53) {
			Main.Characters[no2].anim = Main.CharacterObjects[no2].GetComponent<Animator>();
			Main.Characters[no2].playerHead = FindDeep2(Main.CharacterObjects[no2],"Head_M");
			Main.Characters[no2].playerTorso = FindDeep2(Main.CharacterObjects[no2],"Spine1_M");
			Main.Characters[no2].playerHipmaster = FindDeep2(Main.CharacterObjects[no2],"Root_M");
			Main.Characters[no2].playerRightHand = FindDeep2(Main.CharacterObjects[no2],"Wrist_R");
			Main.Characters[no2].playerLeftHand = FindDeep2(Main.CharacterObjects[no2],"Wrist_L");
			Main.Characters[no2].playerNeck = FindDeep(Main.CharacterObjects[no2],"Neck");
			return;
		} else if(Main.Characters[no2].type == 49 || Main.Characters[no2].type == 56) {
			if(Main.Characters[no2].mecanim == null)
				Main.Characters[no2].mecanim = FindDeep(Main.CharacterObjects[no2],"Reimu_rag");
			if(Main.Characters[no2].mecanim == null)
				Main.Characters[no2].mecanim = FindDeep(Main.CharacterObjects[no2],"Reimu_norag");
			if(Main.Characters[no2].anim == null && Main.Characters[no2].mecanim)
				Main.Characters[no2].anim = Main.Characters[no2].mecanim.GetComponent<Animator>();
			if(Main.Characters[no2].playerHead == null && FindDeep(Main.CharacterObjects[no2],"joint_Head")) {
				// skinRender is set from U_Char_0 and then set again from U_Char two lines later,
				// so the U_Char lookup is the one that stays.
				Main.Characters[no2].skinRender = FindDeep(Main.CharacterObjects[no2],"U_Char_0").GetComponent<SkinnedMeshRenderer>();
				Main.Characters[no2].playerHead = FindDeep(Main.CharacterObjects[no2],"joint_Head");
				Main.Characters[no2].playerTorso = FindDeep(Main.CharacterObjects[no2],"joint_Torso");
				Main.Characters[no2].playerHipmaster = FindDeep(Main.CharacterObjects[no2],"joint_HipMaster");
				Main.Characters[no2].playerRightHand = FindDeep(Main.CharacterObjects[no2],"RightHand");
				Main.Characters[no2].playerLeftHand = FindDeep(Main.CharacterObjects[no2],"LeftHand");
				Main.Characters[no2].skinRender = FindDeep(Main.CharacterObjects[no2],"U_Char").GetComponent<SkinnedMeshRenderer>();
				Main.Characters[no2].playerNeck = FindDeep(Main.CharacterObjects[no2],"joint_Neck");
				Main.CharacterObjects[no2].GetComponent<FixedJoint>().connectedBody = Main.Characters[no2].playerHipmaster.GetComponent<Rigidbody>();
			}
			if(flag) {
				// As for type 50, anim and agent are enabled only when both exist. The state reset
				// and newGoal below run either way.
				if(Main.Characters[no2].anim && Main.Characters[no2].agent) {
					Main.Characters[no2].anim.enabled = true; Main.Characters[no2].agent.enabled = true;
					Main.Characters[no2].agent.updatePosition = true; Main.Characters[no2].agent.updateRotation = true;
					Main.Characters[no2].timer5 = -1;
				}
				// state is reset to freetime before newGoal, so the goal is picked from the base state.
				Main.Characters[no2].state = (int)CharacterState.freetime;
				Main.Characters[no2].newGoal();
			} else {
				if(Main.Characters[no2].anim) Main.Characters[no2].anim.enabled = false;
				if(Main.Characters[no2].agent) Main.Characters[no2].agent.enabled = false;
			}
			return;
		}
		// Ordinary humanoids: the first name found wins, checked in order. Type 48 tries furyo_rag
		// before furyo_norag, while the sex and model rigs try noRag first. For example, sex 0
		// with model 1 that has only f05_h_rag ends on the fourth lookup.
		if(Main.Characters[no2].mecanim == null && Main.Characters[no2].type == 48)
			Main.Characters[no2].mecanim = FindDeep(Main.CharacterObjects[no2],"furyo_rag");
		if(Main.Characters[no2].mecanim == null && Main.Characters[no2].type == 48)
			Main.Characters[no2].mecanim = FindDeep(Main.CharacterObjects[no2],"furyo_norag");
		if(Main.Characters[no2].mecanim == null && Main.Characters[no2].sex == 0 && Main.Characters[no2].model == 0)
			Main.Characters[no2].mecanim = FindDeep(Main.CharacterObjects[no2],"f02_h_noRag");
		if(Main.Characters[no2].mecanim == null && Main.Characters[no2].sex == 0 && Main.Characters[no2].model == 0)
			Main.Characters[no2].mecanim = FindDeep(Main.CharacterObjects[no2],"f02_h_rag");
		if(Main.Characters[no2].mecanim == null && Main.Characters[no2].sex == 0 && Main.Characters[no2].model == 1)
			Main.Characters[no2].mecanim = FindDeep(Main.CharacterObjects[no2],"f05_h_noRag");
		if(Main.Characters[no2].mecanim == null && Main.Characters[no2].sex == 0 && Main.Characters[no2].model == 1)
			Main.Characters[no2].mecanim = FindDeep(Main.CharacterObjects[no2],"f05_h_rag");
		if(Main.Characters[no2].mecanim == null && Main.Characters[no2].sex == 1)
			Main.Characters[no2].mecanim = FindDeep(Main.CharacterObjects[no2],"m01_h_noRag");
		if(Main.Characters[no2].mecanim == null && Main.Characters[no2].sex == 1)
			Main.Characters[no2].mecanim = FindDeep(Main.CharacterObjects[no2],"m01_h_rag");
		// anim stays null when no rig name matched; the flag block then skips the Animator reset
		// but still turns the agent on.
		if(Main.Characters[no2].anim == null && Main.Characters[no2].mecanim != null)
				Main.Characters[no2].anim = Main.Characters[no2].mecanim.GetComponent<Animator>();
		// The rest of the bone setup runs once, only when no head is cached yet and a Head bone
		// exists in the hierarchy.
		if(Main.Characters[no2].playerHead == null && FindDeep(Main.CharacterObjects[no2],"Head")) {
			Main.Characters[no2].playerHead = FindDeep(Main.CharacterObjects[no2],"Head");
			if(Main.Characters[no2].type == 4) {
				// Because this block runs only while playerHead is null, each type 4 character
				// gets one hairband, loaded from Resources and placed 0.014 units up from the head
				// bone's origin.
				GameObject obj = (GameObject)Instantiate(Resources.Load("Hairband"),Vector3.zero,Quaternion.identity);
				obj.transform.SetParent(Main.Characters[no2].playerHead.transform);
				obj.transform.localPosition = new Vector3(0,0.014f,0);
				obj.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
			}
			Main.Characters[no2].playerTorso = FindDeep(Main.CharacterObjects[no2],"Spine");
			Main.Characters[no2].playerHipmaster = FindDeep(Main.CharacterObjects[no2],"Hips");
			Main.Characters[no2].playerRightHand = FindDeep(Main.CharacterObjects[no2],"RightHand");
			Main.Characters[no2].playerLeftHand = FindDeep(Main.CharacterObjects[no2],"LeftHand");
			Main.Characters[no2].playerNeck = FindDeep(Main.CharacterObjects[no2],"Neck");
			Main.CharacterObjects[no2].GetComponent<FixedJoint>().connectedBody = Main.Characters[no2].playerHipmaster.GetComponent<Rigidbody>();
			// Female models above 1 get no skinRender from this block.
			if(Main.Characters[no2].sex == 0 && Main.Characters[no2].skinRender == null && Main.Characters[no2].model <= 1)
				Main.Characters[no2].skinRender = FindDeep(Main.CharacterObjects[no2],"f02_h_Merged").GetComponent<SkinnedMeshRenderer>();
			if(Main.Characters[no2].sex == 1 && Main.Characters[no2].skinRender == null)
				Main.Characters[no2].skinRender = FindDeep(Main.CharacterObjects[no2],"m01_schoolwear_000_h").GetComponent<SkinnedMeshRenderer>();
			// The hair is set up from the target's own hair, eye, glasses and costume fields.
			// myHairMeganeSetup is then called on the target after setupHair.
			main.setupHair(no2,Main.Characters[no2].hairNo,Main.Characters[no2].HairReversed,Main.Characters[no2].hairColor,Main.Characters[no2].eyeColor,Main.Characters[no2].megane,Main.Characters[no2].cosNo);
			Main.Characters[no2].myHairMeganeSetup();
		}
		if(flag) {
			if(Main.Characters[no2].anim) {
				Main.Characters[no2].anim.enabled = true;
				// Clears the aim, sitting, crouch and apprehended flags and sets speed to 0, so
				// the re-enabled Animator does not go back into a pose left from before.
				Main.Characters[no2].anim.SetBool("Aim",false);
				Main.Characters[no2].anim.SetBool("AimP",false);
				Main.Characters[no2].anim.SetBool("SitDown",false);
				Main.Characters[no2].anim.SetBool("SitDown2",false);
				Main.Characters[no2].anim.SetBool("Crouch",false);
				Main.Characters[no2].anim.SetBool("APPREHENDED",false);
				Main.Characters[no2].anim.SetFloat("speed",0);
			}
			// The agent is re-enabled with both position and rotation driven by navigation, and
			// timer5 is set to -1 as in the other branches.
			if(Main.Characters[no2].agent) {
				Main.Characters[no2].timer5 = -1;
				Main.Characters[no2].agent.enabled = true;
				Main.Characters[no2].agent.updatePosition = true; Main.Characters[no2].agent.updateRotation = true;
			}
			// isCrouch is cleared to match the Crouch bool reset above.
			Main.Characters[no2].isCrouch = false;
			if(no2 != 2 || Main.Auto) {
				// The goal is again chosen starting from freetime, whatever the character was
				// doing before.
				Main.Characters[no2].state = (int)CharacterState.freetime;
				Main.Characters[no2].newGoal();
			}
		} else {
			// Only the Animator and agent are switched off. Bones, UI references, state and goal
			// stay as they are.
			if(Main.Characters[no2].anim) Main.Characters[no2].anim.enabled = false;
			if(Main.Characters[no2].agent) Main.Characters[no2].agent.enabled = false;
		}
	}
}
}
