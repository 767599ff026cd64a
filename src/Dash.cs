/*
 * Gives the player a timed dash. When the ability input is set and neither a dash nor the cooldown
 * is running, a coroutine disables movement, aiming and shooting. It sets the Rigidbody2D velocity
 * along the movement input for dashLength seconds, then stops the body, re-enables everything and
 * starts a cooldown. currentlyDashing and canDash together gate Update, so dashes never overlap
 * and the next one waits dashCooldownLength after the last ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Assertions;

public class Dash : MonoBehaviour
{
    [SerializeField] private float dashSpeed = 5f;
    [SerializeField] private float dashLength = .2f;
    [SerializeField] private float dashCooldownLength = .5f;
    [SerializeField] public bool dashInvulerability = true;

    private PlayerInputController playerInput;
    private PlayerMovement playerMovement;
    private PlayerAimingAndShooting playerAimingAndShooting;

    private Rigidbody2D playerRigi;
    private bool currentlyDashing = false;
    private bool canDash = true;

    //Events
    [Serializable]
    public struct DashEvents{
        public UnityEngine.Events.UnityEvent OnStartDash;
        public UnityEngine.Events.UnityEvent OnEndDash;
    }

    public DashEvents events;

    
    // Start is called before the first frame update
    void Start()
    {
        playerInput = GetComponent<PlayerInputController>();
        playerMovement = GetComponent<PlayerMovement>();
        playerAimingAndShooting = GetComponent<PlayerAimingAndShooting>();

        playerRigi = GetComponent<Rigidbody2D>();
    }

    // Update is called once per frame
    void Update()
    {
        if (playerInput.abilityTrigger && canDash && !currentlyDashing)
        {  
            StartCoroutine(PerformDash());
        }
    }


    IEnumerator PerformDash()
    {
        events.OnStartDash.Invoke();
        currentlyDashing = true;

        ToggleInvulnerable();

        playerAimingAndShooting.DisableAimingAndShooting();
        
        playerMovement.DisableMovement();

        // With no movement input the normalized vector is zero, so the player stands still for the
        // dash length.
        Vector2 movementDir = playerInput.movementDir.normalized;

        playerRigi.velocity = movementDir * dashSpeed;

        yield return new WaitForSeconds(dashLength);

        events.OnEndDash.Invoke();

        currentlyDashing = false;
        
        ToggleInvulnerable();

        playerRigi.velocity = Vector2.zero;

        playerAimingAndShooting.EnableAimingAndShooting();
        
        playerMovement.EnableMovement();
        
        StartCoroutine(DashCooldown());
    }

    IEnumerator DashCooldown()
    {
        
        canDash = false;

        yield return new WaitForSeconds(dashCooldownLength);

        canDash = true;
    }

    /// <summary>
    /// Invulnerability works by swapping layers. Any layer other than "Dashing" becomes "Dashing",
    /// and "Dashing" becomes "Entity", so the calls at dash start and end must stay paired.
    /// </summary>
    void ToggleInvulnerable()
    {
        if (dashInvulerability)
        {
            if (gameObject.layer == LayerMask.NameToLayer("Dashing"))
            {
                gameObject.layer = LayerMask.NameToLayer("Entity");
            }
            else
            {
                gameObject.layer = LayerMask.NameToLayer("Dashing");
            }
        }
    }
}
