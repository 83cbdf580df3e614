/*
 * Holds one player's session state as a singleton: the player's own three map slots, three fetched
 * random maps, one friend's map, the map being played, crystals and a mailbox. Most values are
 * kept as ObscuredInt or ObscuredString, and most members are plain getter and setter pairs, with
 * the per-slot ones indexing three-element arrays by an ObscuredInt cast to int. Awake takes the
 * ID from the device identifier, sets the paid value from AppInfomation, and reloads the three
 * temp map layouts and types from ObscuredPrefs. Only the two temp map setters write back to those
 * prefs. LogInTimeOut and ServerConnect ask ServerInterface_Secure to connect if login is still
 * false.
 */
using UnityEngine;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections.Generic;

/// <summary>
/// Callers reach this class through Singleton&lt;User&gt;.Instance, so they all read and write the
/// same arrays and fields.
/// </summary>
public class User : Singleton<User> {
	/// <summary>
	/// NonSerialized keeps Unity from saving this flag, so it starts false on every run; nothing in
	/// this class sets it to true, and LogInTimeOut only reads it.
	/// </summary>
	[System.NonSerialized]
	public bool login = false;
	/// <summary>
	/// Set once in Awake: 0 when AppInfomation reports a free app, 100 otherwise.
	/// </summary>
	private ObscuredInt _userPaid;

	private ObscuredString _userID;
	/// <summary>
	/// Starts at tier 1 until SetMapTier changes it.
	/// </summary>
	private ObscuredInt _mapTier = 1;
	private ObscuredInt _userChoiceMyNumber = 0;
	/// <summary>
	/// Names may carry an '@' suffix, which GetMapname removes unless idTag is true.
	/// </summary>
	private ObscuredString[] _userMapname = {"NoName","NoName","NoName"};
	private ObscuredInt _userMapSlot;
	private ObscuredInt _userUsedCost;
	/// <summary>
	/// One layout string per slot, kept in step with ObscuredPrefs by SetUserTempMapInfo and
	/// reloaded in Awake.
	/// </summary>
	private ObscuredString[] _userTempMapInfo = new ObscuredString[3];
	private ObscuredInt[] _userTempMapType = new ObscuredInt[3];
	/// <summary>
	/// The per-slot stat arrays below all share index 0 to 2 with the slot arrays above, and any
	/// other index throws IndexOutOfRangeException.
	/// </summary>
	private ObscuredInt[] _userVoteLike = new ObscuredInt[3];
	private ObscuredInt[] _userVoteUnlike = new ObscuredInt[3];
	private ObscuredInt[] _userVoteHard = new ObscuredInt[3];
	private ObscuredInt[] _userVoteEasy = new ObscuredInt[3];
	private ObscuredInt[] _userUsedBlock = new ObscuredInt[3];
	private ObscuredInt[] _userUsedTrigger = new ObscuredInt[3];
	private ObscuredInt[] _userVisitor = new ObscuredInt[3];
	private ObscuredInt[] _userClear = new ObscuredInt[3];
	private ObscuredInt _userCrystal;
	private ObscuredInt _userBuyNumber;

	/// <summary>
	/// Index of the random map chosen from the three below.
	/// </summary>
	private ObscuredInt _userChoiceRandomNumber;
	/// <summary>
	/// The arrays from here to _randomClear are parallel: entry i across all of them describes one
	/// fetched map.
	/// </summary>
	private ObscuredString[] _randomID = new ObscuredString[3];
	private ObscuredString[] _randomNickname = new ObscuredString[3];
	private ObscuredInt[] _randomSlot = new ObscuredInt[3];
	private ObscuredString[] _randomMapInfo = new ObscuredString[3];
	private ObscuredInt[] _randomMapTier = new ObscuredInt[3];
    private ObscuredInt[] _randomMapType = new ObscuredInt[3];
	private ObscuredInt[] _randomVoteLike = new ObscuredInt[3];
	private ObscuredInt[] _randomVoteUnlike = new ObscuredInt[3];
	private ObscuredInt[] _randomVoteHard = new ObscuredInt[3];
	private ObscuredInt[] _randomVoteEasy = new ObscuredInt[3];
	private ObscuredInt[] _randomUsedBlock = new ObscuredInt[3];
	private ObscuredInt[] _randomUsedTrigger = new ObscuredInt[3];
	private ObscuredInt[] _randomVisitor = new ObscuredInt[3];
	private ObscuredInt[] _randomClear = new ObscuredInt[3];

