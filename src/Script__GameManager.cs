/*
 * Holds the shared state of a Unity component that receives pointer-down and pointer-up events.
 * The state covers Inspector-assigned prefab, sprite and texture references, cached UI Text and
 * Image handles, and counters and flags for coins, boosters, levels, combat values and JSON data.
 * The only logic shown is the pause property, which ties a flag to Unity's global Time.timeScale.
 */
using UnityEngine; 
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using System.Security.Cryptography;
using System; 
using UnityEngine.UI;
using LitJson;
using UnityStandardAssets.ImageEffects;
using UnityEngine.EventSystems;

public partial class Script__GameManager : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{ 
	public float		vs_remain_time;
	public bool			isFreeVersion;
	int					recovery_level;
	public int 			total_list_count;
	public int			page_no;

	public TerrainData	terraindata;
	public GoogleAnalyticsV4 	googleAnalytics;

	MeshRenderer 	meshMountain;
	public int tipCount;

	#region Prefab Object
	/// <summary>
	/// Public GameObject fields are serialized by Unity, so these prefab slots are normally filled
	/// in the Inspector rather than at runtime.
	/// </summary>
	public GameObject objPrefabButtonNation;
	public GameObject objPrefabMessage;
	public GameObject objPrefabWarning;
	public GameObject objPrefabItemFlightList;
	public GameObject objPrefabCoin;
	public GameObject objPrefabCoinImage;
	public GameObject objPrefabPressLoading;
	public GameObject objPrefabItemUpgrade;
	public GameObject objPrefabNuclear;

	public GameObject PF_IMG_EXPLOSION;
	public GameObject PF_LEAGUE_TEAM_ITEM;
	public GameObject PF_LEAGUE_VS_ITEM;
	public GameObject PF_MISSION_ITEM;
	public GameObject PF_MYWEAPON_ITEM;
	public GameObject PF_NOTICE; 
	public GameObject PF_MYCITY_LIST_ITEM;

	public GameObject objPrefabPostBoxListItem;
	public GameObject objPrefabAttackListItem;
	public GameObject objPrefabUserItem;
	public GameObject objPrefabCityItem;
	public GameObject objPrefabCannon;
	public GameObject objPrefabMissile;
	public GameObject objPrefabMissileEnemy;
	#endregion

	public GameObject objBackGround;

	bool isNuclearWarm;
	/// <summary>
	/// Backing flag for the pause property; the setter below is the only code shown that writes it.
	/// </summary>
	bool isPause;
	/// <summary>
	/// Setting true sets Time.timeScale to 0, which freezes scaled time: Time.deltaTime reads 0 and
	/// FixedUpdate stops, while Update keeps being called. The getter returns only the stored flag,
	/// so it shows the last value set here, not the live timeScale.
	/// </summary>
	public bool pause{
		get{
			return isPause;
		}
		set{
			// A false value always restores timeScale to exactly 1, not to any scale that was
			// active before pausing.
			if (value) 
			{
				Time.timeScale = 0;
			} 
			else 
			{
				Time.timeScale = 1;
			}

			// The flag is stored after timeScale changes, so it always matches the last assignment
			// made through this property.
			isPause = value;
		}
	}

	public GameObject objPrefabSoundCoin;
	public GameObject objPrefabSoundMenuClick;

	public GameObject objEnemyTarget;
	public GameObject objAllianceTarget;

	public Vector3 nextpos;

	public bool 		isPopUp;
	public bool 		isBattle;
	public bool 		isSkyBattle;
	public bool 		isBossDie;
	public bool 		isCoinFever;
	public bool         isBooster;
    public bool         isAutoBooster;
    public string       boosterType;
    public int          nLoseCount;
    public int          nAPIErrorCount;
    public int          nBoosterTimeCount;
    public int          nBoosterCount;
    public int          nSuperBoosterCount;
    public int          nRecoveryBoosterCount;
    public float        fBoosterKnot;
	public int			nCoinFeverCount;
	public int          nCoinFeverGrow;

    /// <summary>
    /// These two Text references are static, so every instance of the class shares one value for
    /// each.
    /// </summary>
    static Text 		textDebug;
    static Text 		textNotice;

    Text				textCoin;
	Text				textCoinByWorldMap;
	Text				textIronByWorldMap;
	Text				textNPByWorldMap;
	Text				textLevelByWorldMap;
	Text				textCoinPerValue;
	Text				textCoinPerValueByWorldMap;

	Text				textLevel;
	Text				textNavy;
	Text				textNavyPerValue;
	Text				textNextLevelConditionKm;
	Text				textCurrentKnot;
	Text				textMaxKnot;

	Text				textCapacity;

	Text				textMaxDefense;
	Text				textDamage;
	Text				textDamageBase;
	Text				textAttackTerm;

