using AK.Wwise;
using UnityEngine;
using UnityEngine.UIElements;
using UnityEngine.UI;

public class SetSFXVolumeRTPC : MonoBehaviour
{
    /// <summary>
    /// Wwise game parameter for the sound effects volume, assigned in the inspector.
    /// </summary>
    public RTPC SFXVolumeRTPC;
    
    // Update is called once per frame
    void Update()
    {
        
    }
}
