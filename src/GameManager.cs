using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using DorsaFen.Audio;


/// <summary>
/// Class That Handles Resetting The Level. Handles Buffs, EXP, and LevelUp Events.
/// Also handles Time related Functions 
/// </summary>
public class GameManager : MonoBehaviour
{
    /// <summary>
    /// The Scenes in <see cref="Scene"/>
    /// </summary>
    public enum Scene
    {
        MainMenu = 0,
        Lobby = 1,
        GameScene = 2,
        Credits = 3,
    }

#region Events
     [System.Serializable]
    /// <summary>
    /// All <see cref="GameManager"/> Events
    /// </summary>
    public struct GameEvents
    {
        public UnityEngine.Events.UnityEvent OnLevelUp;
    }
    public GameEvents events;
#endregion

    [HideInInspector] public List<GameObject> Players;
    /// <summary>
    /// Instance Of GameManager
    /// </summary>
    public static GameManager instance;
    public int currentMapLevel = 1;


    [Header("Experience")] 
    /// <summary>
    /// The Current Level of the Player
    /// </summary>
    public uint currentLevel;
    /// <summary>
    /// The Amount Of EXP The Player Starts With
    /// </summary>
    public uint starterExperience;
    /// <summary>
    /// Counter For The Current Amount of EXP The Player Has Gained
    /// </summary>
    public uint experienceCounter;
    /// <summary>
    /// The Amount Of EXP The Player Needs To Level Up
    /// </summary>
    public uint levelRequirement;
    /// <summary>
    /// Times The Player Has Leveled The Current Floor
    /// </summary>
    [HideInInspector] public uint timesLeveled;

    [Header("Modifiers")]
    /// <summary>
    /// The Buffs A Player Can Get
    /// </summary>
    public List<Buff> allBuffs = new List<Buff>();

    // ------------ //
    [Header("Settings")]
    /// <summary>
    /// The Time In Seconds It Takes For The Next Level To Generate
    /// </summary>
    public float loadingTime;
    // ------------ //
    
    // Caches
    /// <summary>
    /// Cache for the shooting controller. Used for disabling shooting controls when loading
    /// </summary>
    PlayerAimingAndShooting shootingControls;
    /// <summary>
    /// Level Generator's cache
    /// </summary>
    LevelGenerator levelGenerator;
    /// <summary>
    /// Ref to the loading screen
    /// </summary>
    LoadingScreen loadingScreen;
    
    [Header("Wwise SFX")]
    [SerializeField] AudioEvent oneEnemyLeftSFX;

#region SingletonRegion
    /// <summary>
    /// Keeps track of This Object
    /// </summary>
    void Awake() { MakeSingleton(); }
    /// <summary>
    /// Makes This Object A Singleton
    /// </summary>
    void MakeSingleton()
    {
        // Only the first GameManager survives; later copies, e.g. from reloading a scene that
        // contains one, destroy themselves.
        if(instance != null) 
        {
            Destroy(gameObject);
            Debug.LogWarning("Duplicate Game Manager");
            return;
        }
        else
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
    }
    /// <summary>
    /// Deference Singleton When Game Object Destroyed
    /// </summary>
    void OnDestroy()
    {
        // Compares the instance with a GameObject, never equal, so the static reference is not
        // cleared here.
        if(instance == gameObject) instance = null;
    }
#endregion

    void Start()
    {
        Time.timeScale = 1;
        ResetBuffs();
        // Goes through instance, which is this object whenever Start runs, since duplicates are
        // destroyed in Awake.
        events.OnLevelUp.AddListener(instance.LevelUpHandler);

        // Zero from the inspector is treated as unset and replaced by 150 EXP.
        if(levelRequirement == 0)
            levelRequirement = 150;
    }
    /// <summary>
    /// Keeps track of What Scene we're in
    /// </summary>
    void Update()
    {
        // Runs every frame, so in the main menu the cursor is kept unlocked and shown even if
        // something else hides it.
        if(SceneManager.GetActiveScene().name == Scene.MainMenu.ToString())
        {
            Cursor.lockState = CursorLockMode.None;            
            Cursor.visible = true;                                 
        }

        if(SceneManager.GetActiveScene().name == Scene.GameScene.ToString())
        {
            // Scene references are lost on scene changes since this object persists; they are
            // looked up again once the game scene is active.
            if(levelGenerator == null || loadingScreen == null)
            {
                FindGameSceneObjects();
            }
        }
    }

    /// <summary>
    /// Returns to the Main Menu Scene and De-Allocates All Player Objects
    /// </summary>
    public void ReturnToMenu()
    {
        currentLevel = 1;
        if(Players != null)
        {
            // Destroys only the single PlayerCharacter found, whatever the list holds.
            Destroy(FindObjectOfType<PlayerCharacter>().gameObject);
        }

        ChangeScene(Scene.MainMenu);
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
    }