	/// <summary>
	/// The friend fields describe a single map, so their accessors take no index.
	/// </summary>
	private ObscuredString _friendID;
	private ObscuredString _friendNickname;
	private ObscuredInt _friendSlot;
	private ObscuredString _friendMapInfo;
	private ObscuredInt _friendMapTier;
    private ObscuredInt _friendMapType;
	private ObscuredInt _friendVoteLike;
	private ObscuredInt _friendVoteUnlike;
	private ObscuredInt _friendVoteHard;
	private ObscuredInt _friendVoteEasy;
	private ObscuredInt _friendUsedBlock;
	private ObscuredInt _friendUsedTrigger;
	private ObscuredInt _friendVisitor;
	private ObscuredInt _friendClear;
	public List<Mail> mailBox = new List<Mail>();

	/// <summary>
	/// Layout string of the map about to be played, read back through GetPlayMapInfo.
	/// </summary>
	private ObscuredString _playMapInfo;
	
	//=====API=====
	public ObscuredInt GetUserPaid(){return _userPaid;}
	
	public ObscuredString GetUserID(){return _userID;}
	public void SetUserID(ObscuredString id){_userID = id;}

	public ObscuredInt GetUserCrystal(){return _userCrystal;}
	public void SetUserCrystal(ObscuredInt crystal){_userCrystal = crystal;}
	
	public ObscuredInt GetUserBuyNumber(){return _userBuyNumber;}
	public void SetUserBuyNumber(ObscuredInt userBuyNumber){_userBuyNumber = userBuyNumber;}
		                             
	public ObscuredInt GetMapTier(){return _mapTier;}
	public void SetMapTier(ObscuredInt mapTier){_mapTier = mapTier;}
		                             
	public string GetPlayMapInfo(){return (string)_playMapInfo;}
	public void SetPlayMapInfo(string mapInfo){_playMapInfo = mapInfo;}
		                             
	public ObscuredInt GetChoiceMyNumber(){return _userChoiceMyNumber;}
	public void SetChoiceMyNumber(ObscuredInt userChoiceMyNumber){_userChoiceMyNumber = userChoiceMyNumber;}
		                             	
	public ObscuredInt GetUserMapSlot(){return _userMapSlot;}
	public void SetUserMapSlot(ObscuredInt slot){_userMapSlot = slot;}
		                             
	/// <summary>
	/// Without idTag, only the text before the first '@' is returned: "Hill@x1" becomes "Hill", and
	/// a name with no '@' comes back whole.
	/// </summary>
	public ObscuredString GetMapname(ObscuredInt number, bool idTag = false){
		if(!idTag)
			return _userMapname[(int)number].ToString().Split('@')[0];
		else
			return _userMapname[(int)number];
	}
	/// <summary>
	/// Stores the name as given, including any '@' part.
	/// </summary>
	public void SetMapname(ObscuredInt number, ObscuredString nickname){_userMapname[(int)number] = nickname;}

	public ObscuredInt GetUsedCost(){return _userUsedCost;}
	public void SetUsedCost(ObscuredInt cost){_userUsedCost = cost;}

	public string GetUserTempMapInfo(ObscuredInt number){return _userTempMapInfo[(int)number];}
	/// <summary>
	/// Updates memory and ObscuredPrefs together, so the value survives a restart and Awake reloads
	/// it.
	/// </summary>
	public void SetUserTempMapInfo(ObscuredInt number, string tempMapInfo){
		_userTempMapInfo[(int)number] = tempMapInfo;
		// Awake reads the same key built from a plain int, so the two line up only when the
		// number's text form is the plain decimal index, such as "TempMapInfo2".
		ObscuredPrefs.SetString("TempMapInfo" +number, tempMapInfo);
	}

	public ObscuredInt GetUserTempMapType(ObscuredInt number){return _userTempMapType[(int)number];}
	/// <summary>
	/// Persists like SetUserTempMapInfo, under the "TempMapType" key prefix.
	/// </summary>
	public void SetUserTempMapType(ObscuredInt number, ObscuredInt tempMapType){
		_userTempMapType[(int)number] = tempMapType;
		ObscuredPrefs.SetInt("TempMapType" +number, tempMapType);}

	public ObscuredInt GetVoteLike(ObscuredInt number){return _userVoteLike[(int)number];}
	public void SetVoteLike(ObscuredInt number, ObscuredInt vote){_userVoteLike[(int)number] = vote;}
		                             
	public ObscuredInt GetVoteUnlike(ObscuredInt number){return _userVoteUnlike[(int)number];}
	public void SetVoteUnlike(ObscuredInt number, ObscuredInt vote){_userVoteUnlike[(int)number] = vote;}
		                             
