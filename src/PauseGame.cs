using UnityEngine;

/// <summary>
/// The pause key opens the pause menu and stops time; the key again, or CloseUI, closes it.
/// </summary>
public class PauseGame : MonoBehaviour
{
    [SerializeField] private GameObject pauseMenu;

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (pauseMenu.activeSelf)
                CloseUI();
            else
                OpenUI();
        }
    }

    private void OpenUI()
    {
        pauseMenu.SetActive(true);
        Time.timeScale = 0;
    }

    public void CloseUI()
    {
        pauseMenu.SetActive(false);
        Time.timeScale = 1;
    }
}
