/*
 * Holds a single shared on/off flag, false by default, read and written through Toggle.
 */
using UnityEngine;

public class ProfileToggle : Singleton<ProfileToggle>
{
    public bool Toggle
    {
        get
        {
            return m_bToggle;
        }
        set
        {
            m_bToggle = value; 
        }
    }

    private bool m_bToggle = false;

}