	public ObscuredInt GetVoteHard(ObscuredInt number){return _userVoteHard[(int)number];}
	public void SetVoteHard(ObscuredInt number, ObscuredInt vote){_userVoteHard[(int)number] = vote;}
		                             
	public ObscuredInt GetVoteEasy(ObscuredInt number){return _userVoteEasy[(int)number];}
	public void SetVoteEasy(ObscuredInt number, ObscuredInt vote){_userVoteEasy[(int)number] = vote;}
		                             
	public ObscuredInt GetUsedBlock(ObscuredInt number){return _userUsedBlock[(int)number];}
	public void SetUsedBlock(ObscuredInt number, ObscuredInt usedBlock){_userUsedBlock[(int)number]	= usedBlock;}
	/// <summary>
	/// Plus and Minus change the count by one with no bounds check, so repeated Minus calls can
	/// take it below zero.
	/// </summary>
	public void PlusUsedBlock(ObscuredInt number){_userUsedBlock[(int)number]++;}
	public void MinusUsedBlock(ObscuredInt number){_userUsedBlock[(int)number]--;}
		                             
	public ObscuredInt GetUsedTrigger(ObscuredInt number){return _userUsedTrigger[(int)number];}
	public void SetUsedTrigger(ObscuredInt number, ObscuredInt usedTrigger){_userUsedTrigger[(int)number] = usedTrigger;}
	public void PlusUsedTrigger(ObscuredInt number){_userUsedTrigger[(int)number]++;}
	public void MinusUsedTrigger(ObscuredInt number){_userUsedTrigger[(int)number]--;}

	public ObscuredInt GetVisitor(ObscuredInt number){return _userVisitor[(int)number];}
	public void SetVisitor(ObscuredInt number, ObscuredInt visitor){_userVisitor[(int)number] = visitor;}
		                             
	public ObscuredInt GetClear(ObscuredInt number){return _userClear[(int)number];}
	public void SetClear(ObscuredInt number, ObscuredInt clear){_userClear[(int)number] = clear;}

	
	public ObscuredInt GetChoiceRandomNumber(){return _userChoiceRandomNumber;}
	public void SetChoiceRandomNumber(ObscuredInt userChoiceRandomNumber){_userChoiceRandomNumber = userChoiceRandomNumber;}
		                             
	/// <summary>
	/// Only the own-slot temp map setters persist anything; the random and friend values live in
	/// memory until the next fetch or restart.
	/// </summary>
	public ObscuredString GetRandomID(ObscuredInt number){return _randomID[(int)number];}
	public void SetRandomID(ObscuredInt number, ObscuredString id){_randomID[(int)number] = id;}
		                             
	/// <summary>
	/// Same '@' stripping as GetMapname, applied to the chosen random entry.
	/// </summary>
	public ObscuredString GetRandomNickname(ObscuredInt number, bool idTag = false){
		if(!idTag)
			return _randomNickname[(int)number].ToString().Split('@')[0];
		else
			return _randomNickname[(int)number];
	}
	public void SetRandomNickname(ObscuredInt number, ObscuredString nickname){_randomNickname[(int)number] = nickname;}
		                             
	public ObscuredInt GetRandomSlot(ObscuredInt number){return _randomSlot[(int)number];}
	public void SetRandomSlot(ObscuredInt number, ObscuredInt slot){_randomSlot[(int)number] = slot;}
		                             
	public string GetRandomMapInfo(ObscuredInt number){return _randomMapInfo[(int)number];}
	public void SetRandomMapInfo(ObscuredInt number, string mapInfo){_randomMapInfo[(int)number] = mapInfo;}
		                             
	public ObscuredInt GetRandomMapTier(ObscuredInt number){return _randomMapTier[(int)number];}
	public void SetRandomMapTier(ObscuredInt number, ObscuredInt mapTier){_randomMapTier[(int)number] = mapTier;}

    public ObscuredInt GetRandomMapType(ObscuredInt number) { return _randomMapType[(int)number]; }
    public void SetRandomMapType(ObscuredInt number, ObscuredInt type) { _randomMapType[(int)number] = type; }
		                             
	public ObscuredInt GetRandomVoteLike(ObscuredInt number){return _randomVoteLike[(int)number];}
	public void SetRandomVoteLike(ObscuredInt number, ObscuredInt vote){_randomVoteLike[(int)number] = vote;}
		                             
