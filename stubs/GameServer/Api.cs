// 게임 서버 대역 (stand-in): /api/<name> 의 규칙. 응답은 보낸 값과 서버가 들고 있는 상태로 계산하고,
// 클라이언트가 읽는 VO (VOUserInfo, VOCommonCode, VOMyLeagueInfo ...) 로 만들어 JSON 타입을 맞춘다.
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;

public sealed partial class GameServer
{
	static readonly string[] Planes = { "F14", "F16", "F18", "F15", "F35", "F22" };

	Seed seed;
	readonly Dictionary<string, Team> teams = new Dictionary<string, Team>();        // user_no → 팀
	readonly Dictionary<string, string> pending = new Dictionary<string, string>();  // 가입 대기 encryption_user_no → oauth_id
	readonly List<City> cities = new List<City>();
	readonly Dictionary<int, BattleLog> logs = new Dictionary<int, BattleLog>();
	readonly Dictionary<string, Match> matches = new Dictionary<string, Match>();    // "리그:회차:user_no"
	readonly Dictionary<int, int> settledRound = new Dictionary<int, int>();
	DateTime? epoch;                                                                 // 리그 1회차 기준 시각 (첫 요청 때)
	int nextUserNo = 10001, nextLogNo = 1;

	void LoadSeed(string json)
	{
		seed = JsonMapper.ToObject<Seed>(json);
		foreach (SeedTeam st in seed.teams) {
			var t = new Team { user_no = st.user_no, teamname = st.teamname, nation = st.nation, computer = true, level = st.level, NP = st.NP,
				coin = Double(st.coin), coinGrowth = (ulong)Math.Max(1, st.coinGrowth), league_no = st.league_no, seedDailyWins = st.daily_win_count };
			for (int i = 0; i < 6; i++) {
				t.count[i] = st.counts[i];
				t.owned[i] = t.count[i] > 0;
				if (t.owned[i]) {
					t.dfLvl[i] = st.df[i]; t.dfVal[i] = Math.Max(0, st.df[i] - 1) * seed.planes[i].df_step;
					t.daLvl[i] = st.da[i]; t.daVal[i] = Math.Max(0, st.da[i] - 1) * seed.planes[i].da_step;
				}
				t.miLvl[i] = t.miVal[i] = st.mi[i];
			}
			t.shipDfLvl = t.shipDaLvl = Math.Max(1, st.level / 2);
			t.shipDfVal = (t.shipDfLvl - 1) * 300;
			t.shipDaVal = (t.shipDaLvl - 1) * 30;
			teams.Add(t.user_no, t);
		}
		foreach (SeedCity sc in seed.cities)
			cities.Add(new City { seed = sc, owner = string.IsNullOrEmpty(sc.owner) ? null : sc.owner, garrison = (int[])sc.counts.Clone(), lastCollect = Now });
	}

	// ---- 공통 ----

	static double Double(string s)
	{
		double v;
		return s != null && double.TryParse(s, System.Globalization.NumberStyles.Float, Inv, out v) ? v : 0;
	}
	static string CoinStr(double c) { return Math.Floor(Math.Max(0, c)).ToString("0", Inv); }
	/// LitJson 은 int 범위를 넘는 수를 ulong 필드에 넣지 못하므로 응답의 coinGrowth 는 int 범위로 자른다.
	static ulong Growth(ulong g) { return Math.Min(g, (ulong)int.MaxValue); }
	static void Set(object o, string field, object value)
	{
		var f = o.GetType().GetField(field);
		if (f != null) f.SetValue(o, value);
	}
	string Stamp() { return Now.ToString("yyyy-MM-dd HH:mm:ss"); }

	Team Me(JsonData req)
	{
		string token = Str(req, "encryption_user_no");
		Team t = string.IsNullOrEmpty(token) ? null : teams.Values.FirstOrDefault(x => x.token == token);
		if (t == null) throw new Refusal(-10, "로그인 정보가 없습니다. 다시 접속해 주세요.");
		return t;
	}
	Team TeamByName(string name) { return string.IsNullOrEmpty(name) ? null : teams.Values.FirstOrDefault(t => t.teamname == name); }
	Team Owner(City c) { Team t; return c.owner != null && teams.TryGetValue(c.owner, out t) ? t : null; }
	SeedNation NationOf(string code) { return seed.nations.FirstOrDefault(n => n.code == code); }
	SeedLeague LeagueOf(Team t) { return seed.leagues.FirstOrDefault(l => l.league_no == t.league_no) ?? seed.leagues[0]; }
	City CityOf(JsonData req)
	{
		string no = Str(req, "code_list_no");
		City c = cities.FirstOrDefault(x => x.seed.code_list_no == no);
		if (c == null) throw new Refusal(-2, "없는 도시입니다.");
		return c;
	}

	int ConquerCount(Team t) { return cities.Count(c => c.owner == t.user_no); }
	int Conquerable(Team t) { return seed.settings.base_conquerable + t.level / 20; }
	int Daily(Team t) { return t.computer ? t.seedDailyWins : (t.dailyDate == Now.Date ? t.dailyWins : 0); }
	/// 전투기 전투력: 클라이언트 가상전투의 합과 같다 (기본 방어+방어 업글+기본 공격+공격 업글) × 대수.
	int FlightPower(Team t)
	{
		long sum = 0;
		for (int i = 0; i < 6; i++)
			sum += (long)t.count[i] * (seed.planes[i].maxDefense + t.dfVal[i] + seed.planes[i].damage + t.daVal[i]);
		return (int)Math.Min(sum, int.MaxValue);
	}
	bool Locked(City c) { return c.attacker != null && (Now - c.attackAt).TotalMinutes < seed.settings.lock_minutes; }

