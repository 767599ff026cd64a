/*
 * Places this camera point partway from the player toward the crosshair each frame, and lets
 * shooters push it back against the aim direction for one frame as screen shake.
 */
using UnityEngine;

public class PositionPlayerCamera : MonoBehaviour
{
    [SerializeField] private float cameraOffsetPercentage = 0.1f;
    [SerializeField] private Transform playerPosition;
    [SerializeField] private Transform crossHairPosition;

    private Vector3 newCameraPosition;
    private Vector3 playerToCrosshair;
    private bool shakeApplied;


    // Update is called once per frame
    void Update()
    {
        if (!shakeApplied)
        {
            playerToCrosshair = crossHairPosition.position - playerPosition.position;
            // With cameraOffsetPercentage 0.1 and the crosshair 10 units right of the player, the
            // camera point sits 1 unit right of the player.
            transform.position = playerPosition.position + playerToCrosshair * cameraOffsetPercentage;
        }
        else
            shakeApplied = false;


    }

    public void EnableShakeEffect(float shakeIntensity)
    {
        // Uses the aim vector from the last Update, with a kick distance of shakeIntensity plus or
        // minus 0.1. shakeApplied makes the next Update skip repositioning so the offset gets
        // rendered.
        transform.position = transform.position + (playerToCrosshair.normalized * Random.Range(shakeIntensity - 0.1f, shakeIntensity + 0.1f) * -1);
        shakeApplied = true;
    }
}