	public ObscuredInt GetRandomVoteUnlike(ObscuredInt number){return _randomVoteUnlike[(int)number];}
	public void SetRandomVoteUnlike(ObscuredInt number, ObscuredInt vote){_randomVoteUnlike[(int)number] = vote;}
		                             
	public ObscuredInt GetRandomVoteHard(ObscuredInt number){return _randomVoteHard[(int)number];}
	public void SetRandomVoteHard(ObscuredInt number, ObscuredInt vote){_randomVoteHard[(int)number] = vote;}
		                             
	public ObscuredInt GetRandomVoteEasy(ObscuredInt number){return _randomVoteEasy[(int)number];}
	public void SetRandomVoteEasy(ObscuredInt number, ObscuredInt vote){_randomVoteEasy[(int)number] = vote;}
		                             
	public ObscuredInt GetRandomUsedBlock(ObscuredInt number){return _randomUsedBlock[(int)number];}
	public void SetRandomUsedBlock(ObscuredInt number, ObscuredInt usedBlock){_randomUsedBlock[(int)number] = usedBlock;}
		                             
	public ObscuredInt GetRandomUsedTrigger(ObscuredInt number){return _randomUsedTrigger[(int)number];}
	public void SetRandomUsedTrigger(ObscuredInt number, ObscuredInt usedTrigger){_randomUsedTrigger[(int)number] = usedTrigger;}
		                             
	public ObscuredInt GetRandomVisitor(ObscuredInt number){return _randomVisitor[(int)number];}
	public void SetRandomVisitor(ObscuredInt number, ObscuredInt visitor){_randomVisitor[(int)number] = visitor;}
		                             
	public ObscuredInt GetRandomClear(ObscuredInt number){return _randomClear[(int)number];}
	public void SetRandomClear(ObscuredInt number, ObscuredInt clear){_randomClear[(int)number] = clear;}

	public ObscuredString GetFriendID(){return _friendID;}
	public void SetFriendID(ObscuredString id){_friendID = id;}
	
	/// <summary>
	/// Returns the part before the first '@' unless idTag is true, matching the other nickname
	/// getters.
	/// </summary>
	public ObscuredString GetFriendNickname(bool idTag = false){
		if(!idTag)
			return _friendNickname.ToString().Split('@')[0];
		else
			return _friendNickname;
	}
	public void SetFriendNickname(ObscuredString nickname){_friendNickname = nickname;}

	
	public ObscuredInt GetFriendSlot(){return _friendSlot;}
	public void SetFriendSlot(ObscuredInt slot){_friendSlot = slot;}
		                             
	/// <summary>
	/// Stored obscured but handed back as a plain string.
	/// </summary>
	public string GetFriendMapInfo(){return (string)_friendMapInfo;}
	public void SetFriendMapInfo(string mapInfo){_friendMapInfo = mapInfo;}
		                             
	public ObscuredInt GetFriendMapTier(){return _friendMapTier;}
	public void SetFriendMapTier(ObscuredInt mapTier){_friendMapTier = mapTier;}

    public ObscuredInt GetFriendMapType() { return _friendMapType; }
    public void SetFriendMapType(ObscuredInt type) { _friendMapType = type; }
		                             
	public ObscuredInt GetFriendVoteLike(){return _friendVoteLike;}
	public void SetFriendVoteLike(ObscuredInt vote){_friendVoteLike = vote;}
		                             
	public ObscuredInt GetFriendVoteUnlike(){return _friendVoteUnlike;}
	public void SetFriendVoteUnlike(ObscuredInt vote){_friendVoteUnlike = vote;}
		                             
	public ObscuredInt GetFriendVoteHard(){return _friendVoteHard;}
	public void SetFriendVoteHard(ObscuredInt vote){_friendVoteHard = vote;}
		                             
	public ObscuredInt GetFriendVoteEasy(){return _friendVoteEasy;}
	public void SetFriendVoteEasy(ObscuredInt vote){_friendVoteEasy = vote;}
		                             
	public ObscuredInt GetFriendUsedBlock(){return _friendUsedBlock;}
	public void SetFriendUsedBlock(ObscuredInt usedBlock){_friendUsedBlock = usedBlock;}
		                             
	public ObscuredInt GetFriendUsedTrigger(){return _friendUsedTrigger;}
	public void SetFriendUsedTrigger(ObscuredInt usedTrigger){_friendUsedTrigger = usedTrigger;}
		                             
	public ObscuredInt GetFriendVisitor(){return _friendVisitor;}
	public void SetFriendVisitor(ObscuredInt visitor){_friendVisitor = visitor;}
		                             
