using UnityEngine;

/// <summary>
/// The challenge leaderboard (score 100 x level + stars) and one achievement per chapter.
/// </summary>
public class LeaderBoard : Singleton<LeaderBoard> {
	public string leaderboardId = "challenge_best_score";
	public string achievementPrefix = "chapter_clear_";

	public void UploadScore(int score) {
		Social.ReportScore(score, leaderboardId, (bool success) => {
			if(!success) {
				Debug.Log("Leaderboard score not sent: " + score);
			}
		});
	}

	public void UploadAchievement(int chapter) {
		Social.ReportProgress(achievementPrefix + chapter, 100.0, (bool success) => {
			if(!success) {
				Debug.Log("Achievement not sent: chapter " + chapter);
			}
		});
	}

	public void ShowLeaderBoard() {
		Social.ShowLeaderboardUI();
	}
}
