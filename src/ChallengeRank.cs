/*
 * Fills the challenge rank labels each time the panel is enabled: the saved best level and stars,
 * plus, where those labels exist, one less than the current challenge level and the current stars.
 */
using UnityEngine;

public class ChallengeRank : MonoBehaviour
{
    public UILabel bestLevelLabel;
    public UILabel bestStarLabel;

    public UILabel newStarLabel;
    public UILabel newLevelLabel;

    private int[] bestScore;

    void OnEnable()
    {
        bestScore = PreferencesManager.GetChallengeBestScore();
        // A best level of zero or below shows as "0".
        if (bestScore[0] > 0)
        {
            bestLevelLabel.text = bestScore[0].ToString();
        }
        else
        {
            bestLevelLabel.text = "0";
        }
        bestStarLabel.text = bestScore[1].ToString();

        if(newLevelLabel != null)
        {
            newLevelLabel.text = (StaticManager.challengeLevel - 1).ToString();
        }

        if(newStarLabel != null)
        {
            newStarLabel.text = StaticManager.challengeStar.ToString();
        }
    }

    public void ButtonRankClick()
    {
        Singleton<LeaderBoard>.Instance.ShowLeaderBoard();
    }
}