	public ObscuredInt GetFriendClear(){return _friendClear;}
	public void SetFriendClear(ObscuredInt clear){_friendClear = clear;}

	/// <summary>
	/// Runs before other code uses the instance, so the ID, paid value and saved temp maps are
	/// ready before any call to ServerConnect.
	/// </summary>
	void Awake(){
		// The device identifier is the default ID; SetUserID can replace it later.
		_userID = SystemInfo.deviceUniqueIdentifier;
		if(Singleton<AppInfomation>.Instance.freeApp)
			_userPaid = 0;
		else
			_userPaid = 100;

		// A slot with no saved layout gets the built-in default layout string, so
		// GetUserTempMapInfo never returns null for index 0 to 2.
		for(int i = 0; i < 3; i++){
			if(ObscuredPrefs.HasKey("TempMapInfo" + i))
				_userTempMapInfo[i] = ObscuredPrefs.GetString("TempMapInfo" + i);
			else
				_userTempMapInfo[i] = "0;10;GrassFloor_3,0,5_0;GrassFloor_5,0,5_0;GrassFloor_7,0,5_0;Mongdang_3,1,5_0,90,0;MapEditorGoal_7,1,5_0,270,0";
		}

		// A slot with no saved type keeps the array default of 0.
		for(int i = 0; i < 3; i++){
			if(ObscuredPrefs.HasKey("TempMapType" + i))
				_userTempMapType[i] = ObscuredPrefs.GetInt("TempMapType" + i);
		}
	}

	/// <summary>
	/// Must be started as a coroutine; after waiting time seconds it calls ServerConnect once if
	/// login is still false, and it does not schedule itself again.
	/// </summary>
	public IEnumerator LogInTimeOut(float time){
		yield return new WaitForSeconds(time);
		if(!login)
			ServerConnect();
	}

	/// <summary>
	/// Skips the connection only when the ID is null; Awake normally sets it from the device.
	/// </summary>
	public void ServerConnect(){
		if(_userID != null)
			Singleton<ServerInterface_Secure>.Instance.ConnectUser();
	}

	/// <summary>
	/// Static, so every call to GetUniqueID draws from one sequence instead of reseeding from the
	/// clock each time.
	/// </summary>
	private static System.Random _idRandom = new System.Random();

	/// <summary>
	/// Builds an ID from four hexadecimal fields joined by '-': seconds since a fixed UTC epoch,
	/// Time.time in microseconds, a random number below 1000000000, and a seconds offset from a
	/// random date.
	/// </summary>
	public string GetUniqueID(){
		// One System.Random is shared across calls, so two calls close together still draw
		// different numbers even when the elapsed and Time.time parts match.
		System.Random random = _idRandom;
		// Fixed reference point; the first field counts the seconds from it to the current UTC
		// time.
		System.DateTime epoch = new System.DateTime(1990, 6, 16, 6, 10, 19, System.DateTimeKind.Utc);
		// The random date falls in a year from 1990 to 2015, since the upper bound of Next is
		// exclusive.
		int year = random.Next(1990, 2016);
		int month = random.Next(1, 13);
		// Day is drawn from 1 to 30 and clamped to the month's length, so in month 2 of a non-leap
		// year a draw of 30 becomes 28.
		int day = Mathf.Min(random.Next(1, 31), System.DateTime.DaysInMonth(year, month));
		System.DateTime randomDate = new System.DateTime(year, month, day, random.Next(0, 24), random.Next(0, 60), random.Next(0, 60), System.DateTimeKind.Utc);
		double elapsed = (System.DateTime.UtcNow - epoch).TotalSeconds;
		// The current time is pushed forward by 0 to 9999 random hours before the random date is
		// subtracted, so this field changes from call to call even within the same second.
		double offset = (System.DateTime.UtcNow.AddHours(random.Next(10000)) - randomDate).TotalSeconds;
		// Each number is written in uppercase hex; for example Time.time of 2.5 gives 2500000
		// microseconds, written as "2625A0".
		string id = string.Format("{0:X}", System.Convert.ToInt32(elapsed)) + "-"
			+ string.Format("{0:X}", System.Convert.ToInt64(Time.time * 1000000f)) + "-"
			+ string.Format("{0:X}", random.Next(1000000000)) + "-"
			+ string.Format("{0:X}", System.Convert.ToInt32(offset));
		// The ID also goes to the Unity console each time one is made.
		Debug.Log("Generated Unique ID: " + id);
		return id;
	}
}
