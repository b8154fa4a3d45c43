using UnityEngine;
using UnityEngine.UI;

public class ScoreLoader : MonoBehaviour
{

    /// <summary>
    /// A. A text object which holds the top ranking of the scoreboard in a string
    /// </summary>
    public Text[] topScore;

    /// <summary>
    /// A. A text object which holds the current score of the player in a string
    /// </summary>
    public Text currentScore;


    /// <summary>
    /// I. Updates both text boxes with the top ranking of the scoreboard and the current score
    /// E. currentScorePos - the reference of the current score in the scores array
    /// </summary>
    public void UpdateScoreboard(int currentScorePos)
    {
        //for each score we update the text boxes
        for (int i = 0; i < topScore.Length; i++)
        {
            int score = GameController.instance.GetHighscoreScore(i);
            string name = GameController.instance.GetHighscoreName(i);
            string time = GameController.instance.GetHighscoreFormatedTime(i);

            // Rank is i + 1 because slot 0 holds the best score; one text per top slot, so
            // topScore.Length sets how many ranks are shown.
            topScore[i].text = (i + 1) + ": " + name + "  Score [" + score + "] Time [" + time + "]";
        }

        // The current entry is read from the same high-score table by index, so currentScorePos is
        // zero-based like i; position 0 shows as rank "1:".
        currentScore.text = (currentScorePos + 1) + ": " + GameController.instance.GetHighscoreName(currentScorePos) + "  Score [" + GameController.instance.GetHighscoreScore(currentScorePos) + "] Time [" +
            GameController.instance.GetHighscoreFormatedTime(currentScorePos) + "]";

        // Saving comes after both displays are filled, once per call.
        GameController.instance.SaveHighscore();
    }

}
