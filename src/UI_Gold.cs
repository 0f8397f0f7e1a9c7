/*
 * Diamond counter that shows the new total on each DiamondShow event and briefly fades in the
 * change since the previous event.
 */
using UnityEngine;
using UnityEngine.UI;

internal class UI_Gold : AUIBase
{
    [SerializeField] private Text textGlod;

    [SerializeField] private Text textAdd;

    private int last;

    private float changeTime;

    // Use this for initialization
    private void Start()
    {
        GameSave.Instance.DiamondShow += Change;
        last = GameSave.Instance.DiamondCount;
        textAdd.color = new Color(1, 1, 1, 0);
        textGlod.text = GameSave.Instance.DiamondCount.ToString();
    }

    private void OnDestroy()
    {
        // Unsubscribes so GameSave no longer calls this destroyed panel.
        GameSave.Instance.DiamondShow -= Change;
    }

    private void Change()
    {
        // The difference since the last shown value: going from 100 to 110 shows "+10", and from
        // 110 to 95 shows "-15", since ToString already adds the minus sign.
        int value = GameSave.Instance.DiamondCount - last;
        if (value != 0)
        {
            if (value > 0)
            {
                textAdd.text = "+" + value.ToString();
            }
            else
            {
                textAdd.text = value.ToString();
            }

            changeTime = 0.5f;
        }

        textGlod.text = GameSave.Instance.DiamondCount.ToString();
        last = GameSave.Instance.DiamondCount;
    }

    private void Update()
    {
        if (changeTime > 0)
        {
            changeTime -= Time.deltaTime;
            // Alpha runs from 1 to 0 over 0.5 s; with 0.25 s left, alpha is 0.5.
            textAdd.color = Color.Lerp(new Color(1, 1, 1, 1), new Color(1, 1, 1, 0), 1 - (changeTime / 0.5f));
            if (changeTime <= 0)
            {
                textAdd.color = new Color(1, 1, 1, 0);
            }
        }
    }
}
