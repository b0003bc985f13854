/*
 * Tracks one unit's lives (count) and its defense within the current life, shows both through a
 * count label and an energy bar, and plays hit, shake and death effects. damage is the entry
 * point. It shakes the unit, spawns hit effects on alternate hits and shows floating text through
 * the game manager. It then lowers defense, and when defense runs out it refills defense and
 * spends a life. When no lives remain, die reports the loss, either as a boss death, as the SHIP1
 * defeat, or as a coin reward for an enemy plane, and it deactivates ordinary units after their
 * death animation. The property setters keep the label and bar in step with the private fields.
 */
using UnityEngine;
using System.Collections;

using System;
using System.Collections.Generic;
using LitJson;

using UnityEngine.UI;

public class Script__ObjectControl : MonoBehaviour {
	public bool isBoss = false;
	public bool isDie = false;
	public bool isShake = false;

	//=> game object
	public GameObject objEnergyBar;				// => objEnergyBar
	public GameObject objFlightMenu;			// => 비행기 메뉴

	//=> text
	public Text textCount;						// => haves
	
	//=> fill
	public EnergyBar energyBar;					// => energy
	public Animator animator;					// => animator
	
	//=> value
	public string type;
	public int nNextDefenseMax = 0;
	public int nDamage = 0;
	public float fAutoAttackTerm;				// => 자동공격 추가딜레이

	// => variable
	private int nCount = 0;						// => count
	/// <summary>
	/// Defense left in the current life; when it reaches zero or below, the unit loses a life.
	/// </summary>
	private int nDefense = 0;					// =>
	/// <summary>
	/// The value defense is refilled to when a life is lost; it is also the energy bar's maximum.
	/// </summary>
	private int nDefenseMax = 0;				// =>
		
	//=> Explosion prefab
	public GameObject objPrefabExplosion1;
	public GameObject objPrefabExplosion2;
	public GameObject objPrefabSoundHit1;
	
	//=> Effect variables
	private int framesBeforeNextHit = 1;
	/// <summary>
	/// Counts hits rather than frames. With framesBeforeNextHit at 1, the 1st, 3rd, 5th and later
	/// odd calls of damage spawn the sound and explosion, and the calls in between only decrement
	/// this.
	/// </summary>
	private int currentHitframe = 0;
	
	//=> Script
	private Script__GameManager script__GameManager;

	/// <summary>
	/// Holds upgrade values and levels under keys named "&lt;field&gt;_value" and
	/// "&lt;field&gt;_level". Script__UgradeItem writes them after finding this object by its type
	/// name.
	/// </summary>
	public Dictionary<string, int> hashUpgradeList = new Dictionary<string, int>();


	//=> get
	public int count {
		get {
			return nCount;
		}
		
		// Every assignment, including the decrement in damage, rewrites the count label through
		// syncTextCount.
		set {
			nCount = value;

			// => sync
			syncTextCount ();
		}
	}
	
	//=> get
	public int defense {
		get {
			return nDefense;
		}
		
		// Assigning defense or defenseMax refreshes the energy bar. Writing nDefense directly, as
		// OnDisable does, leaves the bar unchanged.
		set {
			nDefense = value;
			
			// => sync
			syncEnergyBar();
		}
	}
	
	//=> get
	public int defenseMax {
		get {
			return nDefenseMax;
		}
		
		set {
			nDefenseMax = value;
			
			// => sync
			syncEnergyBar();
		}
	}

	// Awake()
	void Awake() {
		// The unit starts with one life, and the setter already pushes that value to the label.
		count = 1;
		isBoss = false;
		isDie = false;

		this.syncEnergyBar();
	}


	void OnEnable() {
		this.isShake = false;
		this.isDie = false;
		this.isBoss = false;

		// GameObject.Find looks up an active object by this object's own name. Unscaled update
		// mode keeps the animator running when Time.timeScale changes.
		this.animator = GameObject.Find(this.gameObject.name).gameObject.GetComponent<Animator>();
		this.animator.updateMode = AnimatorUpdateMode.UnscaledTime;

		this.syncEnergyBar();


		// Invoke("로직을 실행할 함수", 처음 실행할 대기시간, 반복 주기)
		if(this.gameObject.name == "F22" || this.gameObject.name == "B52") {
			// Only objects named F22 or B52 regenerate. recovery first runs 1 second after the
			// object is enabled and then runs every second.
			InvokeRepeating("recovery", 1, 1);
		}
	}