	/// 군함(SHIP1)과 전투기별 방어/공격/미사일 레벨과 값. 없는 전투기는 "0".
	void PlayerFields(object v, Team t)
	{
		Set(v, "df_lvl", S(t.shipDfLvl)); Set(v, "df_val", S(t.shipDfVal));
		Set(v, "da_lvl", S(t.shipDaLvl)); Set(v, "da_val", S(t.shipDaVal));
		for (int i = 0; i < 6; i++) {
			string p = Planes[i];
			Set(v, p + "df_lvl", t.owned[i] ? S(t.dfLvl[i]) : "0"); Set(v, p + "df_val", t.owned[i] ? S(t.dfVal[i]) : "0");
			Set(v, p + "da_lvl", t.owned[i] ? S(t.daLvl[i]) : "0"); Set(v, p + "da_val", t.owned[i] ? S(t.daVal[i]) : "0");
			Set(v, p + "mi_lvl", S(t.miLvl[i])); Set(v, p + "mi_val", S(t.miVal[i]));
		}
	}
	/// value_6..value_11 = F14, F16, F18, F15, F35, F22 대수.
	static void CountFields(object v, int[] counts) { for (int i = 0; i < 6; i++) Set(v, "value_" + (6 + i), S(counts[i])); }

	/// 로그인/가입 때 보낸 현재 상태 (레벨, 코인, 코인 성장, 군함 업그레이드, 전투기 목록) 를 기억한다.
	void TakeState(Team t, JsonData req)
	{
		int level = (int)Num(req, "level", 0);
		if (level >= 1) t.level = level;
		if (Str(req, "coin") != null) t.coin = Math.Max(0, Num(req, "coin"));
		double growth = Num(req, "coinGrowth", 0);
		if (growth >= 1) t.coinGrowth = (ulong)Math.Min(growth, 1e18);
		JsonData ship = req.ContainsKey("hashUpgradeList") ? req["hashUpgradeList"] : null;
		if (ship != null && ship.IsObject) {
			t.shipDfLvl = (int)Num(ship, "defense_level"); t.shipDfVal = (int)Num(ship, "defense_value");
			t.shipDaLvl = (int)Num(ship, "damage_level"); t.shipDaVal = (int)Num(ship, "damage_value");
		}
		JsonData flights = req.ContainsKey("userFlightList") ? req["userFlightList"] : null;
		if (flights != null && flights.IsArray) {
			t.owned = new bool[6]; t.count = new int[6];
			t.dfLvl = new int[6]; t.dfVal = new int[6]; t.daLvl = new int[6]; t.daVal = new int[6];
			for (int k = 0; k < flights.Count; k++) {
				int i = Array.IndexOf(Planes, Str(flights[k], "name"));
				if (i < 0) continue;
				t.owned[i] = true;
				t.count[i] = Math.Max(0, (int)Num(flights[k], "count"));
				JsonData h = flights[k].ContainsKey("hashUpgradeList") ? flights[k]["hashUpgradeList"] : null;
				if (h != null && h.IsObject) {
					t.dfLvl[i] = (int)Num(h, "defense_level"); t.dfVal[i] = (int)Num(h, "defense_value");
					t.daLvl[i] = (int)Num(h, "damage_level"); t.daVal[i] = (int)Num(h, "damage_value");
				}
			}
		}
	}

	/// 보낸 F14_count..F22_count (빈 값은 0). 숫자가 아니거나 음수면 거절.
	static int[] Counts(JsonData req)
	{
		var counts = new int[6];
		for (int i = 0; i < 6; i++) {
			string s = Str(req, Planes[i] + "_count");
			if (string.IsNullOrEmpty(s)) continue;
			if (!int.TryParse(s, System.Globalization.NumberStyles.Integer, Inv, out counts[i]) || counts[i] < 0)
				throw new Refusal(-4, "전투기 수가 올바르지 않습니다.");
		}
		return counts;
	}
	static string NumStr(JsonData req, string key) { return CoinStr(Num(req, key)); }

	VOUserList Entry(Team t)
	{
		return new VOUserList { user_no = t.user_no, teamname = t.teamname, nation = t.nation, level = S(t.level), coin = CoinStr(t.coin), league_no = t.league_no, league_name = LeagueOf(t).league_name };
	}

	List<VOCommonCode> SWList(Team t)
	{
		return t.weapons.Select(w => new VOCommonCode { group_code = w.info.weapon_group_code, code = w.info.weapon_code, code_name = w.info.weapon_name,
			value_1 = w.info.weapon_grade, value_2 = S(w.level), value_3 = S(int.Parse(w.info.base_attack_count) + w.bonus), value_4 = w.info.reload_time }).ToList();
	}

	VOUserInfo Profile(Team t, int code, string message)
	{
		var v = new VOUserInfo { rtn_code = code, rtn_message = message, user_no = t.user_no, teamname = t.teamname, nation = t.nation,
			level = t.level, coin = CoinStr(t.coin), coinGrowth = Growth(t.coinGrowth), league_no = t.league_no, league_name = LeagueOf(t).league_name };
		PlayerFields(v, t);
		return v;
	}

	// ---- 로그인, 가입 ----

