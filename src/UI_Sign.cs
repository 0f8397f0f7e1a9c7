/*
 * Daily sign-in panel. OnEnable writes each day's reward from GameDefine.SignConfig. InIt marks
 * the days already reached and plays the intro tween, after which Update fills the current day's
 * bar. The callback passed to InIt runs at once, before the animation plays and before the panel
 * closes.
 */
using UnityEngine;
using UnityEngine.UI;

internal class UI_Sign : AUIBase
{
    [SerializeField] private Image[] Tips;

    [SerializeField] private Text[] SignBack;

    [SerializeField] private Image[] Finshed;

    [SerializeField] private Text[] daysTips;

    [SerializeField] private Button Exit;

    [SerializeField] private Button ArryExit;

    private bool isStart;

    private GameEvent callback;

    private Image nowTip;

    private void OnEnable()
    {
        for (int i = 0; i < GameDefine.SignConfig.Count; i++)
        {
            // SignConfig is read with keys 1 to Count, so day i+1 goes into slot i.
            SignBack[i].text = GameDefine.SignConfig[i + 1].ToString();
        }
    }

    private void Start()
    {
        Exit.onClick.AddListener(OnExitClick);
        ArryExit.onClick.AddListener(OnExitClick);
        InternationalizationFit();
    }

    public void InIt(int count, GameEvent gameEvent)
    {
        // With count 3, marks 0 to 2 are shown, bars 0 and 1 are full, and bar 2 starts empty and
        // is filled later.
        for (int i = 0; i < Finshed.Length; i++)
        {
            if (i <= (count - 1))
            {
                Finshed[i].gameObject.SetActive(true);
            }
            else
            {
                Finshed[i].gameObject.SetActive(false);
            }
        }

        for (int i = 0; i < Tips.Length; i++)
        {
            if (i < (count - 1))
            {
                Tips[i].fillAmount = 1f;
            }
            else
            {
                Tips[i].fillAmount = 0f;
            }
        }

        // count must be at least 1, since the current day's bar is at index count - 1.
        nowTip = Tips[count - 1];

        GetComponentInChildren<BasicTween>(true).gameObject.SetActive(true);
        GetComponentInChildren<BasicTween>(true).Clear();
        GetComponentInChildren<BasicTween>(true).OnFinshed = () =>
        {
            isStart = true;
        };
        GetComponentInChildren<BasicTween>(true).Play();

        gameEvent();
    }

    private void Update()
    {
        if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape))
        {
            OnExitClick();
        }
        if (isStart)
        {
            // Fills at about one unit per second once the tween has finished, capped at 1.
            nowTip.fillAmount = Mathf.Min(1f, nowTip.fillAmount += Time.deltaTime);
        }
    }

    private void OnExitClick()
    {
        // Reset so that the next opening waits for the tween again.
        isStart = false;
        UIManager.Instance.CloseUI("UI_Sign");
    }

    private void InternationalizationFit()
    {
        if (SDKTool.Instance.IsTranslate())
        {
            transform.Find("SignList/Title (1)").GetComponent<Text>().text = "Login reward";

            for (int i = 0; i < daysTips.Length; i++)
            {
                string value = i == 0 ? string.Empty : "s";
                // The English labels read 1day, 2days and so on.
                daysTips[i].text = (i + 1) + "day" + value;
            }
        }
        else
        {
            transform.Find("SignList/Title (1)").GetComponent<Text>().text = "每日金币";
        }
    }
}
