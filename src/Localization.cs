/*
 * Each time the component is enabled, it shows the configured object for the device's system
 * language and hides the other configured objects. Children not listed in any config act as a
 * fallback and are shown only when no config matched.
 */
using System.Collections.Generic;
using UnityEngine;

public class Localization : MonoBehaviour
{
    [SerializeField]
    Config[] configs;
    
    GameObject inUse;
    List<GameObject> unUse = new List<GameObject>();
    
    void OnEnable ()
    {
        inUse = null;
        unUse.Clear();
        
        foreach(var config in configs)
        {
            if(Application.systemLanguage == config.language)
            {
                inUse = config.activeGameObject;
                config.activeGameObject.SetActive(true);
            }
            else
            {
                if (!unUse.Contains(config.activeGameObject))
                {
                    unUse.Add(config.activeGameObject);
                }
                
                // An object shared by several configs stays on if an earlier config already
                // matched it.
                if(inUse != config.activeGameObject)
                {
                    config.activeGameObject.SetActive(false);
                }
            }
        }
        
        for(int i = 0; i < transform.childCount; i++)
        {
            if(transform.GetChild(i).gameObject != inUse && !unUse.Contains(transform.GetChild(i).gameObject))
            {
                // For example, French with configs only for English and Chinese leaves inUse null,
                // so those two are hidden and every unlisted child is shown.
                transform.GetChild(i).gameObject.SetActive(inUse == null);
            }
        }
    }
    
    [System.Serializable]
    public class Config
    {
        public SystemLanguage language;
        public GameObject activeGameObject;
    }
}
