using UnityEngine;

/// <summary>
/// The map's start point: puts the player here when it wakes and on each Move.
/// </summary>
public class MovePlayerOnAwake : MonoBehaviour
{
    private void Awake()
    {
        Move();
    }

    public void Move()
    {
        FindObjectOfType<PlayerCharacter>().transform.position = transform.position;
    }
}
