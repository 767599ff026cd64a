/*
 * Tracks an entity's health and raises heal, damage and death events. DealDamage can open an
 * i-frame window that ignores later hits, and skips subtraction while isInvincible. Death fires
 * once, zeroing health and briefly freezing frames. Heal clamps health between zero and the buffed
 * maximum. For the player, death also returns to the menu through a listener added at Start.
 */
using System;
using UnityEngine;

public class EntityHealth : MonoBehaviour
{
    [SerializeField] private float onDeathFreezeFrameLength = 0.3f;
    [SerializeField] private float currentHealth;
    [SerializeField] private BuffableInt maxHealth;


    [SerializeField] private bool iframesEnabled = false;
    [SerializeField] public bool isInvincible = false;
    

    [SerializeField] private float iframeLength = 2f;
    private float iframesEnd = 0f;

    
    private bool entityDead = false;

    // Events
    [Serializable]
    public struct HealthEvents{
        public UnityEngine.Events.UnityEvent OnHeal;
        public UnityEngine.Events.UnityEvent OnDamage;
        public UnityEngine.Events.UnityEvent OnDeath;
    }

    public HealthEvents events;


    // Start is called before the first frame update
    void Start()
    {
        if (gameObject.tag == "Player")
        {
            events.OnDeath.AddListener(GameManager.instance.ReturnToMenu);
        }
    }

    public void DealDamage(float amount)
    {

        // if on iframes stop
        if (iframesEnabled)
        {
            if (Time.time < iframesEnd)
            {
                return;
            }

            
            // The window restarts only on a hit that gets through. With iframeLength 2, hits at
            // t=5 and t=6 count once, and the next can count from t=7.
            iframesEnd = Time.time + iframeLength;
        }
        
        
        
        if (!isInvincible)
        {
            currentHealth -= amount;
        }   
        
        events.OnDamage.Invoke();
        

        if (currentHealth <= 0 && !entityDead  && !isInvincible)
        {
            entityDead = true;
            currentHealth = 0;

            FreezeFrame.EnableFreezeFrame(onDeathFreezeFrameLength);

            events.OnDeath.Invoke();
        } 
    }

    public void Heal(float amount)
    {
        currentHealth = Mathf.Clamp(currentHealth + amount, 0, maxHealth.Get());
        events.OnHeal.Invoke();
    }

}