    /// <summary>
    /// Resets The Level To Go To The Next Level
    /// </summary>
    public void NextLevel()
    {
        if(SceneManager.GetActiveScene().name == Scene.GameScene.ToString())
        {
            FindObjectOfType<PauseGame>().CloseUI();

            DestroyUnwantedObjects();
            // The coroutine waits in real time, so the loading screen shows and the map level
            // counts up before the new map exists.
            StartCoroutine(GenerateLevel());
            loadingScreen.PresentLoadingScreen();
            currentMapLevel++;
            timesLeveled = 0;
        }
        else Debug.LogWarning("Not in Game Scene");
    }

    /// <summary>
    /// Gets called when the player dies
    /// </summary>
    public void OnPlayerDeath()
    {
        
    }

    /// <summary>
    /// Changes The Scene to the given scene
    /// </summary>
    public void ChangeScene(Scene scene)
    {
        SceneManager.LoadScene(scene.ToString());
    }

    /// <summary>
    /// Finds game objects critical for certain functions when switching scenes
    /// </summary>
    void FindGameSceneObjects()
    {
        levelGenerator = FindObjectOfType<LevelGenerator>();
        loadingScreen = FindObjectOfType<LoadingScreen>();

        // Writes index 0, so Players must already hold at least one entry.
        Players[0] = FindObjectOfType<PlayerCharacter>().gameObject;

        shootingControls = Players[0].GetComponent<PlayerAimingAndShooting>();
    }
    /// <summary>
    /// Destroys Enemies and Dead Bodies
    /// </summary>
    void DestroyUnwantedObjects()
    {
        // Destroy Enemies
        GameObject[] findObj = GameObject.FindGameObjectsWithTag("Enemy");
        foreach (GameObject obj in findObj)
        {
            Destroy(obj);
        }
        
        // Destroy Dead Bodies
        findObj = GameObject.FindGameObjectsWithTag("Dead Body");

        foreach (GameObject obj in findObj)
        {
            Destroy(obj);
        }

        // Destroy Projectiles
        findObj = GameObject.FindGameObjectsWithTag("Projectile");
        foreach (GameObject obj in findObj)
        {
            Destroy(obj);
        }
    }

    /// <summary>
    /// Sets up The Next Level
    /// </summary>
    /// <returns></returns>
    IEnumerator GenerateLevel()
    {
        shootingControls.DisableAimingAndShooting();    // Disables Player Shooting During the Loading Screen

        // Realtime wait keeps loading working while timeScale is 0; a loadingTime under 0.5 gives
        // a negative wait that ends next frame.
        yield return new WaitForSecondsRealtime(loadingTime - 0.5f); // 0.5f is the delay
        // Generate The Map
        levelGenerator.CreateNewMap();

        // Teleport The Player
        FindObjectOfType<MovePlayerOnAwake>().Move();

        shootingControls.EnableAimingAndShooting();     // Enables Shooting
    }

    /// <summary>
    /// Coroutine: Re-Generates the Current Level, de-allocates existing traps/buffs/enemies.
    /// </summary>
    /// <returns></returns>
    public IEnumerator Reset()
    {
        shootingControls.DisableAimingAndShooting();

        yield return new WaitForSecondsRealtime(loadingTime - 0.5f);

        levelGenerator.ResetLevel();

        FindObjectOfType<MovePlayerOnAwake>().Move();

        shootingControls.EnableAimingAndShooting();
    }

    /// <summary>
    /// Re-Generates the Current Level, de-allocates existing enemies/buffs/traps 
    /// </summary>
    public void ResetLevel()
    {
        if(SceneManager.GetActiveScene().name == Scene.GameScene.ToString())
        {
            DestroyUnwantedObjects();
            StartCoroutine(Reset());
            loadingScreen.PresentLoadingScreen();
        }
        else Debug.LogWarning("Not in Game Scene");
    }

    /// <summary>
    /// Set All Game Modifiers (Buffs) To Their Default States
    /// </summary>
    public void ResetBuffs()
    { 
        for(int i = 0; i < allBuffs.Count; i++)
        {
            allBuffs[i].active = false;
        }
    }

    /// <summary>
    /// Gets called by enemy AI when an enemy dies
    /// </summary>
    public void EnemyDied()
    {
        // Counted during the death call, so the dying enemy may still be a child; 2 would then
        // mean one left, 1 or fewer a cleared level.
        float enemiesLeft = levelGenerator.miscMapInformation.enemyParent.transform.childCount;
        if(enemiesLeft == 2)
        {
            Debug.Log("One Enemy Remains");
            oneEnemyLeftSFX.PostWwiseEvent(gameObject);
        }
        else if(enemiesLeft <= 1)
        {
            Debug.Log("Level Cleared");
            NextLevel();
        }
    }
    /// <summary>
    /// Checks If The Player Has Enough EXP To Lvl Up
    /// </summary>
    public void LevelUpCheck()
    {
        // One level per call; leftover EXP carries over. E.g. 320 against 150 gives 170 and needs
        // a second call to level again.
        if(experienceCounter >= levelRequirement)
        {
            experienceCounter -= levelRequirement;
            timesLeveled++;
            currentLevel++;
            events.OnLevelUp.Invoke();    
        }
    }
    /// <summary>
    /// Do Handling on the Level Up EventS
    /// </summary>
    public void LevelUpHandler()
    {
        Debug.Log("Player Leveled Up!");
    }
}