	/// oauth_id 로 플레이어를 찾는다. 모르는 id 면 가입 대기 토큰과 국가 목록, 가입한 플레이어면 그 정보.
	object SetLogin(JsonData req)
	{
		string oauth = Str(req, "oauth_id");
		if (string.IsNullOrEmpty(oauth)) throw new Refusal(-1, "로그인 정보(oauth_id)가 없습니다.");
		Team t = teams.Values.FirstOrDefault(x => x.oauth_id == oauth);
		if (t == null) {
			string token = pending.FirstOrDefault(p => p.Value == oauth).Key ?? Guid.NewGuid().ToString("N");
			pending[token] = oauth;
			return new VOUserInfo { rtn_code = 0, rtn_message = "팀 등록이 필요합니다.", user_state = 0, encryption_user_no = token,
				listCommonCode = seed.nations.Select(n => new VOCommonCode { group_code = "NATION", code = n.code, code_name = n.code_name, value_1 = n.label }).ToList() };
		}
		TakeState(t, req);
		VOUserInfo v = Profile(t, 1, "로그인 성공");
		v.user_state = 1;
		v.encryption_user_no = t.token;
		v.iron = S(t.iron);
		v.NP = S(t.NP);
		v.conquerable_count = S(Conquerable(t));
		v.listSWCommonCode = SWList(t);
		v.isUpdate = "0";
		v.notice = t.teamname + " 팀 환영합니다!\n현재 " + teams.Values.Count(x => !x.computer) + "개 플레이어 팀과 " + teams.Values.Count(x => x.computer)
			+ "개 컴퓨터 팀이 참전 중이며, 점령된 도시는 " + cities.Count(c => c.owner != null) + " / " + cities.Count + " 곳입니다.";
		return v;
	}

	object GetTeamNameCheck(JsonData req)
	{
		string name = (Str(req, "teamname") ?? string.Empty).Trim();
		return name.Length == 0 || TeamByName(name) != null ? Error(1, "사용할 수 없는 팀 이름입니다.") : Error(0, "사용 가능한 팀 이름입니다.");
	}

	object GetRecommenderTeamNameCheck(JsonData req)
	{
		return TeamByName((Str(req, "teamname") ?? string.Empty).Trim()) != null ? Error(1, "추천 가능한 팀입니다.") : Error(0, "없는 팀입니다.");
	}

	/// 가입 대기 토큰의 플레이어를 팀으로 등록한다. 가입 선물 슈퍼부스터, 시작 무기, 추천인에게 우편, 공지.
	object SetMember(JsonData req)
	{
		string token = Str(req, "encryption_user_no");
		if (string.IsNullOrEmpty(token) || !pending.ContainsKey(token)) {
			if (!string.IsNullOrEmpty(token) && teams.Values.Any(x => x.token == token)) throw new Refusal(-2, "이미 가입된 계정입니다.");
			throw new Refusal(-1, "가입 정보가 없습니다. 다시 로그인해 주세요.");
		}
		string name = (Str(req, "teamname") ?? string.Empty).Trim();
		if (name.Length == 0) throw new Refusal(-3, "팀 이름을 입력해 주세요.");
		if (TeamByName(name) != null) throw new Refusal(-4, "이미 사용중인 팀 이름입니다.");
		SeedNation nation = NationOf(Str(req, "nation"));
		if (nation == null) throw new Refusal(-5, "국가를 선택해 주세요.");

		var t = new Team { user_no = S(nextUserNo++), teamname = name, nation = nation.code, oauth_id = pending[token], token = token,
			iron = seed.settings.start_iron, NP = seed.settings.start_NP, league_no = seed.leagues[0].league_no };
		t.joinedRound = Round(LeagueOf(t));
		pending.Remove(token);
		TakeState(t, req);
		VOUserWeaponInfo starter = seed.weapons.FirstOrDefault(w => w.weapon_code == seed.starter_weapon);
		if (starter != null) t.weapons.Add(new OwnedWeapon { info = starter });
		t.posts.Add(new Post { log_no = Stamp(), sender = "사령부", message_type = "가입 환영" });
		Team recommender = TeamByName((Str(req, "recommender") ?? string.Empty).Trim());
		if (recommender != null) recommender.posts.Add(new Post { log_no = Stamp(), sender = name, message_type = "추천인 등록" });
		teams.Add(t.user_no, t);
		Notify("[공지] " + name + " 팀이 " + nation.label + " 소속으로 참전했습니다. (현재 " + teams.Count + "개 팀)");

		VOUserInfo v = Profile(t, 0, "회원가입 성공");
		v.encryption_user_no = token;
		v.iron = S(t.iron);
		v.NP = S(t.NP);
		v.conquerable_count = S(Conquerable(t));
		v.superBoosterCount = seed.settings.signup_super_booster;
		v.recovery_level = 0;
		v.recovery_reward = "0";
		v.listSWCommonCode = SWList(t);
		return v;
	}

	// ---- 목록, 도전 ----

	/// CHALLENGE: 나를 뺀 팀을 레벨이 가까운 순. NP / LEVEL: 모든 팀을 NP / 레벨 순. page_no, list_count 로 자른다.
	object GetUserList(JsonData req, string kind)
	{
		IOrderedEnumerable<Team> all;
		if (kind == "CHALLENGE") {
			Team me = Me(req);
			all = teams.Values.Where(t => t != me).OrderBy(t => Math.Abs(t.level - me.level)).ThenByDescending(t => t.level);
		} else if (kind == "NP") {
			all = teams.Values.OrderByDescending(t => t.NP).ThenByDescending(t => t.level);
		} else {
			all = teams.Values.OrderByDescending(t => t.level).ThenByDescending(t => t.NP);
		}
		List<Team> list = all.ThenBy(t => t.user_no, StringComparer.Ordinal).ToList();
		int page = Math.Max(1, (int)Num(req, "page_no", 1)), size = Math.Min(100, Math.Max(1, (int)Num(req, "list_count", 10)));
		return new VOUserInfo { rtn_code = 0, total_list_count = list.Count, userPlayerList = list.Skip((page - 1) * size).Take(size).Select(Entry).ToList() };
	}

	/// 상대 팀의 정보: 업그레이드 (없는 것은 "0"), 코인 성장, value_6..11 = 전투기 대수.
	object GetUserDetailInfo(JsonData req)
	{
		Team o;
		if (!teams.TryGetValue(Str(req, "other_user_no") ?? string.Empty, out o)) throw new Refusal(-1, "없는 팀입니다.");
		VOUserInfo v = Profile(o, 0, string.Empty);
		v.NP = S(o.NP);
		CountFields(v, o.count);
		return v;
	}

