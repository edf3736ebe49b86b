using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Advertisements;

namespace Yandere {
public partial class Main : MonoBehaviour {

	/// <summary>
	/// Unity does not serialize private fields without an attribute, so this and the other private
	/// references never come from the inspector and must be assigned in code.
	/// </summary>
	private Main2 main2;

	//---for weather---
	public int whether; //0:morning 1:sunny 2:zokei 3:rainy
	public Material rainSkyBox;
	public GameObject whether1;
	public GameObject whether2;

	//---for SE---
	public AudioClip SoundEffect;			//0:shutter 
	/// <summary>
	/// Each clip's suffix matches the number in its comment, and the unsuffixed SoundEffect field
	/// is number 0.
	/// </summary>
	public AudioClip SoundEffect1;			//1:blood spurt gushing
	public AudioClip SoundEffect2;			//2:ghost attack voice
	public AudioClip SoundEffect3;			//3:DoorShut
	public AudioClip SoundEffect4;			//4:powerOn
	public AudioClip SoundEffect5;			//5:tensaiTeleport
	public AudioClip SoundEffect6;			//6:spark
	/// <summary>
	/// Slot 7 keeps its place in the numbering even though its comment says it is not used as a
	/// sound effect.
	/// </summary>
	public AudioClip SoundEffect7;			//7:cat (not for se, but mesh)
	public AudioClip SoundEffect8;			//8:vacuum
	public AudioClip SoundEffect9;			//9:shutter
	public AudioClip SoundEffect10;			//10:epsiron tekirei (zoom accuracy ceremony)
	public AudioClip SoundEffect11;			//11:hora(chinkonkyou)
	public AudioClip SoundEffect12;			//12:matsu
	public AudioClip SoundEffect13;			//13:sogu
	public AudioClip SoundEffect14;			//14:chinoro
	public AudioClip SoundEffect15;			//15:cat on week
	public AudioClip SoundEffect16;			//16:panel'
	public AudioClip SoundEffect17;			//17:microwave
	public AudioClip SoundEffect18;			//18:ice cube
	public AudioClip SoundEffect19;			//19:washer
	public AudioClip SoundEffect20;			//20:coffee
	public AudioClip SoundEffect21;			//21:satsuki shoot 
	public AudioClip SoundEffect22;			//22:bsu head shot
	public AudioClip SoundEffect23;			//23:Satsuki kisu
	public AudioClip SoundEffect24;			//24:hammering
	public AudioClip SoundEffect25;			//25:SFX 2 
	public AudioClip SoundEffect26;			//26:SFX 3
	public AudioClip SoundEffect27;			//27:SFX 4
	public AudioClip SoundEffect28;			//28:hand in desk
	public AudioClip SoundEffect29;			//29:InkJet
	public AudioClip SoundEffect30;			//30:UVLight
	public AudioClip SoundEffect31;			//31:new kantanMusic
	public AudioClip SoundEffect32;			//32:new kantanmusic sogu
	public AudioClip SoundEffect33;			//33:clock
	public AudioClip SoundEffect34;			//34:VendingToilet
	public AudioClip SoundEffect35;			//35:VendingCafeteria
	public AudioClip SoundEffect36;			//36:liftsound
	public AudioClip SoundEffect37;			//37:Timer_Bell
	public AudioClip SoundEffect38;			//38:kyokuri execution se

	//---for LODMESH(ghosts)
	public Mesh LODMESH;  		//female
	public Mesh LODMESH_L;		//male
	public Material LODFaceMat;

	//---Attack Timer-- any animation must take 5 seconds or less
	public float attackTimer;
	public bool inAttack;
	public bool FirstAttack;

	//---OtherStatuses
	public static bool iOS;
	public bool loadComplete;
	public static bool isTopMenu;
	public static bool setupWindow;
	public static bool missionWindow;
	public static bool pause;
	public static bool isDebug;
	public static bool isGunUse;
	public bool noZombie;

	//---language
	public static int Lang;//0:Japanese, 1:English, 2:Spanish
	/// <summary>
	/// These flags sit next to Lang, which uses 0 to 2, so any code that changes one should keep
	/// the others matching.
	/// </summary>
	public static bool English;
	public static bool Spanish;

	//---axis (0:VR left 1:VR right 2:JoyStick left(Right hand) 3:JoyStick right(Left hand))
	public static int axis;

	//---VR mode (0:Not VR mode 1:VR mode) / VR is not available now
	public static int vr;

	//---footstep volume
	public static int footStep;

	public Joystick _joystickL;
	public JoystickR _joystickR;
	public Joypad _joypadA;
	public Joypad _joypadB;
	public Joypad _joypadX;
	public Joypad _joypadY;
	public Joypad _joypadL;
	public Joypad _joypadR;

