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
    
    // Update is called once per frame
    void Update()
    {
        
    }
}