	//=> Start()
	// Use this for initialization
	void Start() {

		// obj 초기화
		this.objFlightMenu = GameObject.Find ("Canvas").gameObject.transform.FindChild ("Panel4").gameObject.transform.FindChild ("SCROLL_VIEW").gameObject.transform.FindChild ("LIST_FLIGHT").gameObject;
		
		this.isShake = false;		
		this.isDie = false;


		//=> set script
		this.script__GameManager = GameObject.Find ("GameManager").GetComponent<Script__GameManager>();		
		this.animator = GameObject.Find(this.gameObject.name).gameObject.GetComponent<Animator>();
		this.animator.updateMode = AnimatorUpdateMode.UnscaledTime;


		//=> init text
		this.syncTextCount ();

		//=> set energy
		this.syncEnergyBar();
	}
	
	/// <summary>
	/// Marks the unit dead and zeroes both defense fields without going through the setters, so the
	/// energy bar keeps its last values until the next sync.
	/// </summary>
	void OnDisable() {
		this.isDie = true;

		nDefense = 0;
		nDefenseMax = 0;
	}

	
	//=> shot 
	public void damage(int nDamage, GameObject objHit) {
		
		// Hits on a dead unit are ignored, including hits that arrive during the 1.4-second death
		// animation, because die sets isDie first.
		if(!this.isDie){

			//=> shake
			StartCoroutine(Shake());

			//=> explosion 
			if(currentHitframe == 0)
				{
					GameObject objHitSound = Instantiate(objPrefabSoundHit1, transform.position, transform.rotation) as GameObject;
					// The hit sound's volume is read from the explosion volume slider in the
					// settings popup on every spawned hit, and the sound is parented under SOUND.
					objHitSound.GetComponent<AudioSource>().volume = GameObject.Find("PANEL_POPUP").gameObject.transform.FindChild("PANEL_SETTING").gameObject.transform.FindChild("SLIDER_VOLUME_EXPLOSION").GetComponent<Slider>().value;
					objHitSound.transform.parent = GameObject.Find(("SOUND")).transform;
					
					//=> wait
					Destroy(objHitSound, 0.8f);

					
					// The explosion spawns at objHit's position, not at this unit. Both effects
					// are destroyed after 0.8 seconds.
					GameObject objHitExplosion = Instantiate(objPrefabExplosion1, objHit.transform.position, Quaternion.identity) as GameObject;
					
					//=> wait
					Destroy(objHitExplosion, 0.8f);
					
					currentHitframe = framesBeforeNextHit;
				}
				else
				{
					currentHitframe--;
				}

			// Units tagged ALLIANCE show red DAMAGE text, with its offset and direction depending
			// on whether the parent is ALLIANCE_PLANE. All other units show green ATTACK text,
			// placed according to whether the parent is ENEMY_PLANE.
			if(this.gameObject.tag == "ALLIANCE") {
				if(this.gameObject.transform.parent.name == "ALLIANCE_PLANE") {
					Vector3 vLocation = new Vector3(-205f, 0f, 0f);
					this.script__GameManager.text(vLocation, "DAMAGE " + nDamage, Color.red, "DOWN");
				}
				else {
					Vector3 vLocation = new Vector3(-185f, 0f, 0f);
					this.script__GameManager.text(vLocation, "DAMAGE " + nDamage, Color.red, "UP");
				}
			}
			else if(this.gameObject.transform.parent.name == "ENEMY_PLANE") {
				Vector3 vLocation = new Vector3(200f, 0f, 0f);
				this.script__GameManager.text(vLocation, "ATTACK " + nDamage, Color.green, "DOWN");
			}
			else {
				Vector3 vLocation = new Vector3(50f, 0f, 0f);
				this.script__GameManager.text(vLocation, "ATTACK " + nDamage, Color.green, "UP");
			}
			
			
			//=> minus defense
			defense = defense - nDamage;
			
			//=> if count is 0
			if(nDefense <= 0) {
				//=> init defense
				defense = nDefenseMax;

				//=> count--
				count = nCount-1;
				
				// By this point a depleted defense has been refilled and one life spent. For
				// example, defense 30 hit for 50 drops to -20 and is then refilled to the maximum,
				// so the extra 20 does not carry over, and count goes from 2 to 1. For a unit
				// under ALLIANCE_PLANE whose flight menu entry has its auto-buy toggle on, one
				// replacement is bought.
				if(this.gameObject.transform.parent.name == "ALLIANCE_PLANE") {

					if(objFlightMenu.gameObject.transform.FindChild("MENU_" + this.gameObject.name) != null) {
						if(objFlightMenu.gameObject.transform.FindChild("MENU_" + this.gameObject.name).gameObject.transform.FindChild("TOGGLE_AUTO_BUY").gameObject.GetComponent<Toggle>().isOn) {
							this.script__GameManager.autoBuyFlight(this.gameObject.name, 1);
						}
					}

				}
			}
			
			
			//=> game over
			if(nCount <= 0) {
				
				//=> 생명력 초기화
				defense = 0;

				//=> 주금
				StartCoroutine(die());
			}
		}
	}
	
