/*
 * Holds a static Instance accessor and an availability flag read through GameCenterAvailable; the
 * show and report methods have empty bodies, so calls to them change nothing.
 */
using UnityEngine;


public class GameCenterHelper : MonoBehaviour {
	private static GameCenterHelper instance = null;
	public static GameCenterHelper Instance {
		get {
			return GameCenterHelper.instance;
		}
	}
	
	bool gameCenterAvailable;
	
	public bool GameCenterAvailable {
		get {
			return gameCenterAvailable;
		}
	}
	
	public void ShowAchievements()
	{
	}
	
	public void ShowLeaderboard()
	{
	}
	
	public void ReportScore(float scorePercent)
	{
	}
	
	public void ReportAchievement(BattleGroupModel.MedalType medalType)
	{
	}
}
