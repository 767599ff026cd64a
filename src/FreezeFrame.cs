/*
 * Keeps one persistent instance that briefly freezes the game by setting Time.timeScale to 0 and
 * restoring the previous scale afterwards. The static freezeFrameInEffect flag blocks overlapping
 * freezes, so a second freeze cannot save 0 as the scale to restore.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FreezeFrame : MonoBehaviour
{
    private static FreezeFrame _Instance = null;
    private static bool freezeFrameInEffect = false;

    private void Awake()
    {
        // A later copy destroys itself and returns, so _Instance keeps pointing at the first one.
        if (_Instance != null)
        {
            Destroy(gameObject);
            Debug.LogWarning("Duplicate Freeze Frame detected and destroyed");
            return;
        }

        _Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public static FreezeFrame Get()
    {
        if (_Instance == null)
        {
            Debug.LogError("Attempted to Get null FreezeFrame instance");
        }

        return _Instance;
    }

    public static void  EnableFreezeFrame(float freezeFrameLength)
    {
        if(!freezeFrameInEffect)
            _Instance.StartFreezeFrameCoroutine(freezeFrameLength);
    }

    public void StartFreezeFrameCoroutine(float freezeFrameLength)
    {
        if(!freezeFrameInEffect)
            StartCoroutine(FreezeFrameEffect(freezeFrameLength));
    }

    IEnumerator FreezeFrameEffect(float freezeFrameLength)
    {
        freezeFrameInEffect = true;

        float curTimeScale = Time.timeScale;
        Time.timeScale = 0;

        // A realtime wait is needed because scaled-time waits would not advance while timeScale is
        // 0.
        yield return new WaitForSecondsRealtime(freezeFrameLength);

        Time.timeScale = curTimeScale;
        freezeFrameInEffect = false;
    }

}