	public Material[] hairMaterials;
	public Material[] NakahairMaterials;
	public Material[] hair01;
	public Material[] hair02;
	public Material[] hair03;
	public Material[] hair04;
	public Material[] hair05;
	public Material[] hair06;
	public Material[] costuneMaterials;
	public Material[] faceMaterials;
	public Material[] maleHairFace;
	public Material[] maleHair02;
	public Material[] maleCos;
	public Mesh[] maleMesh;
	public Mesh[] humanoidMeshes;
	public Mesh[] humanoidMeshesLOD;
	public Mesh[] humanoidMeshesLOD2;
	public Mesh[] humanoidMeshes2;//ForSpawnGirl3 for no armband
	public Material[] syringeMat;
	public static string uuid;

	/// <summary>
	/// Static lists start out null, so each one has to be created before the first Add, or that
	/// call throws. Being static, they also keep their contents across scene loads and must be
	/// cleared by hand.
	/// </summary>
	public static List<GameObject> CharacterObjects;
	public static List<Character> Characters;

	public static List<GameObject> home;
	public static List<GameObject> mission;
	public int chIndex;

	public GameObject spawnPos;
	public GameObject spawnPos2;
	public GameObject spawnP;

	/// <summary>
	/// A static reference to a scene object outlives the scene. Once the object is destroyed,
	/// Unity's overloaded equality reports it as null even though the field still holds the
	/// reference, so it has to be reassigned after a reload.
	/// </summary>
	public static GameObject busStop;

	public static bool isGameOver;

	public GameObject ClockLong;
	public GameObject ClockShort;
	public GameObject[] ClockLong2;
	public GameObject[] ClockShort2;
	public Material skyboxMorning;	//0
	public Material skyboxDay;		//1
	public Material skyboxEvening;	//2
	public Material skyboxNight;	//3

	public static int zomCount;
	public static int stuCount;
	public static int teaCount;
	public static int polCount;
	public static int visibleCount;//number of NPC on screen
	public static int renderCount;
	public static int meshAnimatorCount;

	public AudioSource audioSource;
	public AudioSource audioSource2;

	private Text StatusText;
	private float talkEraseTimer;

	/// <summary>
	/// A static array with no initializer is null until it is allocated, so it needs a size before
	/// anything is read or written.
	/// </summary>
	public static bool[] startStudy;

	public static int shopperNo;//買物客の数
	public static int nurseNo;

	public static List<GameObject> bodyParts;

	private Rigidbody rb;

	//---forempty body---
	public bool isZombie;
	public int BGMmode;	//0:normal BGM 1:SFX 2:devil 3:SDrinks

	//---attack point for cat--- 
	public GameObject[] points;

	//---cat---
	public static int isCat;

	//---armBand---
	public Material[] armBands;

	//---for case 
	private Character ActiveCharacter;

	public static int humanKillerCount;

	public static int mesure1;
	public static int mesure2;

	public incinerator incinerator;
	public float paintTimer;//for graffiti with spray

	public static int teacherKillCount;
	public Material black;
	public GameObject liftStart;
	public GameObject liftGoal;

	//---rain
	public static ParticleSystem RainInner;
	public static ParticleSystem RainOuter;
	public Material[] snowMaterials;

	//----zombie head---
	public GameObject zomHead;
	public Image PanelImage;

	//---Radio
	public int playMusic;
	public int zanKnife;

	//---smartPhone
	public Image SmartPhoneFrame;
	private int preHour;
	public Image ScopeFrame;
	public int state; //0:afterschool 1:during school
	public int day;	//0:Monday 1:Tuesday 2:Wednesday 3:Thursday 4:Friday 5:Saturday 6:Sunday

	public float datetime;
	public float timeSchedule;

	//---toilet position---
	public static GameObject Toilet01Pos;
	public static GameObject Toilet02Pos;
	public static int Toilet01;
	public static int Toilet02;

	//---destination for TestCharacter
	public static GameObject[] waypoint;
	/// <summary>
	/// These seat arrays are static and unallocated here, so whatever allocates them decides their
	/// length and the valid seat indices.
	/// </summary>
	public static int[] FreeSeats;//0:Not sitting 1:sitting on the chair
	public static int[] sittingSeat;
	public static GameObject[] freeSeat;//ForStudents-> ForNPC(all)
	public static List<GameObject> studentChair;

	//---canvas that is invisible in student school---
	public static GameObject canvas;

	public GameObject subCamera;

	//---AD & AppRate---
	public bool isAdOK;
	public float appTime;
	public UnityAdsScript ads;
	public AdMob admob;

	//---for unknown
	public bool unknown;//連続殺人犯フラグ

	//---ハッシュテーブル---
	private Hashtable hensu;

	//---FPS
	private GameObject[] houses;
	public int[] leaders;

	/// <summary>
	/// Both values start at zero, so any time check against nextTime is already due on the first
	/// frame.
	/// </summary>
	private int frameCount = 0;
	private float nextTime = 0;
	private Text fpsText;
	private Text text;
	private Light sun;

