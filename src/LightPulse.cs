/*
 * Pulses a Light2D between initialIntensity and initialIntensity plus pulseRange. pulseRateCounter
 * climbs for pulseRate seconds while the light eases up, then counts back to zero while it eases
 * down, and the cycle repeats.
 */
using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal;

public class LightPulse : MonoBehaviour
{
    [SerializeField] private float initialIntensity = 0.3f;
    [SerializeField] private float pulseRate = 3f;
    [SerializeField] private float pulseRange = 0.5f;

    private Light2D light;
    private float pulseRateCounter = 0;
    private bool dimming = false;
    private float currentIntensityRef  = 0;

    // Start is called before the first frame update
    void Start()
    {
        light = GetComponent<Light2D>();
        light.intensity = initialIntensity;
    }

    // Update is called once per frame
    void Update()
    {
        // Direction flips only at the ends of the counter range, so with pulseRate 3 each
        // half-cycle lasts about 3 seconds.
        if (pulseRateCounter <= 0 && dimming)
        {
            dimming = false;
        }
        else if(pulseRateCounter >= pulseRate)
        {
            dimming = true;
        }

        if (dimming)
        {
            pulseRateCounter -= Time.deltaTime;
            // SmoothDamp keeps its velocity in currentIntensityRef across frames. Because the
            // smooth time equals the half-cycle, the light may turn back before fully reaching
            // either target.
            light.intensity = Mathf.SmoothDamp(light.intensity, initialIntensity, ref currentIntensityRef, pulseRate);
        }
        else
        {
            pulseRateCounter += Time.deltaTime;
            light.intensity = Mathf.SmoothDamp(light.intensity, initialIntensity + pulseRange, ref currentIntensityRef, pulseRate);
        }
    }
}