	Text				textEnemyMaxDefense;
	Text				textEnemyDamage;
	Text				textEnemyDamageBase;
	Text				textEnemyAttackTerm;

	Text				textCoinFeverRemain;
	Text				textBoosterRemain;
	Text				textSuperBoosterRemain;
	Text				textRecoveryBoosterRemain;

	Text				TEXT_LEVEL_UP;
	Text				TEXT_CAPACITY_UP;
	Text				TEXT_COIN_UP;
	Text				TEXT_DEFENSE_UP;
	Text				TEXT_DAMAGE_UP;
	Text				TEXT_REWARD_UP;

	/// <summary>
	/// The array lengths in these initializers apply only until Unity deserializes the public
	/// fields, at which point the Inspector's array replaces them.
	/// </summary>
	public Sprite[]		sprWeapon= new Sprite[14];
	public Sprite[]     sprGotchya =  new Sprite[4];
	public Sprite[]     sprMissile = new Sprite[6];
	public Sprite[]		sprNation =  new Sprite[10];
	public Sprite[]     sprFlight = new Sprite[6];
	public Sprite[]		sprLeagueVIP = new Sprite[2];

	public Sprite		sprNavy = new Sprite();
	public Sprite		sprNavyStop = new Sprite();

	public Texture[]	texMountain= new Texture[10];

	Text				TEXT_BOOSTER_COUNT;
	Text				TEXT_SUPER_BOOSTER_COUNT;
	Text				TEXT_RECOVERY_BOOSTER_COUNT;

	Text				TEXT_ID_VALUE;
	Text				TEXT_TEAMNAME;

	Image				IMAGE_NAVY;
	Image				IMAGE_COIN;

	public double		fCoin;
	public ulong 		ulCoinGrowth;
	public int			nNextCoinGrowth;
	public float 		fKm;
	public int 			level;
	public string 		conquerable_count;
	public int 			nTouchCount;
	public float    	fCoinReward;
	public float 		fKnotCurrent;
	public float 		fKnotMax;
	public float 		fMountain;
	public float 		fSky;


	public float 		current_level_condition_km;
	public float 		next_level_condition_km;

	public int			nCapacityCurrent;
	public int 			nCapacityMax;
	public int 			nNextCapacityMax;

	public float 		fDamageTotal;
	public float		fFlightDamageTotal;
	public int 			nNextDamageBase;
	public int 			nDamageBase;

	public float 		fEnemyWaveTime;
	public float 		fAllieanceAttackTerm;
	public float		fAllieanceAttackTermUpgrade;
	public float		fEnemyAttackTerm;
	public string 		enemyMessage;
	public string 		autoAttack;
	public DateTime  	endTimeByBooster;

	public int 			nEnemyDefense;
	public int 			nEnemyDefenseMax;
	public int 			nEnemyDamage;

	Animator			aniBattleShip;
	public GerstnerDisplace gerstnerDisplace;

	public string 		jsonListFlightList;
	public string       jsonListFlightEnemyList;
	public string       jsonListShipLevelList;
	public string       jsonstrGameUpgradeList;
	public JsonData		jsonGameUpgradeList;
	public JsonData		jsonCombatPlaneInfo;

	/// <summary>
	/// Values are stored as object, so readers must cast each entry to its real type; reading a
	/// missing int key with the indexer throws KeyNotFoundException.
	/// </summary>
	Dictionary<int, object> userDetailList = new Dictionary<int, object>();

	/// <summary>
	/// Starts at 0 so any running accumulation begins from nothing.
	/// </summary>
	float deltaTime = 0.0f;

	public VOUserInfo voUserInfo;

	GameObject objAlliance;
	GameObject objAllianceAttackPoint1;
	GameObject objAlliancePlane;
	GameObject objCanvasBack;
	GameObject objSoundFever;
	GameObject objTextCoinFeverRemain;
	GameObject objImgNuclear;
	GameObject objImgNuclearBack;
	GameObject objImgNation;
	GameObject objEnemyShip;
	/// <summary>
	/// Ten slots are allocated here; like the other public arrays, the serialized Inspector data
	/// overrides this length.
	/// </summary>
	public GameObject[] 		objPrefabEnemyShip = new GameObject[10];
	public GameObject objTerrain;
	GameObject objPressLoading;

    Script__ObjectControl SHIP1_Script__ObjectControl;
    Script__AdmobManager script__AdmobManager;
    Script__Battle script__Battle;
    Script__Scroll SKY_Script__Scroll;


	bool isPress;
	int nCount;
	/// <summary>
	/// Holds twenty slots that stay null until filled, so a caller must fill an index before
	/// reading it.
	/// </summary>
	public string[] TIP = new string[20];

   	/// <summary>
   	/// Defaults to 1, not 0, when the scene data sets no other value.
   	/// </summary>
   	public int nJumpLevel = 1;
}
