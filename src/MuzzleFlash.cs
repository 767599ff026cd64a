/*
 * Shows a random sprite from muzzleFlashes on this object's SpriteRenderer and clears it 0.1
 * seconds later by setting the sprite to null.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MuzzleFlash : MonoBehaviour
{
    [SerializeField] private Sprite[] muzzleFlashes;

    private SpriteRenderer muzzleFlashSR = null;

    private bool muzzleFlashDisplayed = false;

    private void Awake()
    {
        muzzleFlashSR = GetComponent<SpriteRenderer>();
    }


    public void ShowFlash()
    {
        int randIndex = Random.Range(0, muzzleFlashes.Length);
        Sprite muzzleFlash = muzzleFlashes[randIndex];
        muzzleFlashSR.sprite = muzzleFlash;

        // Only one hide timer runs at a time. A flash shown inside that window reuses the running
        // timer, so it can vanish sooner than 0.1 s.
        if(!muzzleFlashDisplayed)
            StartCoroutine(DisableFlash());
    }


    IEnumerator DisableFlash()
    {
        muzzleFlashDisplayed = true;
        yield return new WaitForSeconds(0.1f);
        muzzleFlashSR.sprite = null;
        muzzleFlashDisplayed = false;
    }
}
