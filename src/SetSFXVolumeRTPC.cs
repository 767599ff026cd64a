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
    
    /// <summary>
    /// Called by the volume slider's onValueChanged with its value.
    /// </summary>
    public void SetVolume(float sliderValue)
    {
        SFXVolumeRTPC.SetGlobalValue(sliderValue);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
