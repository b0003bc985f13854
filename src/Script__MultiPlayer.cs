/*
 * Moves a unit toward a target point and picks an idle, trace or attack state from its distance to
 * the nearest unit with the opposite tag. Start launches two coroutines. CheckUnitState
 * re-evaluates the state every frame through the game manager's FindClosestEnemy. UnitAction acts
 * on that state once a second, and in the trace state it sets touchXY to the enemy's position.
 * FixedUpdate then eases the unit toward touchXY.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;


public class Script__MultiPlayer : MonoBehaviour {
	/// <summary>
	/// Both coroutine loops keep running only while this stays false.
	/// </summary>
	bool isDie = false;

	public enum enumPlayerState {
		idle, 
		trace, 
		attack,
		die
	}
	
	public Vector2 touchXY;
	public float smooth;
	public RectTransform rectItem;

	public string teamname;
	public string tagEnemy;
	public float fTraceDist;
	public float fAttackDist;
	private GameObject objCloseEnemy;

	public enumPlayerState unitState = enumPlayerState.idle;
	public Script__GameManager script__GameManager;

	void Start() {

		// instance script
		script__GameManager = GameObject.Find ("GameManager").GetComponent<Script__GameManager>();

		// settings
		fTraceDist = 200f;
		fAttackDist = 100f;
		
		//=> start
		StartCoroutine(CheckUnitState());
		StartCoroutine(UnitAction());
	}
	
	
	//=> update position
	void FixedUpdate () {
		// Each step covers a fraction of the remaining gap to touchXY, so the unit slows down as
		// it gets closer.
		rectItem.transform.localPosition = Vector2.Lerp(rectItem.transform.localPosition, touchXY, Time.deltaTime);
	}
	
	
	//=> check unit state
	IEnumerator CheckUnitState() {
		
		//=> loop
		while(!isDie) {
			
			//=> wait
			yield return null;
			
			// set target tag
			if("MULTI_PLAYER".Equals(this.gameObject.tag)) {
				// A unit tagged MULTI_PLAYER looks for MULTI_ENEMY, and a unit with any other tag
				// looks for MULTI_PLAYER.
				tagEnemy = "MULTI_ENEMY";
			}
			else {
				tagEnemy = "MULTI_PLAYER";
			}
			
			// find closestEnemy
			objCloseEnemy = script__GameManager.FindClosestEnemy(rectItem.transform.localPosition, tagEnemy);
			float dist;
			
			// get distance
			if(objCloseEnemy == null) {
				// With no enemy found, the distance is set beyond both ranges, which always gives
				// idle.
				dist = 99999f;
			}
			else {
				RectTransform rectTarget = objCloseEnemy.GetComponent<RectTransform>();
				dist = Vector2.Distance(rectItem.transform.localPosition, rectTarget.transform.localPosition);
			}
			
			// check ai
			if(dist > fTraceDist) {
				// With the 200 and 100 set in Start, a distance of 250 gives idle, 150 gives
				// trace, and exactly 100 gives attack.
				unitState = enumPlayerState.idle;
			}
			else if(dist <= fTraceDist && dist > fAttackDist) {
				unitState = enumPlayerState.trace;
			}
			else if(dist <= fAttackDist) {
				unitState = enumPlayerState.attack;
			}
		}
	}
	
	
	
	//=> unit action
	IEnumerator UnitAction() {
		
		//=> loop
		while(!isDie) {
			
			//=> delay
			yield return new WaitForSeconds(1f);
			
			
			//=> ani state
			switch(unitState) {
				
				//=> idle
			case enumPlayerState.idle:
				break;
				
				//=> trace
			case enumPlayerState.trace:
				// objCloseEnemy here is the latest result stored by CheckUnitState. The idle and
				// attack cases do nothing.
				RectTransform rectTarget = objCloseEnemy.GetComponent<RectTransform>();
				touchXY = new Vector2(rectTarget.transform.localPosition.x, rectTarget.transform.localPosition.y);
				break;
				
				
				//=> attack
			case enumPlayerState.attack:
				break;
			}
		}
	}
}
