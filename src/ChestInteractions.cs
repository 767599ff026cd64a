/*
 * A Player-tagged collider entering the trigger spawns the item here, posts the open sound and
 * raises the open event.
 */
using UnityEngine;
using UnityEngine.Events;
using DorsaFen.Audio;

public class ChestInteractions : MonoBehaviour
{
    public GameObject itemToSpawn;

    public AudioEvent onOpenSFX;

    public UnityEvent onOpenEvent;

    void Start()
    {
        
    }

    private void OnTriggerEnter2D(Collider2D other) {
        // Any collider not tagged Player enters without opening the chest.
        if(other.gameObject.CompareTag("Player"))
        {
            Instantiate(itemToSpawn, transform.position, Quaternion.identity); // spawn buff
            onOpenSFX.PostWwiseEvent(gameObject);
            onOpenEvent.Invoke();
            Destroy(gameObject);
        }
    }
}