	//TextureDecal
	public Texture2D Decal;
	public GameObject shadow;

	//---for cafeteria---
	public GameObject[] CafeChair;
	public GameObject[] CafeFood;
	public bool isSniper;

	//---御神籤
	public int kujiNumber;//御神籤の現在の値
	private int kujiWish;
	private int kujiLove;
	private int kujiStudy;
	private int kujiMoney;

	public int reimuNo;
	public int kujiLevel;

	//---weather---
	public float weatherTimer;

	/// <summary>
	/// This is a compile-time constant, so changing it means rebuilding rather than editing a value
	/// in the inspector.
	/// </summary>
	private const int maxPlayer = 70;

	//---setup時のパラメータ読み込み用---
	public envData environment;
	public envData env2;

	//---mission data---
	public missionData mis1;

	private PlayerData PlayerDataOne;
	private PlayerData PlayerDataTwo;
	private user2 PlayerDataExtraOne;
	private user2 PlayerDataExtraTwo;

	//---canvasのロード---
	private GameObject Prefab1;
	private GameObject Prefab2;
	private GameObject pf2m;
	private GameObject pf2s;
	private GameObject Prefab3;
	private GameObject Prefab4;
	private GameObject Prefab5;
	private GameObject Prefab6;
	private GameObject Prefab7;

	//---spawnポイント---
	private GameObject Spawn;
	private GameObject Spawn2;
	private GameObject SpawnZ;
	private GameObject SpawnZ2;
	public GameObject SpawnZ3;
	public bool spawnZ3flag;

	//---MobileView---
	private GameObject MobileView;

	//---MobileNameField---
	private GameObject PlayerNameField;
	private GameObject LoverNameField;
	private Text GreenTimerText;

	public InputField ChatNameField;
	private InputField ChatTextField;

	public InputField GhostNameField;

	//---chat---
	private Text ChatText;
	private string preChatText;

	//---for setup---
	private  string[,] timeLine;//only day0
	private  int[] timeLineIndex;

	//---Item Lock use---
	public Image[] LockItems;
	public Sprite UnLockSprite;
	public Sprite LockSprite;

	//---安全地帯---
	public float safeTimer;

	//---ネット幽霊用---
	public GameObject[] netGhost;
	/// <summary>
	/// Public arrays are sized and filled in the inspector, so their lengths depend on the scene
	/// rather than on this class.
	/// </summary>
	public TextMesh[] netGhostName;

	/// <summary>
	/// Unlike the public netGhostName array, this private copy is not serialized and has to be
	/// filled in code.
	/// </summary>
	private TextMesh[] netGhostName2;

	public int[] netGhostIsItemHave;

	//cmdで使う
	private IEnumerator chatRoutine;
	private IEnumerator ghostRoutine;
	private IEnumerator cmdRoutine;
	private int KakuninMode;
	private int KakuninVAR;

	//---player's slot, auto mode, blood, class layout---
	public int playerNo = 2;
	public static bool Auto;
	public static bool BloodOk = true;
	public static int classMax = 3;//classes; their teachers start at TeacherStartNo
	public static int TeacherStartNo = 60;//+classMax+1:principal +classMax+4:stall

	//---name tables (Character.fname indexes the family names, lname the given names)---
	public string[] fnames = new string[] { "佐藤", "鈴木", "高橋", "田中", "伊藤", "渡辺", "山本", "中村", "小林", "加藤", "吉田", "山田", "佐々木", "山口", "松本", "井上", "木村", "林", "清水", "山崎" };
	public string[] fnamesE = new string[] { "Sato", "Suzuki", "Takahashi", "Tanaka", "Ito", "Watanabe", "Yamamoto", "Nakamura", "Kobayashi", "Kato", "Yoshida", "Yamada", "Sasaki", "Yamaguchi", "Matsumoto", "Inoue", "Kimura", "Hayashi", "Shimizu", "Yamazaki" };
	public string[] lnames = new string[] { "さくら", "ゆい", "あおい", "ひな", "めい", "りこ", "みお", "ことね", "ゆな", "かのん", "はるか", "みさき", "あかり", "ななみ", "まい", "えみ", "ちひろ", "さき", "りな", "あや" };
	public string[] lnamesE = new string[] { "Sakura", "Yui", "Aoi", "Hina", "Mei", "Riko", "Mio", "Kotone", "Yuna", "Kanon", "Haruka", "Misaki", "Akari", "Nanami", "Mai", "Emi", "Chihiro", "Saki", "Rina", "Aya" };

	//---hat prefabs under Resources/hats/---
	public string[] hats = new string[] { "XmasHat", "PoliceCap" };

	//---phone camera: the last shot's file---
	private string lastCapture;

	private Coroutine snowRoutine;
}
}
