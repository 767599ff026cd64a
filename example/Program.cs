/*
 * Drives the game from text: Main registers the scenes, loads the main menu, then passes each
 * trimmed, non-blank line of standard input to Play and prints Status after each understood one.
 * Play either runs key holds for some frames through Host, or sends the line to Submit, the volume
 * scripts or the aim point.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using StandIn;
using TMPro;
using UnityEngine;

/// <summary>
/// Does the engine's part: registers the game's scenes, loads the main menu, then plays the input
/// lines read from standard input, printing a status line after each.
/// </summary>
public static class Program
{
    /// <summary>
    /// Input words and the key each one holds. Every word of a key line must be one of these.
    /// "fire" holds Mouse0, the left mouse button.
    /// </summary>
    static readonly Dictionary<string, KeyCode> keys = new Dictionary<string, KeyCode>
    {
        ["w"] = KeyCode.W, ["a"] = KeyCode.A, ["s"] = KeyCode.S, ["d"] = KeyCode.D,
        ["space"] = KeyCode.Space, ["escape"] = KeyCode.Escape, ["fire"] = KeyCode.Mouse0,
    };

    public static void Main()
    {
        Scenes.Register();
        // The scene is loaded by its enum name, so Register must run first to link those names to
        // their builders.
        Host.LoadScene(GameManager.Scene.MainMenu.ToString());

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length == 0)
                continue;
            if (Play(line.Trim()))
                Console.WriteLine(Status());
            else
                Console.WriteLine($"Not understood, skipped: {line}");
        }
    }

    /// <summary>
    /// Plays one input line; false when it is not understood.
    /// </summary>
    public static bool Play(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);

        // The whole line, slash included, goes to the console, and GameScene sets the console
        // prefix to "/".
        if (line.StartsWith("/"))
            return Submit(line);

        if (line == "play")
        {
            GameManager.instance.ChangeScene(GameManager.Scene.GameScene);
            Host.Frames(1);
            return true;
        }

        // Invariant culture makes "0.5" parse the same on any locale. An unknown channel, or one
        // with no volume script in the scene, leaves rtpc null, so the line is not understood.
        if (words[0] == "volume" && words.Length == 3 && float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out float volume))
        {
            AK.Wwise.RTPC rtpc = words[1] switch
            {
                "master" => Find<SetMasterVolumeRTPC>(s => s.SetVolume(volume))?.MasterVolumeRTPC,
                "music" => Find<SetMusicVolumeRTPC>(s => s.SetVolume(volume))?.MusicVolumeRTPC,
                "sfx" => Find<SetSFXVolumeRTPC>(s => s.SetVolume(volume))?.SFXVolumeRTPC,
                _ => null,
            };
            if (rtpc != null)
                Console.WriteLine($"RTPC {rtpc.Name} = {rtpc.GetGlobalValue()}");
            return rtpc != null;
        }

        if (words[0] == "aim" && words.Length == 3 && Camera.main != null
            && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float x)
            && float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out float y))
        {
            // PlayerInputController turns this screen point back into a world point, so "aim 3 2"
            // puts the crosshair near (3, 2). It needs the GameScene camera.
            Host.mousePosition = Camera.main.WorldToScreenPoint(new Vector3(x, y, 0));
            return true;
        }

        int frames = 1;
        // A trailing integer is the frame count, so "w a 5" holds W and A for 5 frames. A failed
        // TryParse leaves frames at 0, which is why the else resets it to 1.
        if (words.Length > 1 && int.TryParse(words[^1], out frames))
            words = words[..^1];
        else
            frames = 1;

        if (words.Length == 1 && words[0] == "wait" && frames > 0)
        {
            Host.Hold();
            Host.Frames(frames);
            return true;
        }

        // Counts below one are refused, as is any unknown word, so "wait 0" ends here with false.
        if (frames < 1 || !words.All(keys.ContainsKey))
            return false;
        Host.Hold(words.Select(w => keys[w]).ToArray());
        Host.Frames(frames);
        Host.Hold();
        return true;
    }

    /// <summary>
    /// Presses the console key, types the text into the console's field and submits it, as Enter
    /// does; false where there is no console.
    /// </summary>
    public static bool Submit(string text)
    {
        Host.Hold(KeyCode.BackQuote);
        Host.Frames(1);
        Host.Hold();
        TMP_InputField inputField = UnityEngine.Object.FindObjectOfType<TMP_InputField>();
        // FindObjectOfType skips inactive objects, and GameScene builds the console canvas
        // inactive. The field is found only once the canvas is shown.
        if (inputField == null)
            return false;
        inputField.text = text;
        // This acts as Enter does: GameScene wires onEndEdit to the console's ProcessCommand.
        inputField.onEndEdit.Invoke(inputField.text);
        Host.Frames(1);
        return true;
    }

    static T Find<T>(Action<T> use) where T : UnityEngine.Object
    {
        T found = UnityEngine.Object.FindObjectOfType<T>();
        if (found != null)
            use(found);
        return found;
    }

    /// <summary>
    /// The scene, map level and time scale, the player's position, health and ammo, and each enemy.
    /// </summary>
    public static string Status()
    {
        string status = $"[{UnityEngine.SceneManagement.SceneManager.GetActiveScene().name}] map level {GameManager.instance.currentMapLevel}, time x{Time.timeScale:F2}";

        PlayerCharacter player = UnityEngine.Object.FindObjectOfType<PlayerCharacter>();
        // Health comes from EntityHealth's currentHealth field, read by name. Ammo is counted for
        // the rifle's ammo type.
        if (player != null)
            status += $" | player {player.transform.position} hp {Host.Get<float>(player.GetComponent<EntityHealth>(), "currentHealth")}"
                + $" ammo {player.GetComponent<PlayerInventory>().GetAmmo(Scenes.Rifle.ammoType)}"
                + (player.GetComponent<Animator>().GetBool("Dashing") ? " dashing" : "");

        // Scenes.Enemy gives both enemy prefabs this tag. Bandits also report their state.
        foreach (GameObject enemy in GameObject.FindGameObjectsWithTag("Enemy"))
        {
            BanditAI bandit = enemy.GetComponent<BanditAI>();
            status += $" | {enemy.name} {enemy.transform.position} hp {Host.Get<float>(enemy.GetComponent<EntityHealth>(), "currentHealth")}"
                + (bandit != null ? $" {bandit.state}" : "");
        }
        return status;
    }
}
