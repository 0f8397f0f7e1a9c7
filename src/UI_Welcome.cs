using LitJson;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The welcome screen adds no behaviour beyond AUIBase.
/// </summary>
internal class UI_Welcome : AUIBase
{
    // Use this for initialization
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
    }
}