	BattleLog NewLog(Team me, JsonData req)
	{
		var log = new BattleLog { log_no = nextLogNo++, attacker = me.user_no, counts = Counts(req), power = NumStr(req, "attack_power"), spend = NumStr(req, "attack_spend_coin") };
		me.coin = Math.Max(0, me.coin - Num(req, "attack_spend_coin"));
		logs.Add(log.log_no, log);
		return log;
	}

	object AddChallenge(JsonData req)
	{
		Team me = Me(req), d;
		if (!teams.TryGetValue(Str(req, "defense_user") ?? string.Empty, out d)) throw new Refusal(-2, "도전할 상대가 없습니다.");
		if (d == me) throw new Refusal(-3, "자신에게는 도전할 수 없습니다.");
		BattleLog log = NewLog(me, req);
		log.defender = d.user_no;
		return new VOUserInfo { rtn_code = 0, rtn_message = d.teamname + " 팀에 도전합니다.", log_no = S(log.log_no) };
	}

	/// 보낸 log_no 가 이 플레이어의 끝나지 않은 (도전 / 도시) 전투인지.
	BattleLog OpenLog(JsonData req, Team me, bool city)
	{
		BattleLog log;
		if (!logs.TryGetValue((int)Num(req, "log_no", -1), out log) || log.attacker != me.user_no || (log.city != null) != city)
			throw new Refusal(-2, "없는 전투 기록입니다.");
		if (log.settled) throw new Refusal(-3, "이미 결과가 처리된 전투입니다.");
		log.settled = true;
		return log;
	}

	/// 이기면 진 쪽 (레벨, 전투기) 에서 철과 코인: 철 = 레벨×10 + 대수 합, 코인 = Σ 대수×코인비율×상대 코인성장.
	object SetChallengeResult(JsonData req, bool win)
	{
		Team me = Me(req);
		Counts(req);
		BattleLog log = OpenLog(req, me, false);
		Team d = teams[log.defender];
		if (!win) return new VOUserInfo { rtn_code = 0, rtn_message = "패배", iron = S(me.iron), reward_iron = "0", reward_coin = "0" };
		long iron = 10L * d.level + d.count.Sum();
		double coin = 0;
		for (int i = 0; i < 6; i++) coin += (double)d.count[i] * seed.planes[i].coin_ratio * Growth(d.coinGrowth);
		me.iron += iron;
		me.coin += coin;
		me.challengeWins++;
		if (me.dailyDate != Now.Date) { me.dailyDate = Now.Date; me.dailyWins = 0; }
		me.dailyWins++;
		return new VOUserInfo { rtn_code = 0, rtn_message = "승리", iron = S(me.iron), reward_iron = S(iron), reward_coin = CoinStr(coin) };
	}

	// ---- 도시 ----

	VOCommonCode CityCode(City c)
	{
		Team o = Owner(c);
		SeedCity s = c.seed;
		bool locked = Locked(c);
		var v = new VOCommonCode { code_list_no = s.code_list_no, group_code = "CITY", code = s.code_list_no, code_name = s.code_name,
			nation = s.nation, nation_text = NationOf(s.nation).label, value_1 = S(s.level), value_2 = S(s.reward), value_3 = S(seed.settings.lock_minutes), value_4 = "0",
			value_5 = locked ? c.attacker : "0", upt_time = locked ? S((long)(Now - c.attackAt).TotalMinutes) : "0",
			user_no = o != null ? o.user_no : "0", teamname = o != null ? o.teamname : s.garrison, level = S(o != null ? o.level : s.level),
			coin = o != null ? CoinStr(o.coin) : S(s.reward), coinGrowth = Growth(o != null ? o.coinGrowth : (ulong)Math.Max(1, s.coinGrowth)),
			league_no = o != null ? o.league_no : 0, league_name = o != null ? LeagueOf(o).league_name : "중립" };
		CountFields(v, c.garrison);
		if (o != null) {
			PlayerFields(v, o);
		} else {
			for (int i = 0; i < 6; i++) {
				int lvl = c.garrison[i] > 0 ? s.upgrade : 0;
				string p = Planes[i];
				Set(v, p + "df_lvl", S(lvl)); Set(v, p + "df_val", S(Math.Max(0, lvl - 1) * seed.planes[i].df_step));
				Set(v, p + "da_lvl", S(lvl)); Set(v, p + "da_val", S(Math.Max(0, lvl - 1) * seed.planes[i].da_step));
				Set(v, p + "mi_lvl", "0"); Set(v, p + "mi_val", "0");
			}
		}
		return v;
	}

	object GetCityList(JsonData req)
	{
		string nation = Str(req, "nation");
		if (NationOf(nation) == null) throw new Refusal(-1, "없는 국가입니다.");
		List<City> list = cities.Where(c => c.seed.nation == nation).ToList();
		int page = Math.Max(1, (int)Num(req, "page_no", 1)), size = Math.Min(100, Math.Max(1, (int)Num(req, "list_count", 100)));
		return new VOUserInfo { rtn_code = 0, total_list_count = list.Count, listCityCommonCode = list.Skip((page - 1) * size).Take(size).Select(CityCode).ToList() };
	}

	object GetCityDetailInfo(JsonData req)
	{
		return new VOUserInfo { rtn_code = 0, total_list_count = 1, listCityCommonCode = new List<VOCommonCode> { CityCode(CityOf(req)) } };
	}

