/*
 * Caches player selections, records, lifetime totals and item counts in fields backed by the
 * CryptPrefs key-value store. Each LoadX reads its key with a default of 0, stores the result in
 * the field and returns it. Each SaveX writes the key and then the field, so the two match after
 * either call. LoadTatal seeds starting currency for keys not yet present and then refreshes every
 * field.
 */
using UnityEngine;

[System.Serializable()]
public class UserInfo{
	public int					charSelected;
	public int					motoSelected;
	public int					relayChar;
	public int					highScore;
	public int					highRunScore;
	public int					highDestroyScore;
	public int					highDistance;
	public int					highGetGold;
	public int					highExp;
	public int					highDestroy;
	public int					totalGetGold;
	public int					totalDestroy;
	public int					totalRun;
	public int					totalRunTime;
	public int					goldCount;
	public int					starCount;
	public int					ironbagCount;
	public int					scooterCount;
	public int					underboneCount;
	public int					offroadCount;
	public int					replicaCount;
	public int					cruiserCount;
	public int					inviteCount;
	
	/// <summary>
	/// Call this once at startup before reading fields. Seeding must come before the load calls so
	/// that a freshly seeded key is what LoadGoldCount, LoadStarCount and LoadIronbagCount read
	/// back.
	/// </summary>
	public virtual void LoadTatal(int defaultGold, int defaultStar, int defaultIronbag){
		// Seeding happens only when the key is absent, so existing balances are not overwritten
		// here; a zero or negative default stores 0, so defaultGold -5 saves 0.
		if(!CryptPrefs.HasKey("GoldCount"))
			if(defaultGold > 0)	SaveGoldCount(defaultGold);
			else SaveGoldCount(0);			
		if(!CryptPrefs.HasKey("StarCount"))
			if(defaultStar > 0)	SaveStarCount(defaultStar);
			else SaveStarCount(0);			
		// The third counter is seeded only when the ComData flag is set; otherwise an absent key
		// simply loads as 0.
		if(ComData.isKakaoVersion)
			if(!CryptPrefs.HasKey("TireCount"))
				if(defaultIronbag > 0)	SaveIronbagCount(defaultIronbag);
				else SaveIronbagCount(0);			

		// These load calls overwrite every cached field with stored values, discarding any field
		// changes that were not saved.
		LoadCharSelected();
		LoadMotoSelected();
		LoadRelayChar();
		LoadHighScore();
		LoadHighRunScore();
		LoadHighDestroyScore();
		LoadHighDistance();
		LoadHighGetGold();
		LoadHighExp();
		LoadHighDestroy();
		LoadTotalGetGold();
		LoadTotalDestroy();
		LoadTotalRun();
		LoadTotalRunTime();
		LoadGoldCount();
		LoadStarCount();
		LoadIronbagCount();
		LoadScooterCount();
		LoadUnderboneCount();
		LoadOffroadCount();
		LoadReplicaCount();
		LoadCruiserCount();
		LoadInviteCount();
	}
	
	public virtual int LoadCharSelected(){
		// An absent key yields 0, so selection ID 0 is used until one is saved.
		charSelected = CryptPrefs.GetInt("CharSelectedID", 0);
		return charSelected;
	}
	
	public virtual void SaveCharSelected(int val){
		CryptPrefs.SetInt ("CharSelectedID", val);
		charSelected = val;
	}

	public virtual int LoadMotoSelected(){
		motoSelected = CryptPrefs.GetInt("MotoSelectedID", 0);
		return motoSelected;
	}
	
	public virtual void SaveMotoSelected(int val){
		CryptPrefs.SetInt ("MotoSelectedID", val);
		motoSelected = val;
	}

	public virtual int LoadRelayChar(){
		relayChar = CryptPrefs.GetInt("RelayCharID", 0);
		return relayChar;
	}
	
	public virtual void SaveRelayChar(int val){
		CryptPrefs.SetInt ("RelayCharID", val);
		relayChar = val;
	}
	
	public virtual int LoadHighScore(){
		highScore = CryptPrefs.GetInt("HighScore", 0);
		return highScore;
	}

	/// <summary>
	/// Records are stored as given. Nothing in this class compares a new value against the old one,
	/// so callers decide when a record is beaten.
	/// </summary>
	public virtual void SaveHighScore(int val){
		CryptPrefs.SetInt ("HighScore", val);
		highScore = val;
	}
	
	public virtual int LoadHighRunScore(){
		highRunScore = CryptPrefs.GetInt("HighRunScore", 0);
		return highRunScore;
	}

	public virtual void SaveHighRunScore(int val){
		CryptPrefs.SetInt ("HighRunScore", val);
		highRunScore = val;
	}
	
	public virtual int LoadHighDestroyScore(){
		highDestroyScore = CryptPrefs.GetInt("HighDestroyScore", 0);
		return highDestroyScore;
	}

	public virtual void SaveHighDestroyScore(int val){
		CryptPrefs.SetInt ("HighDestroyScore", val);
		highDestroyScore = val;
	}
	
	public virtual int LoadHighDistance(){
		highDistance = CryptPrefs.GetInt("HighDistance", 0);
		return highDistance;
	}

	public virtual void SaveHighDistance(int val){
		CryptPrefs.SetInt ("HighDistance", val);
		highDistance = val;
	}
	
	public virtual int LoadHighGetGold(){
		highGetGold = CryptPrefs.GetInt("HighGetGold", 0);
		return highGetGold;
	}

