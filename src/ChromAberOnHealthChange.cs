/*
 * Drives a hit flash on a post-processing Volume. Awake finds the ChromaticAberration and Bloom
 * overrides in the assigned volume's profile and sets both to their default intensities.
 * TriggerEffect then runs a coroutine that ramps both up to their max intensities over
 * effectFadeInLength seconds, then back down to the defaults over effectFadeOutLength seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;

public class ChromAberOnHealthChange : MonoBehaviour
{
    [SerializeField] private float effectFadeInLength = 0.15f;
    [SerializeField] private float effectFadeOutLength = 0.5f;
    [SerializeField] private EffectIntensities bloomIntensity;
    [SerializeField] private EffectIntensities chromAberIntensity;
    private ChromaticAberration chromAber;
    private Bloom bloom;
    [SerializeField] Volume volume;
    private VolumeProfile volumeProfile;

    [System.Serializable]
    private struct EffectIntensities
    {
        public float defaultIntensity;
        public float maxIntensity;
    }

    private void Awake()
    {
        volumeProfile = volume.profile;

        // Both overrides must already exist in the profile, otherwise Awake throws with the name
        // of the missing field.
        if (!volumeProfile.TryGet(out chromAber)) throw new System.NullReferenceException(nameof(chromAber));
        if (!volumeProfile.TryGet(out bloom)) throw new System.NullReferenceException(nameof(bloom));

        chromAber.intensity.Override(chromAberIntensity.defaultIntensity);
        bloom.intensity.Override(bloomIntensity.defaultIntensity);
    }

    public void TriggerEffect()
    {
        StartCoroutine(OnHitVisualEffect());
    }

    private IEnumerator OnHitVisualEffect()
    {
        // During fade-in, t is the 0-to-1 progress and counter the elapsed seconds. Lerp clamps t
        // at 1, so overshooting on the last frame just leaves the max values. With 0.15 s at 60
        // fps, t grows by about 0.11 per frame and reaches max in about 9 frames.
        float t = 0;
        float counter = 0;
        while (counter < effectFadeInLength)
        {
            t += Time.deltaTime / effectFadeInLength;
            counter += Time.deltaTime;
            bloom.intensity.Override(Mathf.Lerp(bloomIntensity.defaultIntensity, bloomIntensity.maxIntensity, t));
            chromAber.intensity.Override(Mathf.Lerp(chromAberIntensity.defaultIntensity, chromAberIntensity.maxIntensity, t));
            yield return null;
        }

        // In the fade-out the roles swap: t counts seconds and counter is the 0-to-1 progress fed
        // to Lerp.
        counter = 0;
        t = 0;
        while (t < effectFadeOutLength)
        {
            counter += Time.deltaTime / effectFadeOutLength;
            t += Time.deltaTime;
            bloom.intensity.Override(Mathf.Lerp(bloomIntensity.maxIntensity, bloomIntensity.defaultIntensity, counter));
            chromAber.intensity.Override(Mathf.Lerp(chromAberIntensity.maxIntensity, chromAberIntensity.defaultIntensity, counter));
            yield return null;
        }
    }
}