	/// 도시 공격 시작: 내 도시가 아니고, 다른 팀이 점령 시도 중이 아니며, 레벨과 점령 가능 수가 되면 잠그고 전투 기록.
	object SetCityAttack(JsonData req)
	{
		Team me = Me(req);
		City c = CityOf(req);
		if (c.owner == me.user_no) throw new Refusal(-3, "자신의 도시는 공격할 수 없습니다.");
		if (Locked(c) && c.attacker != me.teamname) throw new Refusal(-5, c.attacker + " 팀이 점령 시도 중입니다. 잠시 후 다시 시도해 주세요.");
		if (me.level < c.seed.level) throw new Refusal(-6, "군함 레벨 " + c.seed.level + " 이상만 점령할 수 있습니다.");
		if (ConquerCount(me) >= Conquerable(me)) throw new Refusal(-7, "더 이상 점령할 수 없습니다. (최대 " + Conquerable(me) + "곳)");
		BattleLog log = NewLog(me, req);
		log.city = c.seed.code_list_no;
		log.defender = c.owner;
		c.attacker = me.teamname;
		c.attackAt = Now;
		return new VOUserInfo { rtn_code = 0, rtn_message = c.seed.code_name + " 점령 시도", log_no = S(log.log_no) };
	}

	VOCommonCode AttackEntry(City c, Team attacker, string result, int[] attackCounts, int[] left, string power, string spend)
	{
		var e = new VOCommonCode { result = result, attack_time = Now.ToString("MM-dd HH:mm"), code_list_no = c.seed.code_list_no, code_name = c.seed.code_name,
			teamname = attacker.teamname, nation = attacker.nation, attack_power = power, attack_spend_coin = spend };
		for (int i = 0; i < 6; i++) {
			Set(e, Planes[i] + "_count", S(attackCounts[i]));
			Set(e, Planes[i] + "mi_lvl", S(attacker.miLvl[i]));
		}
		CountFields(e, left);
		return e;
	}

	void LogDefense(Team defender, VOCommonCode entry)
	{
		if (defender == null || defender.computer) return;
		defender.attackLog.Insert(0, entry);
		if (defender.attackLog.Count > 50) defender.attackLog.RemoveAt(50);
	}

	/// 이기면 도시가 내 것 (수비대 = 살아남은 공격 대수) + 철 (필요 레벨×10 + 옛 수비대 합), 지면 수비대 = 살아남은 수비 대수.
	object SetCityAttackResult(JsonData req, bool win)
	{
		Team me = Me(req);
		int[] survivors = Counts(req);
		BattleLog log = OpenLog(req, me, true);
		City c = cities.First(x => x.seed.code_list_no == log.city);
		Team defender = Owner(c);
		if (c.attacker == me.teamname) c.attacker = null;
		if (!win) {
			for (int i = 0; i < 6; i++) c.garrison[i] = Math.Min(c.garrison[i], survivors[i]);
			LogDefense(defender, AttackEntry(c, me, "방어성공", log.counts, c.garrison, log.power, log.spend));
			return new VOUserInfo { rtn_code = 0, rtn_message = "점령 실패", iron = S(me.iron), reward_iron = "0" };
		}
		long iron = 10L * c.seed.level + c.garrison.Sum();
		LogDefense(defender, AttackEntry(c, me, "방어실패", log.counts, c.garrison, log.power, log.spend));
		c.owner = me.user_no;
		c.garrison = survivors;
		c.lastCollect = Now;
		me.iron += iron;
		Notify("[공지] " + me.teamname + " 팀이 " + NationOf(c.seed.nation).label + "의 " + c.seed.code_name + "을(를) 점령했습니다!");
		return new VOUserInfo { rtn_code = 0, rtn_message = "점령 성공", iron = S(me.iron), reward_iron = S(iron) };
	}

	/// 내 도시만: 점령/지난 수거 뒤 흐른 분 × value_2 (적어도 한 번, 최대 city_reward_cap_minutes 분).
	object GetCityReward(JsonData req)
	{
		Team me = Me(req);
		City c = CityOf(req);
		if (c.owner != me.user_no) throw new Refusal(-3, "내 도시가 아닙니다.");
		long minutes = Math.Min(seed.settings.city_reward_cap_minutes, Math.Max(1, (long)(Now - c.lastCollect).TotalMinutes));
		long reward = minutes * c.seed.reward;
		c.lastCollect = Now;
		me.coin += reward;
		return new VOUserInfo { rtn_code = 0, rtn_message = "코인수거 완료", city_reward = S(reward) };
	}

	object GetCityGiveUp(JsonData req)
	{
		Team me = Me(req);
		City c = CityOf(req);
		if (c.owner != me.user_no) throw new Refusal(-3, "내 도시가 아닙니다.");
		c.owner = null;
		c.attacker = null;
		c.garrison = (int[])c.seed.counts.Clone();
		return new VOUserInfo { rtn_code = 0, rtn_message = "점령지 포기 완료" };
	}

	object GetMyCityList(JsonData req)
	{
		Team me = Me(req);
		List<City> mine = cities.Where(c => c.owner == me.user_no).ToList();
		return new VOUserInfo { rtn_code = 0, total_list_count = mine.Count, conquerable_count = S(Conquerable(me)),
			listCityCommonCode = mine.Select(CityCode).ToList(), listAttackList = me.attackLog.ToList() };
	}

	// ---- 전략무기, 연구(뽑기), 미사일, 우편 ----

	VOUserWeaponInfo WeaponInfo(OwnedWeapon w)
	{
		int reload = int.Parse(w.info.reload_time, Inv);
		double since = (Now - w.lastUse).TotalSeconds;
		return new VOUserWeaponInfo { rtn_code = 0, weapon_group_code = w.info.weapon_group_code, weapon_code = w.info.weapon_code, weapon_name = w.info.weapon_name,
			weapon_grade = w.info.weapon_grade, weapon_image = w.info.weapon_image, level = S(w.level), max_level = w.info.max_level,
			base_attack_count = w.info.base_attack_count, bonus_attack_count = S(w.bonus), reload_time = w.info.reload_time,
			second_diff = S((long)Math.Max(0, Math.Min(reload, since))) };
	}

