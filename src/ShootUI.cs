/*
 * Shows the diamond count, best score and current score in child Text elements and keeps them
 * current through GameSave events. The handlers are subscribed in Start and removed in OnDestroy.
 * Start also sets Shadow and Outline distances by device model.
 */
using UnityEngine;
using UnityEngine.UI;
public class ShootUI : MonoBehaviour
{
    void Start()
    {
        // The handlers are unsubscribed in OnDestroy, so GameSave keeps no reference to this
        // object after it is destroyed.
        GameSave.Instance.DiamondShow += ShowGold;
        GameSave.Instance.BestScoreShow += ShowMaxScore;
        GameSave.Instance.CurrentScoreShow += ShowCurrentScore;
        // Fills the texts once at start so they show values before any event fires.
        ShowGold();
        ShowMaxScore();
        ShowCurrentScore(GameSave.Instance.CurrentScore);

        // The true argument includes inactive children.
        Shadow[] shadow = GetComponentsInChildren<Shadow>(true);
        Outline[] outline = GetComponentsInChildren<Outline>(true);
        // These match on the device model, so a renamed device gets the same effect distances.
        if (SystemInfo.deviceModel.Contains("iPhone"))
        {
            // iPhone models get 5-unit effects and iPad models 2-unit ones; other devices keep the
            // values set on the components.
            foreach (var item in shadow)
            {
                item.effectDistance = new Vector2(0, -5);
            }
            foreach (var item in outline)
            {
                item.effectDistance = new Vector2(5, 0);
            }
        }
        else if (SystemInfo.deviceModel.Contains("iPad"))
        {
            foreach (var item in shadow)
            {
                item.effectDistance = new Vector2(0, -2);
            }
            foreach (var item in outline)
            {
                item.effectDistance = new Vector2(2, 0);
            }
        }
    }

    void OnDestroy()
    {
        GameSave.Instance.DiamondShow -= ShowGold;
        GameSave.Instance.BestScoreShow -= ShowMaxScore;
        GameSave.Instance.CurrentScoreShow -= ShowCurrentScore;
    }

    void ShowGold()
    {
        // The path is relative to this transform, so the children "Gold/Text", "Result/Text" and
        // "Score/Text" must exist.
        transform.Find("Gold/Text").GetComponent<Text>().text= GameSave.Instance.DiamondCount.ToString();
    }

    void ShowMaxScore()
    {
        transform.Find("Result/Text").GetComponent<Text>().text= GameSave.Instance.BestScore.ToString();
    }

    void ShowCurrentScore(int score)
    {
        // Shows the score passed in by the event instead of reading GameSave again.
        transform.Find("Score/Text").GetComponent<Text>().text= score.ToString();
    }
}
