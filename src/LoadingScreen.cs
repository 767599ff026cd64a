using System.Collections;
using UnityEngine;

/// <summary>
/// Shows the loading screen for the GameManager's loading time, in real time so it works while
/// time is stopped.
/// </summary>
public class LoadingScreen : MonoBehaviour
{
    [SerializeField] private GameObject screen;

    public void PresentLoadingScreen()
    {
        StartCoroutine(ShowLoadingScreen());
    }

    private IEnumerator ShowLoadingScreen()
    {
        screen.SetActive(true);

        yield return new WaitForSecondsRealtime(GameManager.instance.loadingTime);

        screen.SetActive(false);
    }
}