	object GetStrategicWeaponList(JsonData req)
	{
		Team me = Me(req);
		return new VOMyGachyaInfo { rtn_code = 0, gotchyaList = seed.gotchya, userWeaponList = me.weapons.Select(WeaponInfo).ToList() };
	}

	/// 재장전된 내 무기로 남의 도시를 친다: 수비대 전투기 종류마다 (기본+보너스 공격 수) 만큼 파괴, 재장전 다시 시작.
	object SetCityAttackByWeapon(JsonData req)
	{
		Team me = Me(req);
		City c = CityOf(req);
		if (c.owner == me.user_no) throw new Refusal(-3, "자신의 도시는 공격할 수 없습니다.");
		string group = Str(req, "weapon_group_code"), code = Str(req, "weapon_code");
		OwnedWeapon w = me.weapons.FirstOrDefault(x => x.info.weapon_group_code == group && x.info.weapon_code == code);
		if (w == null) throw new Refusal(-4, "보유하지 않은 무기입니다.");
		if ((Now - w.lastUse).TotalSeconds < int.Parse(w.info.reload_time, Inv)) throw new Refusal(-5, "재장전 중입니다.");
		int n = int.Parse(w.info.base_attack_count, Inv) + w.bonus;
		var destroyed = new int[6];
		for (int i = 0; i < 6; i++) {
			destroyed[i] = Math.Min(c.garrison[i], n);
			c.garrison[i] -= destroyed[i];
		}
		w.lastUse = Now;
		LogDefense(Owner(c), AttackEntry(c, me, w.info.weapon_name, destroyed, c.garrison, "0", "0"));
		return new VOUserInfo { rtn_code = 0, rtn_message = w.info.weapon_name + " 공격!", destory_count = S(n) };
	}

	/// 등급의 value_2 철을 내고 확률대로 일반 / 같은 등급 / 한 단계 위 무기를 얻는다 (가진 무기면 레벨 업).
	/// value_1 은 NP 보상: 응답의 NP 는 쓴 양이라 클라이언트가 빼므로 음수로 보낸다.
	object AddGotchyaInfo(JsonData req)
	{
		Team me = Me(req);
		string type = Str(req, "gotchya_type");
		VOCommonCode g = seed.gotchya.FirstOrDefault(x => x.code == type);
		if (g == null) throw new Refusal(-2, "없는 연구 등급입니다.");
		long cost = long.Parse(g.value_2, Inv), np = long.Parse(g.value_1, Inv);
		if (me.iron < cost) throw new Refusal(-3, "철이 부족합니다.");
		int roll = Random.Next(100), normal = int.Parse(g.value_3, Inv), same = int.Parse(g.value_4, Inv);
		int gi = seed.grades.IndexOf(g.code);
		string grade = roll < normal ? seed.grades[0] : roll < normal + same ? g.code : seed.grades[Math.Min(gi + 1, seed.grades.Count - 1)];
		List<VOUserWeaponInfo> pool = seed.weapons.Where(w => w.weapon_grade == grade).ToList();
		if (pool.Count == 0) pool = seed.weapons.Where(w => w.weapon_grade == g.code).ToList();
		VOUserWeaponInfo pick = pool[Random.Next(pool.Count)];
		OwnedWeapon own = me.weapons.FirstOrDefault(x => x.info == pick);
		bool fresh = own == null;
		if (fresh) me.weapons.Add(own = new OwnedWeapon { info = pick });
		else if (own.level < int.Parse(pick.max_level, Inv)) { own.level++; own.bonus++; }
		me.iron -= cost;
		me.NP += np;
		VOUserWeaponInfo r = WeaponInfo(own);
		r.rtn_message = fresh ? "새 무기 획득!" : "보유 무기 강화!";
		r.iron = (int)cost;
		r.NP = -(int)np;
		return r;
	}

	object GetMissileList(JsonData req)
	{
		Me(req);
		return new VOUserInfo { rtn_code = 0, listMissileCommonCode = seed.missiles };
	}

	/// 다음 레벨 = 지금 레벨 + 1, 철 = 다음 레벨 × value_1, 코인 = 다음 레벨 × value_2 × 코인 성장 (GM.13 표시와 같다).
	object SetMissileUpgrade(JsonData req)
	{
		Team me = Me(req);
		string code = Str(req, "code");
		int i = seed.missiles.FindIndex(m => m.code == code);
		if (i < 0 || i >= 6) throw new Refusal(-2, "없는 미사일입니다.");
		long next = me.miLvl[i] + 1;
		long iron = next * long.Parse(seed.missiles[i].value_1, Inv);
		if (me.iron < iron) throw new Refusal(-3, "철이 부족합니다.");
		double coin = next * Double(seed.missiles[i].value_2) * me.coinGrowth;
		me.iron -= iron;
		me.miLvl[i]++;
		me.miVal[i]++;
		me.coin = Math.Max(0, me.coin - coin);
		return new VOUserInfo { rtn_code = 0, rtn_message = seed.missiles[i].code_name + " LV." + next, iron = S(me.iron), spend_coin = CoinStr(coin) };
	}

	/// 우편함 (최근 것부터). 보여준 뒤 읽음으로 바꾼다.
	object GetMyPostList(JsonData req)
	{
		Team me = Me(req);
		JsonData list = new JsonData();
		list.SetJsonType(JsonType.Array);
		foreach (Post p in Enumerable.Reverse(me.posts)) {
			JsonData item = new JsonData();
			item["log_no"] = p.log_no;
			item["sender"] = p.sender;
			item["message_type"] = p.message_type;
			item["isRead"] = p.read ? "Y" : "N";
			list.Add(item);
			p.read = true;
		}
		JsonData reply = new JsonData();
		reply["rtn_code"] = 0;
		reply["rtn_message"] = string.Empty;
		reply["postBoxList"] = list;
		return reply.ToJson();
	}

