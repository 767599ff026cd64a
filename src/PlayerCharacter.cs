using UnityEngine;

/// <summary>
/// Marks the player object and keeps it in the GameManager's player list while it exists.
/// </summary>
public class PlayerCharacter : MonoBehaviour
{
    private void Awake()
    {
        GameManager.instance.Players.Add(gameObject);
    }

    private void OnDestroy()
    {
        GameManager.instance.Players.Remove(gameObject);
    }
}
