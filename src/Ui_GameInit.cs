/*
 * Loading screen. Its slider shows progress through ChangeSlider, and Init switches its text and
 * artwork between English and Chinese.
 */
using UnityEngine;
using UnityEngine.UI;

internal class Ui_GameInit : AUIBase
{
    [SerializeField] private Slider slider;

    private void Awake()
    {
        // Replaces any serialized reference with the first Slider found among the children,
        // inactive ones included.
        slider = GetComponentInChildren<Slider>(true);
    }

    public void Init()
    {
        InternationalizationFit();
    }

    public void ChangeSlider(float value)
    {
        slider.value = value;
    }

    private void InternationalizationFit()
    {
        if (SDKTool.Instance.IsTranslate())
        {
            transform.Find("EU").gameObject.SetActive(true);
            transform.Find("CN").gameObject.SetActive(false);
            transform.Find("LoadText").gameObject.GetComponent<Text>().text = "Loading···";
        }
        else
        {
            transform.Find("EU").gameObject.SetActive(false);
            transform.Find("CN").gameObject.SetActive(true);
            transform.Find("LoadText").gameObject.GetComponent<Text>().text = "载入中···";
        }
    }
}
