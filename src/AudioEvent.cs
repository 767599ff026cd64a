using UnityEngine;

namespace DorsaFen.Audio
{
    /// <summary>
    /// A Wwise event set in the inspector, posted on a game object.
    /// </summary>
    [System.Serializable]
    public class AudioEvent
    {
        [SerializeField] private AK.Wwise.Event wwiseEvent;

        public void PostWwiseEvent(GameObject gameObject)
        {
            wwiseEvent.Post(gameObject);
        }
    }
}