	public virtual void SaveHighGetGold(int val){
		CryptPrefs.SetInt ("HighGetGold", val);
		highGetGold = val;
	}
	
	public virtual int LoadHighExp(){
		highExp = CryptPrefs.GetInt("HighExp", 0);
		return highExp;
	}

	public virtual void SaveHighExp(int val){
		CryptPrefs.SetInt ("HighExp", val);
		highExp = val;
	}
	
	public virtual int LoadHighDestroy(){
		highDestroy = CryptPrefs.GetInt("HighDestroy", 0);
		return highDestroy;
	}

	public virtual void SaveHighDestroy(int val){
		CryptPrefs.SetInt ("HighDestroy", val);
		highDestroy = val;
	}
	
	/// <summary>
	/// Lifetime totals are stored as given, so accumulation happens in the caller before
	/// SaveTotalGetGold and the other total setters.
	/// </summary>
	public virtual int LoadTotalGetGold(){
		totalGetGold = CryptPrefs.GetInt("TotalGetGold", 0);
		return totalGetGold;
	}

	public virtual void SaveTotalGetGold(int val){
		CryptPrefs.SetInt ("TotalGetGold", val);
		totalGetGold = val;
	}
	
	public virtual int LoadTotalDestroy(){
		totalDestroy = CryptPrefs.GetInt("TotalDestroy", 0);
		return totalDestroy;
	}

	public virtual void SaveTotalDestroy(int val){
		CryptPrefs.SetInt ("TotalDestroy", val);
		totalDestroy = val;
	}
	
	public virtual int LoadTotalRun(){
		totalRun = CryptPrefs.GetInt("TotalRun", 0);
		return totalRun;
	}

	public virtual void SaveTotalRun(int val){
		CryptPrefs.SetInt ("TotalRun", val);
		totalRun = val;
	}
	
	public virtual int LoadTotalRunTime(){
		totalRunTime = CryptPrefs.GetInt("TotalRunTime", 0);
		return totalRunTime;
	}

	public virtual void SaveTotalRunTime(int val){
		CryptPrefs.SetInt ("TotalRunTime", val);
		totalRunTime = val;
	}
	
	/// <summary>
	/// SaveGoldCount replaces the stored amount, so the caller computes any additions and
	/// deductions.
	/// </summary>
	public virtual int LoadGoldCount(){
		goldCount = CryptPrefs.GetInt("GoldCount", 0);
		return goldCount;
	}

	public virtual void SaveGoldCount(int val){
		CryptPrefs.SetInt ("GoldCount", val);
		goldCount = val;
	}
	
	public virtual int LoadStarCount(){
		starCount = CryptPrefs.GetInt("StarCount", 0);
		return starCount;
	}

	public virtual void SaveStarCount(int val){
		CryptPrefs.SetInt ("StarCount", val);
		starCount = val;
	}

	/// <summary>
	/// The ironbag counter is persisted under the key TireCount, which is also the key LoadTatal
	/// checks before seeding it; renaming either side would split the value.
	/// </summary>
	public virtual int LoadIronbagCount(){
		ironbagCount = CryptPrefs.GetInt("TireCount", 0);
		return ironbagCount;
	}

	/// <summary>
	/// Writes the same TireCount key that LoadIronbagCount reads.
	/// </summary>
	public virtual void SaveIronbagCount(int val){
		CryptPrefs.SetInt ("TireCount", val);
		ironbagCount = val;
	}

	/// <summary>
	/// The per-model counters follow the same pattern as the records above: load with a zero
	/// default, then save and cache.
	/// </summary>
	public virtual int LoadScooterCount(){
		scooterCount = CryptPrefs.GetInt("ScooterCount", 0);
		return scooterCount;
	}

	public virtual void SaveScooterCount(int val){
		CryptPrefs.SetInt ("ScooterCount", val);
		scooterCount = val;
	}
	
	public virtual int LoadUnderboneCount(){
		underboneCount = CryptPrefs.GetInt("UnderboneCount", 0);
		return underboneCount;
	}

	public virtual void SaveUnderboneCount(int val){
		CryptPrefs.SetInt ("UnderboneCount", val);
		underboneCount = val;
	}
	
	public virtual int LoadOffroadCount(){
		offroadCount = CryptPrefs.GetInt("OffroadCount", 0);
		return offroadCount;
	}

	public virtual void SaveOffroadCount(int val){
		CryptPrefs.SetInt ("OffroadCount", val);
		offroadCount = val;
	}
	
	public virtual int LoadReplicaCount(){
		replicaCount = CryptPrefs.GetInt("ReplicaCount", 0);
		return replicaCount;
	}

	public virtual void SaveReplicaCount(int val){
		CryptPrefs.SetInt ("ReplicaCount", val);
		replicaCount = val;
	}
	
	public virtual int LoadCruiserCount(){
		cruiserCount = CryptPrefs.GetInt("CruiserCount", 0);
		return cruiserCount;
	}

	public virtual void SaveCruiserCount(int val){
		CryptPrefs.SetInt ("CruiserCount", val);
		cruiserCount = val;
	}
	
	/// <summary>
	/// inviteCount is loaded last in LoadTatal; a new field needs its own Load call there to be
	/// filled at startup.
	/// </summary>
	public virtual int LoadInviteCount(){
		inviteCount = CryptPrefs.GetInt("InviteCount", 0);
		return inviteCount;
	}

	public virtual void SaveInviteCount(int val){
		CryptPrefs.SetInt ("InviteCount", val);
		inviteCount = val;
	}
}
