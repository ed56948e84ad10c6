/*
 * Drives one player vehicle: it loads car and weapon stats, fires skills when game events occur,
 * and keeps HP, fill rate and damage-taken figures up to date as skill effects come and go. Awake
 * must run before SetCar, because SetCar needs the Health component, the state list and the skill
 * slots. SetCar must run before OnGameStart. Event handlers choose skills by their activation
 * condition and pass them to UseSkill. UseSkill applies each skill material at once, or stores it
 * as a timed State that CheckState later expires. Derived values are rebuilt from the base fields
 * plus every active State, never adjusted in place.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Player : MonoBehaviour {
	/// <summary>
	/// Pairs a timed skill material with the Time.time at which it expires.
	/// </summary>
	private class State{
		public SkillMaterial mat;
		public float m_fEndTime; //only for state
	}

	
	public Animation m_anime;
	public string m_szRunAnime = "idle";
	public AutoFire m_autoFire;
	public GameObject[] m_arWeapon;
	CarController m_carController;
	
	private CCar m_car;
	/// <summary>
	/// Five skill slots, filled by SetSkill; SetCar fills slots 0 and 1, and any slot may stay
	/// null.
	/// </summary>
	PlayerSkillData[] m_skills;
	List<State> m_listState;
	int m_iAddTime;

	/// <summary>
	/// m_iMaxHP is the figure shown to Health, rebuilt by CheckMaxHP; only the Base field is
	/// changed permanently by instant materials.
	/// </summary>
	int m_iMaxHP;
	int m_iMaxHPBase;
	float m_fFillRate;
	float m_fFillRateBase;

	int m_iScore;
	int m_iRobornCount = 1;

	int m_iCurrentWeaponType;
	float m_fWheel;
	float m_fTurn;

	int m_iBlockPassed;

	int m_iWheel = -1;
	int m_iTurn = -1;

	public bool m_bIsMainPlayer;

	/// <summary>
	/// Percent multipliers where 100 means 1x; skill materials add to or subtract from them.
	/// </summary>
	int m_iScoreMult = 100;
	int m_iPowerMult = 100; //equip power
	int m_iOriDamage = 100;

	bool m_bIsInvincible;

	int m_iDamageOnPlayerMult = 100;

	[SerializeField]
	private Health m_health;

	void Awake(){
		m_health = gameObject.GetComponent<Health>();
		m_iScore = 0;
		m_listState = new List<State>();
		m_skills = new PlayerSkillData[5];
	}

	/// <summary>
	/// m_carController is first assigned inside SetWeaponType(0), so that call has to come before
	/// m_carController.SetPlayer below.
	/// </summary>
	public void SetCar(int iID, int iSkillID){
		m_car = Main.g_carManager.GetCar(iID);
		m_iMaxHP = m_iMaxHPBase = m_car.HP;
		m_fFillRate = m_fFillRateBase = m_car.FillRate;
		m_iOriDamage = m_car.Damage;

		m_health.health = m_car.HP;
		m_health.maxHealth = m_car.HP;
		// Weapon slot i takes its stats from the car entry whose id is Main.m_areWeapons[i]; if
		// there is no such entry, that weapon keeps its existing settings.
		for(int i=0; i<m_arWeapon.Length; i++){
			CCar data = Main.g_carManager.GetCar((int)Main.m_areWeapons[i]);
			if(data != null){
				AutoFire autofire = m_arWeapon[i].GetComponentInChildren<AutoFire>();
				autofire.maxDistance = data.FiringDistance;
				PerFrameRaycast raycast = autofire.GetComponent<PerFrameRaycast>(); 
				raycast.m_fMaxDistance = data.FiringDistance;
				autofire.SetMaxBullet(data.Bullet);
				autofire.m_fMaxBulletAddRate = data.FillRate;
				autofire.fDamagePerShot = data.Damage;
				autofire.frequency = data.FiringRate;
			}
		}

		SetSkill(0, iSkillID);
		SetSkill(1, 101);
		SetWeaponType(0);
		SetFillRate();
		SetDamage();
		SetHurtRate();
		m_carController.SetPlayer(this);
		Debug.Log("hp: "+ m_iMaxHP + " HPBase: " + m_iMaxHPBase+ " FillRate: " + m_fFillRateBase);
		Main.g_gameController.m_score.fScoreMultRate = m_iScoreMult * 0.01f;

		if (null != m_anime) {
			m_anime.Stop ();
		}
	}

	public void SetSkill(int iIndex, int iID){
		Debug.Log("SetSkill, iIndex:" + iIndex + ", iID:" + iID);
		m_skills[iIndex] = Main.g_skillManager.getPlayerSkillData(iID);
	}

	public virtual void OnGameStart(){
		m_health.health = m_health.maxHealth;
		SetButton(1);
		if (null != m_anime && null != m_anime [m_szRunAnime]) {
			m_anime.Play (m_szRunAnime);
		}
		// Runs every filled slot whose condition is START, through UseSkillByIndex so that each
		// slot's Use() check applies.
		for(int i=0; i<m_skills.Length; i++){
			if(m_skills[i] != null && m_skills[i].skillData.eActiveCondition == eActiveConditionType.START){
				UseSkillByIndex(i);
			}
		}
	}

	public virtual void OnPause(){
		if (null != m_anime) {
			m_anime.Stop ();
		}
	}

	public virtual void OnResume(){
		if (null != m_anime && null != m_anime [m_szRunAnime]) {
			m_anime.Play (m_szRunAnime);
		}
	}

	public void OnFireSpecial(){
		Debug.Log("FireSpecial");
		for(int i=0; i<m_skills.Length; i++){
			if(m_skills[i] != null && m_skills[i].skillData.eActiveCondition == eActiveConditionType.CLICK){
				UseSkillByIndex(i);
			}
		}
	}

	/// <summary>
	/// Unlike the other triggers, this applies PASS_CHECK skills by id through UseSkillByID, so the
	/// slot's Use() is not called; the else branch only logs.
	/// </summary>
	public void OnPassBlock(){
		Debug.Log("----- OnPassBlock, add time " + m_iAddTime + " ------");
		m_iBlockPassed++; 
		for(int i=0; i<m_skills.Length; i++){
			if(m_skills[i] != null && m_skills[i].skillData.eActiveCondition == eActiveConditionType.PASS_CHECK){
				UseSkillByID(m_skills[i].iSkillID);
			}
			else{
				if(m_skills[i]!=null)
					Debug.Log(i+" "+m_skills[i].iSkillID+" "+m_skills[i].skillData.eActiveCondition);
			}
		}
	}

	/// <summary>
	/// The picked-up object's name is read as a skill id. The object is destroyed only when the
	/// name parses as an integer, even if no skill has that id.
	/// </summary>
	public void OnEatItem(GameObject go){
		int id = 0;
		if(int.TryParse(go.name, out id)){
			SkillData data = Main.g_skillManager.GetSkillData(id);
			if(null != data){
				UseSkill(data);
			}
			else
				Debug.LogWarning("no skill with id " + id);
			UnityEngine.Object.Destroy(go);
		}
	}

	public void OnNoHP(){
		for(int i=0; i<m_skills.Length; i++){
			if(m_skills[i] != null && m_skills[i].skillData.eActiveCondition == eActiveConditionType.NO_HP){
				UseSkillByIndex(i);
			}
		}
	}

	public void UseSkillByID(int ID){
		SkillData data = Main.g_skillManager.GetSkillData(ID);
		if(null != data){
			UseSkill(data);
		}
		else
			Debug.LogError("skill id " + ID + " null");
	}
	
	/// <summary>
	/// A high index or an empty slot returns silently. When Use() returns false, an error is logged
	/// and no effect is applied.
	/// </summary>
	public void UseSkillByIndex(int iIndex){
		if(iIndex >= m_skills.Length || m_skills[iIndex] == null)
			return;
		Debug.Log("[Player] UseSkillByIndex index:" + iIndex);
		if(m_skills[iIndex].Use()){
			Debug.Log("[Player] UseSkillByIndex try use skill succ, id " + m_skills[iIndex].iSkillID);
			UseSkill(m_skills[iIndex].skillData);
		}
		else
			Debug.LogError("m_skills[" + iIndex + "] use fail");
	}
	
	/// <summary>
	/// A material with iDuration &gt; 0 is stored through AddState before the switch, so the MAX_HP
	/// cases skip their permanent change and work through CheckMaxHP instead. The multiplier cases
	/// apply at once either way, and CheckState removes them later only for timed ones. All derived
	/// values are recomputed after the loop.
	/// </summary>
	private void UseSkill(SkillData data){ //add material
		if(null != data){
			Debug.Log("UseSkill id" + data.iSkillID);
			bool isState = false;
			SkillManager.GetEffect(data, this);
			foreach(int iID in data.iSkillMaterialIDs){
				SkillMaterial mat = Main.g_skillManager.getSkillMaterial(iID);
				if(null != mat){
					if(mat.iDuration > 0){
						AddState(mat);
						isState = true;
					}
					else
						isState = false;
					Debug.Log("apply skillMaterial:" + mat.iID 
					          + " duration:" + mat.iDuration 
					          + " type:" + mat.eType + " " + (int)mat.eType 
					          + " value:" + mat.iArg + " isState:" + isState);
					switch(mat.eType){
					case eSkillMaterialType.MAX_HP_ADD:
						if(isState == false)
							m_iMaxHPBase += mat.iArg;
						break;
						
					case eSkillMaterialType.INSTANT_HP_ADD:
						if(isState == false){
							m_health.health += mat.iArg;
							Main.g_gameController.OnMainPlayerHeal();
						}
						else
							Debug.LogError("INSTANT_HP_ADD cannot be state");
						break;
						
					case eSkillMaterialType.EQUIP_MULT:
						m_iPowerMult += mat.iArg;
						break;
						
					case eSkillMaterialType.GET_GOLD_MULT:
						m_iScoreMult += mat.iArg;
						Main.g_gameController.m_score.fScoreMultRate = m_iScoreMult * 0.01f;
						break;
						
					case eSkillMaterialType.GET_DAMAGE_MULT:
						m_iDamageOnPlayerMult += mat.iArg;
						break;
						
					case eSkillMaterialType.MAX_HP_MULT:
						if(isState == false)
							m_iMaxHPBase = Mathf.RoundToInt(m_iMaxHPBase * (100 + mat.iArg) * 0.01f);
						break;
						
						
					case eSkillMaterialType.FILLRATE_MULT:
						break;
					case eSkillMaterialType.FILLRATE_ADD:
						break;
						
					// m_bIsInvincible is cleared only when a SUPER state expires in CheckState, so
					// an instant SUPER keeps it set.
					case eSkillMaterialType.SUPER:
						m_bIsInvincible = true;
						m_health.invincible = true;
						break;
						
					case eSkillMaterialType.SLOW_BOMB:
						// iArg is an offset in percent, e.g. -30 passes 0.7.
						m_autoFire.FireSlowBullet((100 + mat.iArg) * 0.01f);
						break;
						
					case eSkillMaterialType.BOMB:
						m_autoFire.FireSPBullet(mat.iArg);
						break;
						
					case eSkillMaterialType.REBORN:
						if(isState == false)
							m_health.health = Mathf.RoundToInt(m_iMaxHP * 0.5f);
						else
							Debug.LogError("REBORN cannot be state");
						break;
					}
				}
			}
			CheckMaxHP();
			CheckFillRate();
			SetDamage();
			SetHurtRate();
		}
		else
			Debug.Log("use skill data null");
	}

	private void AddState(SkillMaterial matAdd){
		State newState = new State();
		newState.mat = matAdd;
		// Timed from Time.time, e.g. added at 10 s with duration 5, it expires at the first
		// CheckState with Time.time >= 15.
		newState.m_fEndTime = Time.time + matAdd.iDuration;
		m_listState.Add(newState);
		
		CheckFillRate();
		CheckMaxHP();
		SetDamage();
		SetHurtRate();
	}

	public void SetButton(int iState){
		m_carController.SetButton (1 == iState);
	}
	
	/// <summary>
	/// Called from outside on a repeating schedule. Expired states undo their additive multipliers,
	/// and the derived values are recomputed only if something was removed.
	/// </summary>
	public void CheckState(){
		bool anychange = false;
		for(int i=m_listState.Count-1; i>=0; i--){ //要倒過來, 因為會remove
			SkillMaterial mat = m_listState[i].mat;
			if(m_listState[i].m_fEndTime <= Time.time){
				switch(mat.eType){
				case eSkillMaterialType.INSTANT_HP_ADD:
				case eSkillMaterialType.MAX_HP_ADD:
				case eSkillMaterialType.MAX_HP_MULT:
				case eSkillMaterialType.REBORN:
				case eSkillMaterialType.FILLRATE_MULT:
				case eSkillMaterialType.FILLRATE_ADD:
					Debug.LogError(mat.eType + " should NOT be state");
					break;
					
				case eSkillMaterialType.EQUIP_MULT:
					m_iPowerMult -= mat.iArg;
					break;
					
				case eSkillMaterialType.GET_GOLD_MULT:
					m_iScoreMult -= mat.iArg;
					Main.g_gameController.m_score.fScoreMultRate = m_iScoreMult * 0.01f;
					break;
					
				case eSkillMaterialType.GET_DAMAGE_MULT:
					m_iDamageOnPlayerMult -= mat.iArg;
					break;
					
				case eSkillMaterialType.SUPER:
					// This clears invincibility even while the shield is held. The next
					// UpdateInput sets it again if the wheel is still above 0.45. A later
					// SUPER state still running keeps it.
					if(!m_listState.Exists(s => s.mat.eType == eSkillMaterialType.SUPER && s.m_fEndTime > Time.time)){
						m_health.invincible = false;
						m_bIsInvincible = false;
					}
					break;
				}
				m_listState.RemoveAt(i);
				anychange = true;
			}
		}
		if(anychange == true){
			CheckFillRate();
			CheckMaxHP();
			SetDamage();
			SetHurtRate();
		}
	}

	/// <summary>
	/// Result is base * (100 + sum of MULT) * 0.01 + sum of ADD, e.g. base 2.0 with one
	/// FILLRATE_MULT of 50 gives 3.0.
	/// </summary>
	private void CheckFillRate(){
		m_fFillRate = m_fFillRateBase;
		int add = 0;
		int mult = 100;
		foreach(State state in m_listState){
			if(state.mat.eType == eSkillMaterialType.FILLRATE_ADD){
				add += state.mat.iArg;
			}
			else if(state.mat.eType == eSkillMaterialType.FILLRATE_MULT){
				mult += state.mat.iArg;
			}
		}
		Debug.Log("FillRateBase: " + m_fFillRate + " iAdd: " + add + " iMult: " + mult);
		m_fFillRate = m_fFillRate * mult * 0.01f + add;
		SetFillRate();
	}

	/// <summary>
	/// m_iDamageOnPlayerMult 100 with a GET_DAMAGE_MULT of -50 gives 0.5.
	/// </summary>
	private void SetHurtRate(){
		m_health.m_fDamagePercent = m_iDamageOnPlayerMult * 0.01f;
	}

	private void SetDamage(){
	}
	
	private void SetFillRate(){
	}

	/// <summary>
	/// Same formula as CheckFillRate, rounded before ADD, e.g. base 200 with MULT 50 and ADD 30
	/// gives RoundToInt(300) + 30 = 330.
	/// </summary>
	private void CheckMaxHP(){
		m_iMaxHP = m_iMaxHPBase;
		int add = 0;
		int mult = 100;
		foreach(State state in m_listState){
			if(state.mat.eType == eSkillMaterialType.MAX_HP_ADD){
				add += state.mat.iArg;
			}
			else if(state.mat.eType == eSkillMaterialType.MAX_HP_MULT){
				mult += state.mat.iArg;
			}
		}
		m_iMaxHP = Mathf.RoundToInt(m_iMaxHPBase * mult * 0.01f) + add;
		m_health.maxHealth = m_iMaxHP;
	}
	
	/// <summary>
	/// Turns off the collider and input buttons, and tells the game controller only if this is the
	/// main player.
	/// </summary>
	public void OnPlayerDead(){
		if (null != m_anime) {
			m_anime.Stop ();
		}
		collider.enabled = false;
		SetButton (0);
		
		if(m_bIsMainPlayer){
			Main.g_gameController.OnMainPlayerDead();
		}
		Main.g_soundManager.PlayOneShot(eSoundID.EXPLOSION, true);
	}
	
	public void OnPlayerDamage(){
		if(true == m_bIsMainPlayer){
			Main.g_gameController.OnMainPlayerDamage();
		}
		Main.g_soundManager.PlayOneShot(eSoundID.PLAYER_DAMAGE, true);
	}
	
	public int Gold{
		get{
			return m_iScore;
		}
	}
	
	public float BulletPercent{
		get { return m_autoFire.Percent; }
	}
	
	public float Bullet{
		get { return m_autoFire.m_fBullet; }
	}

	public float MaxBullet {
		get { return m_autoFire.m_fMaxBulletAmount; }
	}
	
	public float HPPercent{
		get { return m_health.m_fPercent; }
	}
	
	public float HP{
		get{ return m_health.health; }
		// Writes go through SetHPWithSignal, while UseSkill sets m_health.health directly.
		set{ m_health.SetHPWithSignal(value); }
	}

	public float MaxHP{
		get{ return m_health.maxHealth; }
	}
	
	public float FillRate{
		get { return m_fFillRate; } 
	}

	public int RobornCount{
		get { return m_iRobornCount; }
		set { m_iRobornCount = value; }
	}

	public int BlockPassed{
		get { return m_iBlockPassed; }
	}

	public Health Health{
		get { return m_health; }
	}


	/// <summary>
	/// Each face button asks the HUD to select weapon slot 0 to 3.
	/// </summary>
	public void UpdateInput(){
		if(Main.g_bikeInput.GetButton(eBikeButton.R_RIGHT)){
			Main.g_gameController.m_hud.SetCurrentWeapon(0);
		}
		if(Main.g_bikeInput.GetButton(eBikeButton.R_DOWN)){
			Main.g_gameController.m_hud.SetCurrentWeapon(1);
		}
		if(Main.g_bikeInput.GetButton(eBikeButton.R_LEFT)){
			Main.g_gameController.m_hud.SetCurrentWeapon(2);
		}
		if(Main.g_bikeInput.GetButton(eBikeButton.R_UP)){
			Main.g_gameController.m_hud.SetCurrentWeapon(3);
		}
		m_fWheel = Main.g_bikeInput.GetWheelRate(); //1~-1
		// With the shield equipped and no skill invincibility, the wheel rate sets invincibility
		// each call, e.g. 0.5 turns it on and 0.3 turns it off.
		if(eWeaponType.SHIELD == Main.m_areWeapons[m_iCurrentWeaponType] && !m_bIsInvincible){
			if(m_fWheel > 0.45f){
				m_health.invincible = true;
			}
			else{
				m_health.invincible = false;
			}
		}
		m_autoFire.m_fWheel = m_fWheel;
		
		m_fTurn = Main.g_bikeInput.GetStemLean();
		m_carController.SetRotate(m_fTurn);
	}

	/// <summary>
	/// Out-of-range types are ignored. Only the chosen weapon stays active, and m_autoFire and
	/// m_carController are rebound to that weapon's components.
	/// </summary>
	public void SetWeaponType(int iType){
		if(iType < 0 || iType >= m_arWeapon.Length)
			return;
		Debug.Log(iType);
		m_iCurrentWeaponType = iType;
		if(!m_bIsInvincible) //僅非自己開啟的無敵 才需自動lock
			m_health.invincible = false;
		for(int i=0; i<m_arWeapon.Length; i++){
			if(i == iType){
				m_arWeapon[i].SetActive(true);
				m_autoFire = m_arWeapon[i].GetComponentInChildren<AutoFire>();
				m_autoFire.bIsSend = m_bIsMainPlayer;
				m_carController = m_arWeapon[i].GetComponent<CarController>();
				m_carController.SetPlayer(this);
				SetDamage();
				
				// Buttons are re-enabled only if the game is already running, so a switch before
				// the start does not enable input.
				if(Main.g_gameController.IsGameStart()){
					SetButton(1);
				}
			}
			else{
				m_arWeapon[i].SetActive(false);
			}
		}
	}

	public bool IsDie(){
		return m_health.dead;
	}

}
