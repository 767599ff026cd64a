using System.Collections.Generic;
using UnityEngine;
using TMPro;

//This also handles opening/closing console UI

public class DeveloperConsoleBehaviour : MonoBehaviour
{
    /// <summary>
    /// The fixed set of commands the console knows; their order decides which runs first when two
    /// share a word.
    /// </summary>
    private List<ConsoleCommand> commands = new List<ConsoleCommand> { 
        new ChangeSceneCommand(),
        new LevelCommand(),
        new LogCommand(),
        new HelpCommand(),
        new IsInvincibleCommand()
    };

    // Prefix typed before a command
    [SerializeField] private string prefix = string.Empty;

    // UI section

    // Cavas
    [Header("UI")]
    [SerializeField] private GameObject uiCanvas = null;

    // your input
    [SerializeField] private TMP_InputField inputField = null;

    // crosshair
    [SerializeField] private GameObject crosshair = null;

    // Current time scale
    private float pausedTimeScale = 0f;

    // Player Input Controller
    PlayerInputController playerInput;

    private static DeveloperConsoleBehaviour instance;

    private DeveloperConsole developerConsole;
    /// <summary>
    /// Created on first use, after deserialization has set prefix; later changes to prefix have no
    /// effect on it.
    /// </summary>
    private DeveloperConsole DeveloperConsole 
    { 
        get
        {
            if (developerConsole != null) { return developerConsole;}

            return developerConsole = new DeveloperConsole(prefix, commands);
        }
    }

    private void Awake()
    {
        // Player Input Controller
        playerInput = GetComponentInParent<PlayerInputController>();
    }
    
    private void Update()
    {
        // The same toggle input closes an open console or opens a closed one; the else keeps both
        // from happening in one frame.
        if (playerInput.consoleInput && uiCanvas.activeSelf)
        {
            CloseConsole();
        }
        else if (playerInput.consoleInput && !uiCanvas.activeSelf)
        {
            OpenConsole();
        }
    }

    /// <summary>
    /// Closes console by setting ui canvas to inactive, enabling aiming and shooting, 
    /// enabling the crosshair, setting timescale back to normal, setting the cursor back to
    /// locked in the center of the UI
    /// </summary>
    private void CloseConsole()
    {
        // Always resets time to 1, not to the scale in force before the console opened.
        Time.timeScale = 1f;

        uiCanvas.SetActive(false);
        GameObject.FindObjectOfType<PlayerAimingAndShooting>().EnableAimingAndShooting();
        crosshair.SetActive(true);
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
    }

    /// <summary>
    /// Opens console by setting ui canvas to active, disables aiming and shooting, 
    /// disables the crosshair, sets timescale to 0, sets the cursor to be unlocked
    /// and displayed
    /// </summary>
    private void OpenConsole()
    {
        // Pauses gameplay while the console is open.
        Time.timeScale = 0f;

        uiCanvas.SetActive(true);
        GameObject.FindObjectOfType<PlayerAimingAndShooting>().DisableAimingAndShooting();
        // Focuses the field so typing goes straight into it.
        inputField.ActivateInputField();
        crosshair.SetActive(false);
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
    }

    // This is subscribed to by the input field onendedit function, so it is ran when
    // input is submitted
    public void ProcessCommand(string inputValue)
    {
        DeveloperConsole.ProcessCommand(inputValue);

        // Cleared so the next opening starts with an empty field.
        inputField.text = string.Empty;

        // Every submission closes the console, whether or not a command matched.
        CloseConsole();
    }

}