	//=> die 
	IEnumerator die() {
		// Started from damage once count is 0 or below. Setting isDie first blocks further damage
		// and stops syncEnergyBar from showing the bar again.
		this.isDie = true;

		//=> hidden energy bar
		objEnergyBar.SetActive(false);

		//=> explosion 
		GameObject objExplosion2 = Instantiate(objPrefabExplosion2, gameObject.transform.position, Quaternion.identity) as GameObject;
		
		//=> wait
		Destroy(objExplosion2, 0.8f);
		
		//=> boss die
		if(this.isBoss) {
			// The branches are exclusive. A boss only notifies the manager, and SHIP1 runs the
			// defeat flow. Only the remaining units play the die animation and are deactivated.
			this.script__GameManager.bossDie();
		}
		else if(this.gameObject.name == "SHIP1") {
			// fKm becomes the midpoint of the current and next level distance conditions; for
			// example, 100 and 200 give 150.
			this.script__GameManager.nLoseCount += 1;
	
			// => 평균거리
			this.script__GameManager.fKm = (this.script__GameManager.current_level_condition_km + this.script__GameManager.next_level_condition_km) * 0.5f;

			//=> popup
			this.script__GameManager.isPopUp = true;
			GameObject.Find("Canvas").gameObject.transform.FindChild ("PANEL_DEFEAT").gameObject.SetActive (true);

			//=> auto close
			if("1" == this.script__GameManager.autoAttack) {
				// When autoAttack is "1", the defeat panel closes itself after 2 seconds through
				// autoDefeatClose.
				Invoke("autoDefeatClose", 2f);
			}
		}
		else {
			//=> add coint
			if(this.gameObject.transform.parent.gameObject.name == "ENEMY_PLANE") {
				// The reward is 100 times ulCoinGrowth, scaled by enemy type through float and
				// rounded to a whole number. For example, ulCoinGrowth 3 gives 300, and a MIG29
				// earns 375. Enemy names not listed keep the base amount.
				UInt64 rewardCoin = this.script__GameManager.ulCoinGrowth * 100;

				if(this.gameObject.name == "MIG29") {
					rewardCoin = Convert.ToUInt64((float)rewardCoin * 1.25f);
				}
				else if(this.gameObject.name == "MIG33") {
					rewardCoin = Convert.ToUInt64((float)rewardCoin * 1.5f);
				}
				else if(this.gameObject.name == "SU35") {
					rewardCoin = Convert.ToUInt64((float)rewardCoin * 1.75f);
				}
				else if(this.gameObject.name == "SU27") {
					rewardCoin = Convert.ToUInt64((float)rewardCoin * 2);
				}
				else if(this.gameObject.name == "SU37") {
					rewardCoin = Convert.ToUInt64((float)rewardCoin * 3);
				}

				// => message
				this.script__GameManager.externalMessage(this.gameObject.name + "→ " + rewardCoin.ToString("N0"), Color.yellow, 0f);
				// The amount is shown with thousands separators and is then added to fCoin.
				this.script__GameManager.fCoin = this.script__GameManager.fCoin + rewardCoin;
			}


			//=> animator
			this.animator.updateMode = AnimatorUpdateMode.Normal;
			// Switching to Normal update mode makes the death animation follow Time.timeScale,
			// unlike the unscaled mode set on enable.
			this.animator.SetTrigger ("die");

			
			
			//=> wait
			yield return new WaitForSeconds(1.4f);
			// Deactivating the object triggers OnDisable, which clears defense.
			gameObject.SetActive(false);
		}
	}
	
	
	//=> shake
	public IEnumerator Shake() {
		
		//=> local variable
		GameObject objShake = this.gameObject;
		// If a shake is already running for this object, the call returns without doing anything.
		Script__ObjectControl script__ObjectControl = objShake.GetComponent<Script__ObjectControl>();
		bool isShake = script__ObjectControl.isShake;
		
		//=> check shaking state
		if(!isShake) {
			script__ObjectControl.isShake = true;
			
			//=> shaking
			float duration = 0.5f;
			float magnitude = 1f;
			
			//=> settings
			float elapsed = 0.0f;
			Vector3 originalPos = objShake.transform.localPosition;
			
			//=> loop
			while(elapsed < duration) {
				elapsed += Time.deltaTime;
				float percentComplete = elapsed / duration;
				// damper stays at 1 for the first 75% of the duration and then falls linearly to
				// 0. At 87.5%, about 0.44 seconds, 4*0.875-3 = 0.5, so damper is 0.5.
				float damper = 1.0f - Mathf.Clamp(4.0f * percentComplete - 3.0f, 0.0f, 1.0f);
				
				float x = 0f;
				float y = 0f;
				float z = 0f;

				// Only x moves. Units under BATTLE_SHIP jitter by 0 to 0.1 and others by 1 to 2,
				// while y and z stay 0 after scaling.
				if(objShake.transform.parent.name == "BATTLE_SHIP") {
					x = UnityEngine.Random.Range(0, 0.1f);
				}
				else {
					x = UnityEngine.Random.Range(1, 2f);
				}

				x *= magnitude * damper;
				y *= magnitude * damper;
				z *= magnitude * damper;
					
				if(objShake != null) {
					objShake.transform.localPosition = new Vector3(originalPos.x + x, originalPos.y + y, originalPos.z + z);
				}
				
				yield return null;
			}
			
			//=> reset position
			if(objShake != null) {
				// Restoring the position captured at the start removes the jitter and overwrites
				// any other move made during the shake.
				objShake.transform.localPosition = originalPos;
			}
			
			//=> off shaking state
			script__ObjectControl.isShake = false;
		}
	}
	
