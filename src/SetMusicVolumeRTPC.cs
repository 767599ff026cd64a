using AK.Wwise;
using UnityEngine;
using UnityEngine.UIElements;
using UnityEngine.UI;

public class SetMusicVolumeRTPC : MonoBehaviour
{
    /// <summary>
    /// Wwise game parameter for the music volume, assigned in the inspector.
    /// </summary>
    public RTPC MusicVolumeRTPC;
    
    /// <summary>
    /// Called by the volume slider's onValueChanged with its value.
    /// </summary>
    public void SetVolume(float sliderValue)
    {
        MusicVolumeRTPC.SetGlobalValue(sliderValue);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
