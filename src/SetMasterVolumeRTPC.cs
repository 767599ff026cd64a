using AK.Wwise;
using UnityEngine;
using UnityEngine.UIElements;
using UnityEngine.UI;

public class SetMasterVolumeRTPC : MonoBehaviour
{
    /// <summary>
    /// Wwise game parameter for the master volume, assigned in the inspector.
    /// </summary>
    public RTPC MasterVolumeRTPC;
    
    /// <summary>
    /// Called by the volume slider's onValueChanged with its value.
    /// </summary>
    public void SetVolume(float sliderValue)
    {
        MasterVolumeRTPC.SetGlobalValue(sliderValue);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