	//=> plus count
	public void plusCount () {
		// Adds a life through the setter, so the label updates.
		count += 1;
	}
	
	//=> resotre
	public void recovery() {
		// With a maximum of 1000, each call adds 10. With a maximum under 50 the step rounds to 0,
		// so defense does not change.
		if(nDefense < nDefenseMax){
			// Heals 1 percent of the maximum, rounded to a whole number. The
			// result stops at the maximum.
			defense = Math.Min(nDefenseMax, nDefense + Convert.ToInt32(nDefenseMax * 0.01f));
		}
	}
	
	
	//=> sync energy bar
	public void syncEnergyBar() {
		//=> set obj energybar
		if(null == objEnergyBar && !this.isDie){

			//=> check obj
			if(this.gameObject.name == "ENEMY_SHIP7" || null != GameObject.Find ("CanvasBack").gameObject.transform.FindChild("EnergyBar_"+gameObject.name)) {

				// ENEMY_SHIP7 uses the shared EnergyBar_ENEMY_SHIP, and other units use the
				// CanvasBack child EnergyBar_<name>. Once bound, the bar is reused on later calls.
				// If no matching child exists, nothing is bound or shown.
				if(this.gameObject.name == "ENEMY_SHIP7") {
					GameObject.Find ("CanvasBack").gameObject.transform.FindChild("EnergyBar_ENEMY_SHIP").gameObject.SetActive(true);
					objEnergyBar = GameObject.Find ("CanvasBack").gameObject.transform.FindChild("EnergyBar_ENEMY_SHIP").gameObject;
				}
				else {
					GameObject.Find ("CanvasBack").gameObject.transform.FindChild("EnergyBar_"+gameObject.name).gameObject.SetActive(true);
					objEnergyBar = GameObject.Find ("CanvasBack").gameObject.transform.FindChild("EnergyBar_"+gameObject.name).gameObject;
				}

				energyBar = objEnergyBar.GetComponent<EnergyBar>();
				energyBar.valueCurrent = nDefense;
				energyBar.SetValueMax(nDefenseMax);

			}
		}
		else {
			//=> check active
			if(!objEnergyBar.activeSelf && !this.isDie) {
				objEnergyBar.SetActive(true);
			}
			
			// Once bound, the bar is shown again unless the unit is dead, and its current and
			// maximum values are copied from the fields on every call.
			energyBar = objEnergyBar.GetComponent<EnergyBar>();
			energyBar.valueCurrent = nDefense;
			energyBar.SetValueMax(nDefenseMax);
		}
	}
	
	//=> sync count text
	public void syncTextCount() {
		
		//=> check the text param
		if(null == textCount) {
			
			// The label is looked up once through the names parent/name/CANVAS_COUNT/Panel/Text.
			// Without a parent, nothing is set until a later call.
			if(null != gameObject.transform.parent) {
				textCount = GameObject.Find (gameObject.transform.parent.name).gameObject.transform.FindChild (gameObject.name).gameObject.transform.FindChild ("CANVAS_COUNT").gameObject.transform.FindChild ("Panel").gameObject.transform.FindChild ("Text").gameObject.GetComponent<Text>();		
				textCount.text = nCount.ToString ();
			}
	
		}
		else {
			textCount.text = nCount.ToString ();
		}
	}

	//=> auto close
	public void autoDefeatClose() {
		// Sends the same event the defeat panel's close button sends, through eventClick.
		this.script__GameManager.eventClick ("PANEL_DEFEAT_CLOSE");
	}
}
