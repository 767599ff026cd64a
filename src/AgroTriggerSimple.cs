/*
 * Reports the player's presence in this object's 2D trigger through events and drives no enemy
 * itself. Enter and exit raise OnPlayerAgroEnter and OnPlayerAgroExit and set bIsInAgroRange. Each
 * physics step inside passes the player's position to OnPlayerAgroStay.
 */
using UnityEngine;
using UnityEngine.Events;

[System.Serializable]
public class Vec2Event: UnityEvent<Vector2> { }

public class AgroTriggerSimple : MonoBehaviour
{
    public bool bIsInAgroRange { get; private set; }
    public bool bIsVisible { get; private set; }

    [System.Serializable]
    public struct AgroEvents
    {
        public UnityEvent OnPlayerAgroEnter;
        public UnityEvent OnPlayerAgroExit;
        public Vec2Event OnPlayerAgroStay;
    }
    public AgroEvents events;

    private void OnTriggerStay2D(Collider2D collision)
    {
        if(collision.gameObject.transform.tag == "Player")
        {
            // The Vector3 position converts implicitly to the Vector2 the event carries, dropping
            // z.
            events.OnPlayerAgroStay.Invoke(collision.gameObject.transform.position);
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.transform.tag == "Player")
        {
            events.OnPlayerAgroEnter.Invoke();
            bIsInAgroRange = true;
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.transform.tag == "Player")
        {
            events.OnPlayerAgroExit.Invoke();
            bIsInAgroRange = false;
        }
    }
}
