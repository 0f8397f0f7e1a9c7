using UnityEngine;
using UnityEngine.UI;
public class ShootUI : MonoBehaviour
{
    void Start()
    {
        // The handlers subscribe without ever unsubscribing, so GameSave keeps references to this
        // object after it is destroyed.
        GameSave.Instance.DiamondShow += ShowGold;
        GameSave.Instance.BestScoreShow += ShowMaxScore;
        GameSave.Instance.CurrentScoreShow += ShowCurrentScore;
        ShowGold();
        ShowMaxScore();
        ShowCurrentScore(GameSave.Instance.CurrentScore);

        Shadow[] shadow = GetComponentsInChildren<Shadow>(true);
        Outline[] outline = GetComponentsInChildren<Outline>(true);
        // These match on the device name, not the model, so a renamed device keeps the default
        // effect distances.
        if (SystemInfo.deviceName.Contains("iPhone"))
        {
            foreach (var item in shadow)
            {
                item.effectDistance = new Vector2(0, -5);
            }
            foreach (var item in outline)
            {
                item.effectDistance = new Vector2(5, 0);
            }
        }
        else if (SystemInfo.deviceName.Contains("iPad"))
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

    void ShowGold()
    {
        transform.Find("Gold/Text").GetComponent<Text>().text= GameSave.Instance.DiamondCount.ToString();
    }

    void ShowMaxScore()
    {
        transform.Find("Result/Text").GetComponent<Text>().text= GameSave.Instance.BestScore.ToString();
    }

    void ShowCurrentScore(int index)
    {
        transform.Find("Score/Text").GetComponent<Text>().text= index.ToString();
    }
}
