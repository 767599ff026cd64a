using UnityEngine;
using UnityEngine.Events;

[CreateAssetMenu(fileName = "New BasicBuff", menuName = "Buffs/ BasicBuff")]
public class Buff : ScriptableObject
{

    // THe image displayed in the buff UI
    public Sprite image;

    // The description used in the buff UI
    public string description;


    /// <summary>
    /// Actions wired in the inspector and run by ApplyBuff; ApplyBuff does not change the active
    /// flag.
    /// </summary>
    [SerializeField] protected UnityEvent OnApplyBuff;

    // Keps track of weither the buff is active or not
    public bool active { get; set; } = false;


    // Invokes the OnApplyBuff UnityEvent
    public void ApplyBuff()
    {
        if (OnApplyBuff != null)
        {
            OnApplyBuff.Invoke();
        }
    }
}
