/*
 * Makes an entity blink by swapping its SpriteRenderer's sprite between its current sprite and
 * flashSprite every flashRate seconds for flashEffectLength seconds, then restores the original
 * sprite. The flashEffectPlaying flag keeps EnabledFlashEffect from starting a second blink while
 * one runs, so a second coroutine cannot save the flash sprite as the original.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EntityFlashEffect : MonoBehaviour
{
    [Header("Timers")]
    [SerializeField] private float flashEffectLength = 2.0f;

    [Header("Flash Rate variables")]
    [SerializeField] private float flashRate = 0.5f;

    //Script references
    [SerializeField] private GameObject entityView;
    [SerializeField] private Sprite flashSprite;

    //Control variables
    private bool flashEffectPlaying = false;


    public void EnabledFlashEffect()
    {
        if (!flashEffectPlaying)
            StartCoroutine(FlashEffect());
    }

    private IEnumerator FlashEffect()
    {
        flashEffectPlaying = true;

        float flashRateCounter = 0;
        float flashEffectCounter = 0;

        SpriteRenderer entitySR = entityView.GetComponent<SpriteRenderer>();
        Sprite originalEntitySprite = entitySR.sprite;

        // With the defaults of 2 s and 0.5 s the sprite toggles about four times. Resetting
        // flashRateCounter to zero drops any time that ran past flashRate.
        while (flashEffectCounter < flashEffectLength)
        {
            flashRateCounter += Time.deltaTime;
            flashEffectCounter += Time.deltaTime;

            if (flashRateCounter >= flashRate)
            {
                flashRateCounter = 0;
                if (entitySR.sprite == flashSprite)
                    entitySR.sprite = originalEntitySprite;
                else
                    entitySR.sprite = flashSprite;
            }

            yield return null;
        }

        entitySR.sprite = originalEntitySprite;
        flashEffectPlaying = false;
    }

}
