/*
 * Sends analytics events through the log manager, formatting EventVerificationDetail values into a
 * JSON object and refreshing the shared log headers before each detailed event. The static fields
 * feed those headers, and repeatTimes is overwritten on each detailed event with the caller's
 * count or the player's level-pass count.
 */
using FenvaDex.Union;
using UnityEngine;

public class GameEventVerification : Singeton<GameEventVerification>, IFunctionDispatcher
{
	//ab实验次数
	public static int repeatTimes = 0;
	//APPID
	public static int appid = 0;
	
	public static string os = "android";

	#region 基于DEBUG

	public void FunctionDispatch(string itemNameId)
	{
		switch (itemNameId)
		{
			//无任何实际作用，仅仅显示回调说明
			case "custom_event_sending":
				SDKManager.SDKLog("事件发送完成");
				break;
		}
	}

	/// <summary>
	/// Sets all common headers from current state on each call, so the player's max level and
	/// repeatTimes match the event that follows; an empty or null AB version is sent as nil.
	/// </summary>
	public void LogHeader()
	{
		LGLogHeaderManager.SetChannel(Application.platform == RuntimePlatform.Android ? "android" : "ios");
		LGLogHeaderManager.SetUserType("0");
		LGLogHeaderManager.SetUserLevel(G.player.maxLevel.ToString());
		LGLogHeaderManager.SetCommonHeader("wcdzb_repeatTimes", repeatTimes.ToString());
		var abv = LGLogManager.GetAbSrvVersion();
		if (string.IsNullOrEmpty(abv)) abv = "nil";
		LGLogHeaderManager.SetCommonHeader("wcdzb_abtest_version", abv);
		LGLogHeaderManager.SetCommonHeader("dwcdzb_app_id", appid.ToString());
	}
	
	// 事件埋点
	public void OnEvent(string name, int repeatTimes, params EventVerificationDetail[] values)
	{
		// Stored before LogHeader runs so the header carries this event's count.
		GameEventVerification.repeatTimes = repeatTimes;
		var v = "";
		for (int i = 0; i < values.Length; i++)
		{
			// Commas go between members only, e.g. details a="x" quoted and b=5 unquoted give
			// {"a":"x","b":5}; no details give {}.
			v += values[i].toString() + (i < values.Length - 1 ? "," : "");
		}

		v = "{" + v + "}";
		SDKManager.SDKLog("事件上报 " + name + "，值=" + v);
		
		//添加头
		LogHeader();
		
		LGLogManager.OnEventV3(name, v);
	}
	public void OnEvent(string name, params EventVerificationDetail[] values)
	{
		OnEvent(name, G.GetLevelPassedTimes(G.player.maxLevel), values);
	}
	public void OnEvent(string name, System.Collections.Generic.List<EventVerificationDetail> values)
	{
		OnEvent(name, G.GetLevelPassedTimes(G.player.maxLevel),values.ToArray());
	}

	public void OnEvent(string name, string value = null)
	{
		// This overload wraps the raw value as {app:value} with no quotes and no header refresh; a
		// null value gives {app:}.
		value = "{" + string.Format("app:{0}", value) + "}";
		LGLogManager.OnEventV3(name, value);
		SDKManager.SDKLog("事件上报 " + name + "，值=" + value);
	}

	public void OnTutorial(string questType, string questName, int questNum, bool success = true, string desc = null)
	{
		LGGameReportHelper.OnEventQuest("tutorial", questType, questName, questNum, success, desc);
		SDKManager.SDKLog("教学上报，type=" + questType + "，name=" + questName + "，num=" + questNum+"，desc="+desc);
	}

	public void OnBought(string name, string id, bool success)
	{
		// Only the static count is updated here; headers are not refreshed until the next detailed
		// event.
		repeatTimes = G.GetLevelPassedTimes(G.player.maxLevel);
		LGGameReportHelper.OnEventCheckOut("watch ads", name, id, 1, true, "ads", "ads", success, 1);
		SDKManager.SDKLog("购买上报 ，name=" + name + "，id=" + id + "，success=" + success.ToString());
	}

	#endregion
}
