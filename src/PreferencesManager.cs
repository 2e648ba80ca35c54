/*
 * Keeps the game's settings, currencies, progress flags, timestamps and play counters as static
 * get/set pairs over Unity's PlayerPrefs. Sunlight, maximum sunlight, coin and charge time go
 * through the anti-cheat ObscuredPrefs instead. Most keys start with the constant from GetPrefix,
 * while a few, such as the language, tutorial and counter keys, are unprefixed. Many setters also
 * copy the new value into a StaticManager field so in-memory state matches storage, and every
 * setter saves at once. Booleans are written as 1 or 0, and absent keys fall back to a per-key
 * default.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using System.Globalization;

public class PreferencesManager {
    // Setters & Getters
    public static int GetSunlight() {
        // Returns 5 when nothing is stored; the getter does not touch StaticManager.sunlight.
        return ObscuredPrefs.GetInt(GetPrefix() + "Heart_", 5);
    }
	/// <summary>
	/// A drop below the in-memory StaticManager.sunlight is added to the unprefixed consumed total;
	/// for example, 5 held and 3 passed in adds 2, while a rise records nothing. The comparison
	/// uses the in-memory value, not the stored one, so StaticManager.sunlight must already hold
	/// the current count.
	/// </summary>
	public static void	SetSunlight(int count){
		if(count<StaticManager.sunlight){	//	소비된 경우
			PlayerPrefs.SetInt("Consumed Sunlight", GetConsumedSunlightCount() + StaticManager.sunlight - count);
		}
		StaticManager.sunlight = count;
		ObscuredPrefs.SetInt(GetPrefix() + "Heart_", count);
		ObscuredPrefs.Save();
	}
	
	//	햇빛 MAX값 설정
	public static int GetMaxSunlight() {
		// Defaults to 5 when nothing is stored.
		return ObscuredPrefs.GetInt(GetPrefix() + "MaxHeart_", 5);
	}
	public static void SetMaxSunlight(int count) {
		StaticManager.maxsunlight = count;
		ObscuredPrefs.SetInt(GetPrefix() + "MaxHeart_", count);
		ObscuredPrefs.Save();
	}
	
	//	잠금해제 재화(코인) 설정
	public static int GetCoin() {
		// Coin is kept under the key suffix Sunlight_ and sunlight under Heart_, so new keys must
		// not reuse either suffix; defaults to 0.
		return ObscuredPrefs.GetInt(GetPrefix() + "Sunlight_", 0);
	}
	/// <summary>
	/// Same consumption bookkeeping as SetSunlight: for example, 10 held and 4 passed in adds 6 to
	/// the consumed coin total.
	/// </summary>
	public static void SetCoin(int count){
		if(count<StaticManager.coin){
			PlayerPrefs.SetInt("Consumed Coin", GetConsumedCoinCount() + StaticManager.coin - count);
		}
		StaticManager.coin = count;
		ObscuredPrefs.SetInt(GetPrefix() + "Sunlight_", count);
		ObscuredPrefs.Save();
	}
	
	//	햇빛 충전 시간 설정
    public static int GetChargeTime() {
        // Defaults to 20 * 60 = 1200 when nothing is stored.
        return ObscuredPrefs.GetInt(GetPrefix() + "HeartTime_", 20 * 60);
    }
    public static void SetChargeTime(int hearttime) {
		StaticManager.chargeTime = hearttime;
        ObscuredPrefs.SetInt(GetPrefix() + "HeartTime_", hearttime);
        ObscuredPrefs.Save();
    }
	
	//	마지막으로 플레이한 시간 설정
	public static DateTime GetLastPlayTime() {
		// Written and parsed in the invariant culture, so a change of the device's language or
		// region does not break reading it.
		string dateString = PlayerPrefs.GetString(GetPrefix() + "LastPlayTime_", "01/01/2014 01:01:01 AM");
		return Convert.ToDateTime(dateString, CultureInfo.InvariantCulture);
	}
	/// <summary>
	/// The stored text keeps whole seconds only, so a later read can trail
	/// StaticManager.lastPlaytime by less than a second.
	/// </summary>
	public static void SetLastPlayTime() {
		StaticManager.lastPlaytime = DateTime.Now;
		string currentPlayTime = DateTime.Now.ToString(CultureInfo.InvariantCulture);
		PlayerPrefs.SetString(GetPrefix() + "LastPlayTime_", currentPlayTime);
		PlayerPrefs.Save();
	}
	
	public static void SetLastPlayTime(DateTime date) {
		StaticManager.lastPlaytime = date;
		string currentPlayTime = date.ToString(CultureInfo.InvariantCulture);
		PlayerPrefs.SetString(GetPrefix() + "LastPlayTime_", currentPlayTime);
		PlayerPrefs.Save();
	}
	
	//	아이템 사용여부 설정(게임 시작시 아이템을 사용할 것인지 기록하기 위함)
    public static bool GetHeartItemState() {
        // Any positive stored value counts as on; absent means off.
        return (PlayerPrefs.GetInt("onHeartItemState", 0) > 0) ? true : false;
    }	
    public static void SetHeartItemState(bool on) {
		// Turning on also sets StaticManager.sunlightitem to 2; turning off leaves that field
		// unchanged.
		if(on){
			StaticManager.sunlightitem=2;
		}
        PlayerPrefs.SetInt("onHeartItemState", on ? 1 : 0);
        PlayerPrefs.Save();
    }
	//	아이템 가속 사용여부 설정(게임 시작시 아이템을 사용할 것인지 기록하기 위함)
    public static bool GetHeartPerItemState() {
        return (PlayerPrefs.GetInt("onHeartPerItemState", 0) > 0) ? true : false;
    }	
    public static void SetHeartPerItemState(bool on) {
		if(on){
			// Sets StaticManager.sunlightitem to 3, so whichever item setter ran last with true
			// decides that field.
			StaticManager.sunlightitem=3;
		}
        PlayerPrefs.SetInt("onHeartPerItemState", on ? 1 : 0);
        PlayerPrefs.Save();
    }
	
	//	구매 이력이 있는지 저장
    public static bool GetBuyHistory() {
        return (PlayerPrefs.GetInt("BuyHistory", 0) > 0) ? true : false;
    }	
    public static void SetBuyHistory(bool on) {
        PlayerPrefs.SetInt("BuyHistory", on ? 1 : 0);
        PlayerPrefs.Save();
    }
	
	//	아이템 종료 시간
	public static DateTime GetItemEndTime() {
		// Unlike the other date keys, both this read and the write below use the device's current
		// culture.
		string dateString = PlayerPrefs.GetString(GetPrefix() + "ItemEnd_", "01/01/2014 00:00:00 AM");
		return Convert.ToDateTime(dateString);
	}
	public static void SetItemEndTime(DateTime date) {
		StaticManager.itemEndTime = date;
		PlayerPrefs.SetString(GetPrefix() + "ItemEnd_", date.ToString());
		PlayerPrefs.Save();
	}
	
	//	스테이지 상점을 통해 클리어 했는지 여부
    public static bool GetLevelPayment(int level) {
        return (PlayerPrefs.GetInt("Level_Payment_open_" + level, 0) > 0) ? true : false;
    }	
    /// <summary>
    /// Turning on also writes -2 into StaticManager.levelscore, so level must be a valid index
    /// there; turning off does not restore the old score.
    /// </summary>
    public static void SetLevelPayment(int level, bool on) {
		if(on){
			StaticManager.levelscore[level] = -2;
		}
        PlayerPrefs.SetInt("Level_Payment_open_" + level, on ? 1 : 0);
        PlayerPrefs.Save();
    }
	
	//	챕터의 오픈 여부
    public static bool GetRock(int chapter) {
        return (PlayerPrefs.GetInt("Chapter_open_" + chapter, 0) > 0) ? true : false;
    }	
    public static void SetRock(int chapter, bool on) {
		// maxchapter takes this chapter even when it is lower than the current value.
		if(on){
			StaticManager.maxchapter = chapter;
		}
        PlayerPrefs.SetInt("Chapter_open_" + chapter, on ? 1 : 0);
        PlayerPrefs.Save();
    }
	
	//	UI튜토리얼의 중복진행을 방지하기 위해 UI튜토리얼 통과를 저장
    public static bool GetUITutorial() {
        return (PlayerPrefs.GetInt("UITutorial_", 0) > 0) ? true : false;
    }	
    public static void SetUITutorial(bool on) {
		if(on){
			// Stored as a tick count, which parses the same in any culture; turning the flag off
			// keeps the earlier date.
			PlayerPrefs.SetString("TutorialClearDate", DateTime.Now.Ticks.ToString());
		}
        PlayerPrefs.SetInt("UITutorial_", on ? 1 : 0);
        PlayerPrefs.Save();
    }
	
	//	UI 튜토리얼을 통과한 시점을 저장
	public static DateTime GetTutorialClearDate() {
		string dateString = PlayerPrefs.GetString("TutorialClearDate");
		// With no stored ticks this returns the current time rather than a fixed default.
		dateString = string.IsNullOrEmpty(dateString) ? DateTime.Now.Ticks.ToString() : dateString;
		return new DateTime(long.Parse(dateString));
	}
	
	//	잠금해제 스테이지에 처음 진입하면 광고를 띄우도록 되어 있는데, 한번 본뒤에는 플레이어의 선택지 노출을 방지하고자 팝업 확인 창 노출 여부 저장
    public static bool GetPaymentPopupConfirm(int chapter) {
        return (PlayerPrefs.GetInt(GetPrefix() + "PaymentPopup" + chapter, 0) > 0) ? true : false;
    }	
    public static void SetPaymentPopupConfirm(int chapter, bool isReview) {
        PlayerPrefs.SetInt(GetPrefix() + "PaymentPopup" + chapter, isReview ? 1 : 0);
        PlayerPrefs.Save();
    }
	
	//	특정 아이템을 처음 발견해서 그 아이템에 대한 튜토리얼을 봤는지 기억
    public static bool GetSkillConfirm(string postFix) {
        return (PlayerPrefs.GetInt(GetPrefix() + "SkillConfirm_" + postFix, 0) > 0) ? true : false;
    }	
    public static void SetSkillConfirm(string postFix, bool isReview) {
        PlayerPrefs.SetInt(GetPrefix() + "SkillConfirm_" + postFix, isReview ? 1 : 0);
        PlayerPrefs.Save();
    }
	
	//	최초 스토리를 봤는지 여부를 저장
    public static bool GetFirstLogin() {
        // Defaults to true, unlike the other flags, so the story counts as unseen until it is set
        // false.
        return (PlayerPrefs.GetInt(GetPrefix() + "FirstLogin", 1) > 0) ? true : false;
    }	
    public static void SetFirstLogin(bool isReview) {
        PlayerPrefs.SetInt(GetPrefix() + "FirstLogin", isReview ? 1 : 0);
        PlayerPrefs.Save();
    }
	
	//	특정 스테이지의 이벤트가 완료되었는지를 저장
    public static bool GetMissionSuccess(int level) {
        // Defaults to false: a level with no record has its chest still to take.
        return (PlayerPrefs.GetInt(GetPrefix() + "MissionSuccess_" + level, 0) > 0) ? true : false;
    }	
    public static void SetMissionSuccess(int level, bool on) {
        PlayerPrefs.SetInt(GetPrefix() + "MissionSuccess_" + level, on ? 1 : 0);
        PlayerPrefs.Save();
    }
	
	
	
	
	//	WorldEvnet 전용
	//	진행중인 레벨을 확인하여 중간에 종료하고 켤때 그 전에 진행했던 곳을 저장
    public static int GetChallengeLevel() {
        // Defaults to level 1.
        return PlayerPrefs.GetInt(GetPrefix() + "Challenge_Level_", 1);
    }	
    public static void SetChallengeLevel(int level) {
        PlayerPrefs.SetInt(GetPrefix() + "Challenge_Level_", level);
        PlayerPrefs.Save();
    }

	//	챌린지 레벨마다 다음 레벨에 도전할 수 있는 세션이 다름. time값
    public static int GetChallengeTime() {
        // Defaults to 120 when nothing is stored.
        return PlayerPrefs.GetInt(GetPrefix() + "Challenge_Time_", 120);
    }	
    public static void SetChallengeTime(int time) {
        PlayerPrefs.SetInt(GetPrefix() + "Challenge_Time_", time);
        PlayerPrefs.Save();
    }
	
	//	팔린지가 진행된 시간
    public static int GetChallengePlayTime() {
        return PlayerPrefs.GetInt(GetPrefix() + "Challenge_PlayTime_", 0);
    }	
    public static void SetChallengePlayTime(int time) {
        PlayerPrefs.SetInt(GetPrefix() + "Challenge_PlayTime_", time);
        PlayerPrefs.Save();
    }
	
	//	팔린지의 진행정도를 별로 표시하는 경우에 대한 값 저장
    public static int GetChallengeStar() {
        return PlayerPrefs.GetInt(GetPrefix() + "Challenge_Star_", 0);
    }	
    public static void SetChallengeStar(int star) {
        PlayerPrefs.SetInt(GetPrefix() + "Challenge_Star_", star);
        PlayerPrefs.Save();
    }
	
	//	이벤트 안내창을 봤는지
	public static void SetChallengeConfirm(bool on) {
		// The date is written only when the key is absent, so the first call, whether on or off,
		// fixes it for good.
		if(!PlayerPrefs.HasKey(GetPrefix() + "Challenge_Confirm_Date")){
			PlayerPrefs.SetString(GetPrefix() + "Challenge_Confirm_Date", DateTime.Now.ToString(CultureInfo.InvariantCulture));
		}
        PlayerPrefs.SetInt(GetPrefix() + "Challenge_Confirm_", on ? 1 : 0);
        PlayerPrefs.Save();
    }
    public static bool GetChallengeConfirm() {
        return (PlayerPrefs.GetInt(GetPrefix() + "Challenge_Confirm_", 0) > 0) ? true : false;
    }	
	public static DateTime GetChallengeConfirmDate() {
		// The fallback text is parsed in the invariant culture, matching how the date is written.
		string dateString = PlayerPrefs.GetString(GetPrefix() + "Challenge_Confirm_Date", "01/01/2014 00:00:00 AM");
		return Convert.ToDateTime(dateString, CultureInfo.InvariantCulture);
	}
	
	//	특별한 레벨에 도전할 것을 알리는 레벨의 개념, 최대 레벨의 소개
	public static void SetChallengeBestScore(int level, int star) {
        PlayerPrefs.SetInt(GetPrefix() + "Challenge_BestScore_level", level);
        PlayerPrefs.SetInt(GetPrefix() + "Challenge_BestScore_star", star);
        PlayerPrefs.Save();
    }
    /// <summary>
    /// Returns [level, star], each 0 when absent.
    /// </summary>
    public static int[] GetChallengeBestScore() {
		int[] data = new int[2];
        data[0] = PlayerPrefs.GetInt(GetPrefix() + "Challenge_BestScore_level", 0);
        data[1] = PlayerPrefs.GetInt(GetPrefix() + "Challenge_BestScore_star", 0);
        return data;
    }	

//	Others
	//	가끔씩 피드를 강제로 송출할 경우가 있는데 그에 대한 시간 처리를 위한 설정
	public static DateTime GetFacebookFeedTime() {
		// With no stored value the default is now, sent through invariant text, so the result is
		// the current time to the second.
		string dateString = PlayerPrefs.GetString(GetPrefix() + "FacebookFeedTime_", DateTime.Now.ToString(CultureInfo.InvariantCulture));
		return Convert.ToDateTime(dateString, CultureInfo.InvariantCulture);
	}
	
	//	게임 시작시 리뷰 이벤트 수행하는지
    public static bool GetReview() {
        // This GetInt overload returns 0 for an absent key, so the result is false.
        return (PlayerPrefs.GetInt(GetPrefix() + "Review_") > 0) ? true : false;
    }
    public static void SetReview(bool isReview) {
        PlayerPrefs.SetInt(GetPrefix() + "Review_", isReview ? 1 : 0);
        PlayerPrefs.Save();
    }
	
	//	게임 종료시점. WorldMap.cs에서 처리
    public static int GetLastPlayLevel() {
        // Defaults to level 1.
        return PlayerPrefs.GetInt(GetPrefix() + "Chlory_LastPlayLevel", 1);
    }
    public static void SetLastPlayLevel(int level) {
        PlayerPrefs.SetInt(GetPrefix() + "Chlory_LastPlayLevel", level);
        PlayerPrefs.Save();
    }
	
	//	초대시점
	public static DateTime GetInviteTime() {
		string dateString = PlayerPrefs.GetString(GetPrefix() + "InviteTime", "01/01/2014 00:00:00 AM");
		return Convert.ToDateTime(dateString, CultureInfo.InvariantCulture);
	}
	/// <summary>
	/// Both overloads write invariant-culture text, which GetInviteTime parses.
	/// </summary>
	public static void SetInviteTime() {
		PlayerPrefs.SetString(GetPrefix() + "InviteTime", DateTime.Now.ToString(CultureInfo.InvariantCulture));
		PlayerPrefs.Save();
	}
	public static void SetInviteTime(DateTime date) {
		PlayerPrefs.SetString(GetPrefix() + "InviteTime", date.ToString(CultureInfo.InvariantCulture));
		PlayerPrefs.Save();
	}
	//	초대보상
	public static int GetInviteReward() {
        return PlayerPrefs.GetInt(GetPrefix() + "InviteEvent", 0);
    }
	public static void SetInviteReward(int index) {
		PlayerPrefs.SetInt(GetPrefix() + "InviteEvent", index);
        PlayerPrefs.Save();
	}

	//	장착중인 아이템 기억
    public static int GetItem( int index) {
        return PlayerPrefs.GetInt(GetPrefix() + "SkillItem_" + index , 0);
    }
    public static void SetItem( int index, int item) {
		// Only indices 1 to 4 are mirrored in StaticManager; any other index is still stored.
		if(index==1)
			StaticManager.skill1 = item;
		else if(index==2)
			StaticManager.skill2 = item;
		else if(index==3)
			StaticManager.skill3 = item;
		else if(index==4)
			StaticManager.skill4 = item;
		
        PlayerPrefs.SetInt(GetPrefix() + "SkillItem_" + index, item);
        PlayerPrefs.Save();
    }
	
	//	아이템 무료 보상 여부 확인
    public static bool GetItemReward( int index) {
        return (PlayerPrefs.GetInt(GetPrefix() + "SkillItemReward_" + index, 0) > 0) ? true : false;
    }	
    public static void SetItemReward(int index, bool on) {
		PlayerPrefs.SetInt(GetPrefix() + "SkillItemReward_" + index, on ? 1 : 0);
        PlayerPrefs.Save();
    }
	
	//	페이스북 보상 받았는지
    public static bool GetFacebookReward(int level) {
        return (PlayerPrefs.GetInt(GetPrefix() + "FacebookReward" + level, 0) > 0) ? true : false;
    }
    public static void SetFacebookReward(int level, bool on) {
		PlayerPrefs.SetInt(GetPrefix() + "FacebookReward" + level, on ? 1 : 0);
        PlayerPrefs.Save();
    }

	//	특정 레벨에 진입했을때 페이스북을 수행할 것인지 기록함
    public static bool GetFacebookAutoFeed(int level) {
        return (PlayerPrefs.GetInt(GetPrefix() + "FacebookAutoFeed_" + level, 0) > 0) ? true : false;
    }
    public static void SetFacebookAutoFeed(int level, bool on) {
        PlayerPrefs.SetInt(GetPrefix() + "FacebookAutoFeed_" + level, on ? 1 : 0);
        PlayerPrefs.Save();
    }
	
	//	언어
	public static string GetLanguage() {
		// Unprefixed; an absent key returns string.Empty, which EndSetting treats as no choice
		// made yet.
		return PlayerPrefs.GetString("Language", string.Empty);
	}
	public static void SetLanguage(string language) {
		PlayerPrefs.SetString("Language", language);
		PlayerPrefs.Save();
	}
	//	출시 지역
	public static string GetInstallLanguage() {
		// Read by GetbyLanguage to choose which language file it parses.
		return PlayerPrefs.GetString("InstallLanguage_", string.Empty);
	}
	public static void SetInstallLanguage(string language) {
		PlayerPrefs.SetString("InstallLanguage_", language);
		PlayerPrefs.Save();
	}
	
	//	leveldebug모드에서 이용중인 최소 시간, 이전에 성공했던 시간보다 작으면 변경하고 기록됨
	public static int GetBestTime(string postFix) {
		// Returns -1 when nothing is stored, distinct from a stored zero; SetBestTime stores
		// whatever it is given without comparing.
		return PlayerPrefs.GetInt(GetPrefix() + "BestTime_" + postFix, -1);
	}
public static void SetBestTime(string postFix, int time) {
		PlayerPrefs.SetInt(GetPrefix() + "BestTime_" + postFix, time);
		PlayerPrefs.Save();
	}
	public static int GetLevelScore(string postFix) {
		// Also -1 when nothing is stored.
		return PlayerPrefs.GetInt(GetPrefix() + "LevelScore_" + postFix, -1);
	}
	public static void SetLevelScore(string postFix, int score) {
		PlayerPrefs.SetInt(GetPrefix() + "LevelScore_" + postFix, score);
		PlayerPrefs.Save();
	}

	//	사운드 관련 설정
    public static bool GetBackgroundMusic() {
        // Only an exact 1 counts as on, unlike the other flags; absent means on.
        int ret = PlayerPrefs.GetInt(GetPrefix() + "Audio_Background", 1);
        return ret == 1 ? true : false;
    }
    public static void SetBackgroundMusic(bool isBackground) {
        PlayerPrefs.SetInt(GetPrefix() + "Audio_Background", isBackground ? 1 : 0);
        PlayerPrefs.Save();
    }
    public static bool GetSoundEffect() {
        // Same rule as background music: exactly 1 is on, absent is on.
        int ret = PlayerPrefs.GetInt(GetPrefix() + "Audio_Effect", 1);
        return ret == 1 ? true : false;
    }
    public static void SetSoundEffect(bool isEffect) {
        PlayerPrefs.SetInt(GetPrefix() + "Audio_Effect", isEffect ? 1 : 0);
        PlayerPrefs.Save();
    }
	
	//	햇빛 보상 지급 여부
	public static bool GetSunlightState(string postFix) {
		return (PlayerPrefs.GetInt(GetPrefix() + "Give_Sunlight_" + postFix, 0) > 0) ? true : false;
    }	
    public static void SetSunlightState(string postFix, bool state) {
		PlayerPrefs.SetInt(GetPrefix() + "Give_Sunlight_" + postFix, state ? 1 : 0);
        PlayerPrefs.Save();
    }
	
	//	저장 키 구분값
	public static string GetPrefix(){
		// Constant prefix for most keys; changing it leaves data saved under the old keys unread.
		return "Chlory_";
	}
    //	challenge extend state save
	public static void SetChallengeTimeExtension(bool state) {
		// Unprefixed, unlike the other challenge keys.
		PlayerPrefs.SetInt("Challenge TimeExtension", state ? 1 : 0);
		PlayerPrefs.Save();
    }	
    public static bool GetChallengeTimeExtension() {
		return (PlayerPrefs.GetInt("Challenge TimeExtension", 0) > 0) ? true : false;
    }

    //	add Analysis for analysis Play Count 
	public static void FinishGame(){
				// Read-modify-write increment of an unprefixed counter: 4 stored becomes 5.
				PlayerPrefs.SetInt("Game Play Count", GetFinishGameCount() + 1);
				PlayerPrefs.Save();
				
	}
	public static int GetFinishGameCount(){
		return PlayerPrefs.GetInt("Game Play Count", 0);
	}
	public static void FinishChallenge(){
				// Same increment as FinishGame for the challenge counter.
				PlayerPrefs.SetInt("Challenge Play Count", GetFinishChallengeCount() + 1);
				PlayerPrefs.Save();
				
	}
	public static int GetFinishChallengeCount(){
		return PlayerPrefs.GetInt("Challenge Play Count", 0);
	}
	
	//	아이템 구매 현황
	public static void PurchaseItem(){
				// Same increment for the purchase counter.
				PlayerPrefs.SetInt("Purchase Item", GetPurchaseItemCount() + 1);
				PlayerPrefs.Save();
				
	}
	
	public static int GetPurchaseItemCount(){
		return PlayerPrefs.GetInt("Purchase Item", 0);
	}
	
	//	총 소비량 현황
	public static int GetConsumedCoinCount(){
		// Grown only by SetCoin when coin drops; 0 when absent.
		return PlayerPrefs.GetInt("Consumed Coin", 0);
	}
	
	public static int GetConsumedSunlightCount(){
		// Grown only by SetSunlight when sunlight drops.
		return PlayerPrefs.GetInt("Consumed Sunlight", 0);
	}
}