	// ---- 리그 ----
	// 리그마다 interval_seconds 간격으로 회차가 열린다 (첫 요청 시각 기준). 회차 시간이 지나면 그 회차의 모든 짝을
	// 네 수치 (레벨, 전투기 전투력, 점령지 수, 일간 승수) 로 겨뤄 결과를 정한다: 수치마다 이기면 2점, 같으면 1점.

	DateTime Epoch { get { if (epoch == null) epoch = Now; return epoch.Value; } }
	int Round(SeedLeague lg) { return Math.Max(0, (int)Math.Floor((Now - Epoch).TotalSeconds / lg.interval_seconds)); }
	int[] Nums(Team t) { return new[] { t.level, FlightPower(t), ConquerCount(t), Daily(t) }; }

	/// 회차 r 의 짝 (원형 돌리기 방식, 홀수면 한 팀 쉼). r 회차 전에 들어온 팀만.
	List<KeyValuePair<Team, Team>> Pairs(SeedLeague lg, int r)
	{
		var list = teams.Values.Where(t => t.league_no == lg.league_no && t.joinedRound < r).OrderBy(t => t.user_no, StringComparer.Ordinal).ToList();
		if (list.Count % 2 == 1) list.Add(null);
		var pairs = new List<KeyValuePair<Team, Team>>();
		int n = list.Count;
		if (n < 2) return pairs;
		var rot = new List<Team> { list[0] };
		for (int i = 0; i < n - 1; i++) rot.Add(list[1 + (i + r - 1) % (n - 1)]);
		for (int k = 0; k < n / 2; k++)
			if (rot[k] != null && rot[n - 1 - k] != null) pairs.Add(new KeyValuePair<Team, Team>(rot[k], rot[n - 1 - k]));
		return pairs;
	}

	void SettleLeagues()
	{
		foreach (SeedLeague lg in seed.leagues) {
			int done, cur = Round(lg);
			settledRound.TryGetValue(lg.league_no, out done);
			for (int r = Math.Max(done + 1, cur - 999); r <= cur; r++) {
				foreach (var pair in Pairs(lg, r)) {
					var m = new Match { round = r, a = pair.Key, b = pair.Value, aNums = Nums(pair.Key), bNums = Nums(pair.Value) };
					for (int k = 0; k < 4; k++) {
						if (m.aNums[k] > m.bNums[k]) m.aScore += 2;
						else if (m.aNums[k] < m.bNums[k]) m.bScore += 2;
						else { m.aScore++; m.bScore++; }
					}
					if (m.aScore > m.bScore) { m.a.win++; m.b.lose++; }
					else if (m.aScore < m.bScore) { m.b.win++; m.a.lose++; }
					else { m.a.draw++; m.b.draw++; }
					matches[lg.league_no + ":" + r + ":" + m.a.user_no] = m;
					matches[lg.league_no + ":" + r + ":" + m.b.user_no] = m;
				}
			}
			settledRound[lg.league_no] = cur;
		}
	}

	static string ResultFor(Match m, Team me)
	{
		int mine = m.a == me ? m.aScore : m.bScore, theirs = m.a == me ? m.bScore : m.aScore;
		return mine > theirs ? "승리" : mine == theirs ? "무승부" : "패배";
	}

	object GetMyLeagueInfo(JsonData req)
	{
		Team me = Me(req);
		SeedLeague lg = LeagueOf(me);
		int cur = Round(lg);
		var table = teams.Values.Where(t => t.league_no == lg.league_no)
			.OrderByDescending(t => t.win).ThenByDescending(t => t.draw).ThenBy(t => t.lose).ThenByDescending(t => t.level).ThenBy(t => t.user_no, StringComparer.Ordinal)
			.Select(t => new VOMyLeagueTeamList { team_no = int.Parse(t.user_no, Inv), user_no = t.user_no, teamname = t.teamname, win = t.win, draw = t.draw, lose = t.lose,
				level = t.level, flight_power = FlightPower(t), conquer_count = ConquerCount(t), daily_win_count = Daily(t) }).ToList();
		var vs = new List<VOMyLeagueVSList>();
		for (int r = cur + 1; r >= Math.Max(me.joinedRound + 1, cur - 8); r--) {
			Match m;
			if (r <= cur) {
				if (!matches.TryGetValue(lg.league_no + ":" + r + ":" + me.user_no, out m)) continue;
			} else {
				var pair = Pairs(lg, r).FirstOrDefault(p => p.Key == me || p.Value == me);
				if (pair.Key == null) continue;
				m = new Match { a = pair.Key, b = pair.Value };
			}
			Team opp = m.a == me ? m.b : m.a;
			vs.Add(new VOMyLeagueVSList { vs_no = r, match = me.teamname + " vs " + opp.teamname, result = r <= cur ? ResultFor(m, me) : "미진행", confirm_tag = me.confirmed.Contains(r) ? "Y" : "N" });
		}
		return new VOMyLeagueInfo { rtn_code = 0, league_name = lg.league_name, vs_name = "제 " + (cur + 1) + " 회차",
			vs_remain_time = (int)Math.Ceiling((Epoch.AddSeconds((double)(cur + 1) * lg.interval_seconds) - Now).TotalSeconds),
			myLeagueTeamList = table, myLeagueVSList = vs };
	}

