/*
 * Settings panel with on/off button pairs for voice, music and shock, plus close and rate buttons.
 * Each time the panel is enabled, and after each press, Init shows the button that matches the
 * value in GameSave.
 */
using UnityEngine;
using UnityEngine.UI;

internal class UI_Setting : AUIBase
{
    [SerializeField] private Button[] voice = new Button[2];

    [SerializeField] private Button[] music = new Button[2];

    [SerializeField] private Button[] shock = new Button[2];

    [SerializeField] private Button exit;

    [SerializeField] private Button rate;

    private void OnEnable()
    {
        // Runs on every enable, so the buttons reflect any setting changed elsewhere while the
        // panel was hidden.
        Init();
    }

    private void Start()
    {
        // Element 0 is shown while the setting is on, so pressing it turns the setting off.
        // Element 1 does the reverse. Each press shows the other button of its pair.
        voice[0].onClick.AddListener(() => { GameSave.Instance.GameVoice = false; Init(); });
        voice[1].onClick.AddListener(() => { GameSave.Instance.GameVoice = true; Init(); });
        music[0].onClick.AddListener(() => { GameSave.Instance.GameMusic = false; Init(); });
        music[1].onClick.AddListener(() => { GameSave.Instance.GameMusic = true; Init(); });

        shock[0].onClick.AddListener(() => { GameSave.Instance.GameShock = false; Init(); });
        shock[1].onClick.AddListener(() => { GameSave.Instance.GameShock = true; Init(); });
        // Start runs once per instance, so these listeners are added only once even when the panel
        // is reopened.
        exit.onClick.AddListener(OnExit);
        rate.onClick.AddListener(OnRate);
        InternationalizationFit();
    }

    private void Init()
    {
        voice[0].gameObject.SetActive(GameSave.Instance.GameVoice);
        voice[1].gameObject.SetActive(!GameSave.Instance.GameVoice);
        music[0].gameObject.SetActive(GameSave.Instance.GameMusic);
        music[1].gameObject.SetActive(!GameSave.Instance.GameMusic);
        shock[0].gameObject.SetActive(GameSave.Instance.GameShock);
        shock[1].gameObject.SetActive(!GameSave.Instance.GameShock);
    }

    private void OnExit()
    {
        // Closing through UIManager by name fires onClose and hides the panel. This relies on the
        // panel being registered under exactly this name.
        UIManager.Instance.CloseUI("UI_Setting");
    }

    private void OnRate()
    {
        AndroidSDK.Instance.Rate(new AndroidSDKGameEvent<bool>(Rate), true);
    }

    private void Rate(bool result)
    {
    }

    private void InternationalizationFit()
    {
        if (SDKTool.Instance.IsTranslate())
        {
            transform.Find("Title").GetComponent<Text>().text = "Pause";
        }
        else
        {
            transform.Find("Title").GetComponent<Text>().text = "设  置";
        }
    }

    private void Update()
    {
        // On Android the Escape key acts as the back button and closes the panel.
        if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape))
        {
            OnExit();
        }
    }
}
