// Stand-in for the ad/rating SDK component ZYTools (the remote-parameter server is replaced by a plain
// key=value file named by the setting GAME_PARAMS; the rating dialog is printed and answers rated).
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class ZYTools : MonoBehaviour
{
    public Action<string> kOnGetParamBack;
    public Action<string> kOnGetParamError;
    public Action kOnRateBlock;
    public Action kOnRateTipCancelBlock;
    public Action kOnBigPicClose;

    private Dictionary<string, string> parameters = new Dictionary<string, string>();

    /// <summary>Reads GAME_PARAMS now; the success or error callback comes on the next frame.</summary>
    public void Init(string appKey, string platform, string appId)
    {
        string file = Environment.GetEnvironmentVariable("GAME_PARAMS");
        if (!string.IsNullOrEmpty(file) && File.Exists(file))
        {
            foreach (string line in File.ReadAllLines(file))
            {
                int equals = line.IndexOf('=');
                if (equals > 0)
                {
                    parameters[line.Substring(0, equals).Trim()] = line.Substring(equals + 1).Trim();
                }
            }
            Engine.Post(() => { if (kOnGetParamBack != null) kOnGetParamBack(parameters.Count + " parameters"); });
        }
        else
        {
            Engine.Post(() => { if (kOnGetParamError != null) kOnGetParamError("no parameter file (GAME_PARAMS)"); });
        }
    }

    public void InitAdsdk()
    {
    }

    /// <summary>string.Empty when the key is absent.</summary>
    public string GetParamOf(string key)
    {
        string value;
        return parameters.TryGetValue(key, out value) ? value : string.Empty;
    }

    public bool IsCanRate()
    {
        return true;
    }

    /// <summary>Prints the dialog; the player rates, which is reported on the next frame.</summary>
    public void RateWithTip(string title, string text, string okButton, string cancelButton, string rateOkText)
    {
        Debug.Log("Rating dialog: " + title + " | " + text + " [" + okButton + "] [" + cancelButton + "]");
        Engine.Post(() =>
        {
            Debug.Log("Rating dialog: rated, " + rateOkText);
            if (kOnRateBlock != null) kOnRateBlock();
        });
    }
}