	/// 끝난 내 경기의 결과와 두 팀의 수치. 처음 확인하면 이기면 리그 보상, 비기면 반, 지면 0.
	object SetConfirmVSReward(JsonData req)
	{
		Team me = Me(req);
		SeedLeague lg = LeagueOf(me);
		int no = (int)Num(req, "vs_no", -1);
		Match m;
		if (no > Round(lg)) throw new Refusal(-2, "아직 진행되지 않은 경기입니다.");
		if (!matches.TryGetValue(lg.league_no + ":" + no + ":" + me.user_no, out m)) throw new Refusal(-1, "없는 경기입니다.");
		bool isA = m.a == me;
		int[] mine = isA ? m.aNums : m.bNums, theirs = isA ? m.bNums : m.aNums;
		string result = ResultFor(m, me);
		var v = new VOMyLeagueInfo { rtn_code = 0, rtn_message = result, vs_no = no, result = result,
			teamname = me.teamname, level = mine[0], flight_power = mine[1], conquer_count = mine[2], daily_win_count = mine[3], score = isA ? m.aScore : m.bScore,
			vs_teamname = (isA ? m.b : m.a).teamname, vs_level = theirs[0], vs_flight_power = theirs[1], vs_conquer_count = theirs[2], vs_daily_win_count = theirs[3],
			vs_score = isA ? m.bScore : m.aScore };
		if (!me.confirmed.Contains(no) && result != "패배") {
			int div = result == "승리" ? 1 : 2;
			v.reward_iron = lg.reward_iron / div;
			v.reward_NP = lg.reward_NP / div;
			v.reward_coin = (int)Math.Min(int.MaxValue, (double)lg.reward_coin_factor * Growth(me.coinGrowth) / div);
			me.iron += v.reward_iron;
			me.NP += v.reward_NP;
			me.coin += v.reward_coin;
		}
		me.confirmed.Add(no);
		return v;
	}

	// ---- 미션 ----
	// MISSION1 레벨 (로그인 때 보낸 것), MISSION2 리그 승수, MISSION3 도전 승수: 목표에 닿으면 "A", 받으면 "C".
	// MISSION4 연구: "N" 시작 전, "I" 진행 중 (object_value 초), "A" 끝남, "C" 받음.

	VOMyMissionInfo MissionOf(JsonData req)
	{
		string group = Str(req, "mission_group_code"), code = Str(req, "mission_code");
		VOMyMissionInfo m = seed.missions.FirstOrDefault(x => x.mission_group_code == group && x.mission_code == code);
		if (m == null) throw new Refusal(-2, "없는 미션입니다.");
		return m;
	}

	MissionState StateOf(Team t, VOMyMissionInfo m)
	{
		MissionState s;
		string key = m.mission_group_code + "_" + m.mission_code;
		if (!t.missions.TryGetValue(key, out s)) t.missions[key] = s = new MissionState();
		return s;
	}

	string Tag(Team t, VOMyMissionInfo m)
	{
		MissionState s = StateOf(t, m);
		if (s.tag == "C") return "C";
		if (m.mission_group_code == "MISSION4")
			return s.tag == "N" ? "N" : (Now - s.started).TotalSeconds >= m.object_value ? "A" : "I";
		int progress = m.mission_group_code == "MISSION1" ? t.level : m.mission_group_code == "MISSION2" ? t.win : t.challengeWins;
		return progress >= m.object_value ? "A" : "N";
	}

	VOMyMissionInfo MissionInfo(Team t, VOMyMissionInfo m)
	{
		string tag = Tag(t, m);
		int diff = 0;
		if (m.mission_group_code == "MISSION4")
			diff = tag == "N" ? 0 : tag == "I" ? (int)Math.Min(m.object_value, (Now - StateOf(t, m).started).TotalSeconds) : m.object_value;
		return new VOMyMissionInfo { rtn_code = 0, rtn_message = string.Empty, mission_group_code = m.mission_group_code, mission_code = m.mission_code,
			mission_type = m.mission_type, mission_name = m.mission_name, confirm_tag = tag, object_value = m.object_value, seconde_diff = diff,
			league_win_count = S(t.win), challenge_level = S(t.challengeWins),
			reward_1 = m.reward_1 ?? "0", reward_2 = m.reward_2 ?? "0", reward_3 = m.reward_3 ?? "0", reward_4 = m.reward_4 ?? "0",
			reward_iron = "0", reward_coin = "0", reward_NP = "0", iron = S(t.iron), NP = S(t.NP) };
	}

	object GetMissionList(JsonData req)
	{
		Team me = Me(req);
		return new VOUserInfo { rtn_code = 0, missionList = seed.missions.Select(m => MissionInfo(me, m)).ToList() };
	}

	object GetMissionInfo(JsonData req)
	{
		return MissionInfo(Me(req), MissionOf(req));
	}

	/// MISSION4 "N" → 연구 시작 ("I"). "A" → 보상 (코인 = reward_1×코인성장 + reward_2, 철 = reward_3, NP = reward_4) 후 "C".
	object SetMissionInfo(JsonData req)
	{
		Team me = Me(req);
		VOMyMissionInfo m = MissionOf(req);
		MissionState s = StateOf(me, m);
		string tag = Tag(me, m);
		if (m.mission_group_code == "MISSION4" && tag == "N") {
			s.tag = "I";
			s.started = Now;
			VOMyMissionInfo started = MissionInfo(me, m);
			started.rtn_message = "연구를 시작했습니다.";
			return started;
		}
		if (tag == "I") throw new Refusal(-3, "연구가 진행 중입니다.");
		if (tag == "C") throw new Refusal(-4, "이미 보상을 받은 미션입니다.");
		if (tag != "A") throw new Refusal(-5, "미션 목표를 아직 달성하지 못했습니다.");
		double coin = Double(m.reward_1) * Growth(me.coinGrowth) + Double(m.reward_2);
		long iron = (long)Double(m.reward_3), np = (long)Double(m.reward_4);
		me.iron += iron;
		me.NP += np;
		me.coin += coin;
		s.tag = "C";
		VOMyMissionInfo v = MissionInfo(me, m);
		v.rtn_message = "미션 보상을 받았습니다.";
		v.reward_iron = S(iron);
		v.reward_coin = CoinStr(coin);
		v.reward_NP = S(np);
		return v;
	}
}
