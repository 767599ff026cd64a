/*
 * Tracks whether a Player-tagged collider is inside this trigger, raising enter and exit events
 * and keeping the range flag in step.
 */
using UnityEngine;

public class FleeTriggerSimple : MonoBehaviour
{

    // event or UI can read this
    public bool bIsInFleeRange { get; private set; }

    public AgroEvents events;

    [System.Serializable]
    public struct AgroEvents
    {
        public UnityEngine.Events.UnityEvent OnPlayerFleeEnter;
        public UnityEngine.Events.UnityEvent OnPlayerFleeExit;
    }

    private void OnTriggerEnter2D(Collider2D collision) {
        if(collision.gameObject.transform.tag == "Player")
        {
            // The enter event fires before the flag turns true, so listeners run here still read
            // it as false.
            events.OnPlayerFleeEnter.Invoke();
            bIsInFleeRange = true;
        }
    }
    
    private void OnTriggerExit2D(Collider2D collision) {
        if(collision.gameObject.transform.tag == "Player")
        {
            // Likewise, exit listeners still read the flag as true.
            events.OnPlayerFleeExit.Invoke();
            bIsInFleeRange = false;
        }
    }
}
