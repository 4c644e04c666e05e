/*
 * Counts the round score and keeps the highscore in PlayerPrefs under the key "highscore",
 * reporting both as strings through events. setToZero folds the finished score into the highscore
 * before clearing it.
 */
using UnityEngine;
using UnityEngine.Events;

public class ScoreCounter : MonoBehaviour
{
    public UnityEvent<string> OnHighscoreChange = new UnityEvent<string>();
    public UnityEvent<string> OnScoreUpdate = new UnityEvent<string>();
    public int getScore { get { return score;} }
    private void setScore(int s)
    {
        score = s;
        OnScoreUpdate.Invoke(s.ToString());
    }
    private int highscore;
    private int score;
    private void Awake()
    {
        // PlayerPrefs.GetInt returns 0 when the key has never been stored.
        highscore = PlayerPrefs.GetInt("highscore");
        OnHighscoreChange.Invoke(highscore.ToString());
    }

    public void updateHighscore()
    {
        if(score>highscore) { highscore = score; }
        // Saved on every call, even when the highscore did not change.
        PlayerPrefs.SetInt("highscore",highscore);
        OnHighscoreChange.Invoke(highscore.ToString());
    }

    public void addOne()
    {
        setScore(score+1);
    }

    public void setToZero()
    {
        updateHighscore();
        setScore(0);
    }

    public void resetHighscore()
    {
        highscore = 0;
        PlayerPrefs.SetInt("highscore",highscore);
        OnHighscoreChange.Invoke(highscore.ToString());
    }
}
