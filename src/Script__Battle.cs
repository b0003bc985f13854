/*
 * autoBattle builds both sides from the tagged battle items and the two saved upgrade JSON
 * strings, then runs fight as a coroutine. Each round of fight checks for a wiped-out side, waits
 * attackTerm seconds, lets both sides aim, and then applies all hits. The result goes to the
 * GameManager callback. Setting isBattle to false ends the loop without reporting a result.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// 가상전투. battle() 이 저장한 양쪽 정보 (jsonStringAwayInfo / jsonStringHomeInfo) 와 비행기 표로
/// ITEM_AWAY (내 편성) 와 ITEM_HOME (상대) 가 한쪽이 전멸할 때까지 싸우고, 결과를 서버에 알린다.
/// </summary>
public class Script__Battle : MonoBehaviour {

	public bool isBattle = false;
	public float attackTerm = 0.5f;

	private Script__GameManager script__GameManager;

	void Awake() {
		script__GameManager = gameObject.GetComponent<Script__GameManager>();
	}

	public void autoBattle(string mode) {
		isBattle = true;

		// Both JSON strings come from PlayerPrefs and must be present and parseable, or autoBattle
		// throws before the battle starts.
		List<Script__BattleFlight> awayList = setUnit("ITEM_AWAY", JsonMapper.ToObject(PlayerPrefs.GetString("jsonStringAwayInfo")));
		List<Script__BattleFlight> homeList = setUnit("ITEM_HOME", JsonMapper.ToObject(PlayerPrefs.GetString("jsonStringHomeInfo")));

		StartCoroutine(fight(mode, awayList, homeList));
	}

	// 기종별 기체 수 (INPUT_COUNT), 방어력 (기본 + 업그레이드), 공격력 (기본 + 업그레이드 + 미사일)
	List<Script__BattleFlight> setUnit(string tagName, JsonData info) {
		List<Script__BattleFlight> list = new List<Script__BattleFlight>();

		foreach (GameObject obj in GameObject.FindGameObjectsWithTag(tagName)) {
			Script__BattleFlight unit = obj.GetComponent<Script__BattleFlight>();
			InputField inputCount = obj.transform.FindChild("INPUT_COUNT").GetComponent<InputField>();

			// An empty count field means 0; other text must be an integer.
			unit.count = string.Empty.Equals(inputCount.text) ? 0 : Convert.ToInt32(inputCount.text);
			// Upgrade values are looked up with keys made from the flight name and a suffix, such
			// as "F14df_val".
			unit.defenseMax = Convert.ToInt32(Convert.ToString(script__GameManager.getCombatPlaneInfo(obj.name, "maxDefense"))) + value(info, obj.name + "df_val");
			unit.defense = unit.defenseMax;
			unit.damage = Convert.ToInt32(Convert.ToString(script__GameManager.getCombatPlaneInfo(obj.name, "damage"))) + value(info, obj.name + "da_val") + value(info, obj.name + "mi_val");

			// The count field is locked because damage writes the live count back into it.
			inputCount.interactable = false;
			// The energy bar is shown only for flights that have planes.
			obj.transform.FindChild("ENERGY").gameObject.SetActive(unit.count > 0);
			list.Add(unit);
		}
		return list;
	}

	// 업그레이드 값 (없으면 0)
	int value(JsonData info, string key) {
		string text = Convert.ToString(info[key]);
		// An empty value counts as 0.
		return string.Empty.Equals(text) ? 0 : Convert.ToInt32(text);
	}

	IEnumerator fight(string mode, List<Script__BattleFlight> awayList, List<Script__BattleFlight> homeList) {
		while (isBattle) {
			// The check runs before each wait, so a side that is empty at the start decides the
			// battle at once. If both sides are empty, home is checked first and the result is a
			// win.
			if (total(homeList) == 0) {
				script__GameManager.callSetCityAttackResultWin(mode);
				yield break;
			}
			if (total(awayList) == 0) {
				script__GameManager.callSetCityAttackResultLose(mode);
				yield break;
			}

			yield return new WaitForSeconds(attackTerm);

			// 양쪽이 같은 순간에 쏜다: 이번 턴의 공격력은 맞기 전의 기체 수로 정한다.
			List<KeyValuePair<Script__BattleFlight, int>> hits = new List<KeyValuePair<Script__BattleFlight, int>>();
			aim(awayList, homeList, hits);
			aim(homeList, awayList, hits);

			foreach (KeyValuePair<Script__BattleFlight, int> hit in hits) {
				damage(hit.Key, hit.Value);
			}
		}
	}

	// 살아있는 기종마다 상대의 살아있는 기종 하나를 골라 (기체 수 × 공격력) 만큼 쏜다.
	void aim(List<Script__BattleFlight> attackers, List<Script__BattleFlight> targets, List<KeyValuePair<Script__BattleFlight, int>> hits) {
		List<Script__BattleFlight> alive = targets.FindAll(target => target.count > 0);
		foreach (Script__BattleFlight attacker in attackers) {
			if (attacker.count > 0 && alive.Count > 0) {
				// Every attacker with planes hits one random living target. For example, 3 planes
				// with damage 20 put a hit of 60 on that target.
				hits.Add(new KeyValuePair<Script__BattleFlight, int>(alive[UnityEngine.Random.Range(0, alive.Count)], attacker.count * attacker.damage));
			}
		}
	}

	// 방어력이 바닥나면 한 기체를 잃고 다음 기체가 남은 피해를 받는다.
	void damage(Script__BattleFlight unit, int nDamage) {
		// A flight already wiped out earlier in the same turn ignores later hits, so their damage
		// is lost.
		if (unit.count <= 0) {
			return;
		}
		unit.defense -= nDamage;
		// Overflow carries to the next plane. With defenseMax 50, defense 30, count 4 and a hit of
		// 120: defense falls to -90, then one plane is lost for -40, then another for 10, leaving
		// 2 planes.
		while (unit.defense <= 0 && unit.count > 0) {
			unit.count--;
			unit.defense += unit.defenseMax;
		}
		if (unit.count == 0) {
			// A flight with no planes left shows zero defense instead of a leftover value.
			unit.defense = 0;
		}

		// The count box and the energy bar mirror the new state, and a red "-damage" text floats
		// up at the unit.
		unit.transform.FindChild("INPUT_COUNT").GetComponent<InputField>().text = unit.count.ToString();
		EnergyBar energyBar = unit.transform.FindChild("ENERGY").GetComponent<EnergyBar>();
		energyBar.SetValueMax(unit.defenseMax);
		energyBar.valueCurrent = unit.defense;

		script__GameManager.battleText(unit.transform.localPosition, "-" + nDamage, Color.red, "UP");
	}

	/// <summary>
	/// The sum of the remaining planes over all flights; zero means that side is wiped out.
	/// </summary>
	int total(List<Script__BattleFlight> list) {
		int sum = 0;
		foreach (Script__BattleFlight unit in list) {
			sum += unit.count;
		}
		return sum;
	}
}
