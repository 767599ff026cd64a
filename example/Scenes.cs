/*
 * Builds the game's assets and scene contents in code. Register runs once: it ties the two scene
 * names to MainMenu and GameScene, sets the Projectile/Dashing layer rule, and fills the shared
 * buffs, ammo, weapons and enemy prefabs. The scene builders and Program.Status then read these.
 * The helpers below Make create one kind of object each, and the larger ones call the smaller
 * ones. Entity sets up health, flash and knockback, Enemy adds to it, and WeaponObject attaches a
 * turning weapon with its muzzle.
 */
using System.Collections.Generic;
using StandIn;
using TMPro;
using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;
using UnityEngine.UI;

/// <summary>
/// Builds the game's scenes, prefabs and assets as the scene and asset files would, with blank
/// sprites for the art.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// These are null until Register runs. Program.Status reads Rifle's ammo type from here.
    /// </summary>
    public static List<NumericBuff> Buffs { get; private set; }
    public static List<AmmoDefinition> Ammo { get; private set; }
    public static WeaponDefinition Rifle { get; private set; }
    public static GameObject Grunt { get; private set; }
    public static GameObject Bandit { get; private set; }
    public static GameObject BuffPickup { get; private set; }

    /// <summary>
    /// Registers MainMenu and GameScene, makes the assets and sets the physics settings.
    /// </summary>
    public static void Register()
    {
        Host.RegisterScene(GameManager.Scene.MainMenu.ToString(), MainMenu);
        Host.RegisterScene(GameManager.Scene.GameScene.ToString(), GameScene);
        // Projectiles pass through anything on the Dashing layer.
        Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("Projectile"), LayerMask.NameToLayer("Dashing"));

        // These are one additive +2 and one multiplicative x1.5 max-health buff.
        // GameManager.allBuffs and the player's max health both receive them.
        Buffs = new List<NumericBuff> { Buff("Max Health +2", NumericBuff.NumericBuffType.Additive, 2), Buff("Max Health x1.5", NumericBuff.NumericBuffType.Multiplicative, 1.5f) };
        Ammo = new List<AmmoDefinition>();
        // One AmmoDefinition is made for each of the three listed types. The player's inventory
        // gets a copy of this list.
        foreach (AmmoDefinition.AmmoType type in new[] { AmmoDefinition.AmmoType.Assault, AmmoDefinition.AmmoType.SMG, AmmoDefinition.AmmoType.Shotgun })
        {
            AmmoDefinition ammo = ScriptableObject.CreateInstance<AmmoDefinition>();
            ammo.ammoType = type;
            Ammo.Add(ammo);
        }

        // One bullet prefab serves all three weapons.
        GameObject bullet = Bullet();
        // The rifle fires automatically at rate 10 with one projectile. Kick and screen shake are
        // set only for it.
        Rifle = Weapon(WeaponDefinition.WeaponFireMode.AUTO, 10, 1, bullet);
        Rifle.weaponKickIntensity = 0.05f;
        Rifle.weaponScreenShake = 0.1f;
        WeaponDefinition pistol = Weapon(WeaponDefinition.WeaponFireMode.SEMIAUTO, 1.5f, 1, bullet);
        // The shotgun fires three projectiles in a burst, spread over 20 degrees. It is the only
        // weapon here given an ammo type.
        WeaponDefinition shotgun = Weapon(WeaponDefinition.WeaponFireMode.BURST, 1, 3, bullet);
        shotgun.fireSpreadAngle = 20;
        shotgun.ammoType = AmmoDefinition.AmmoType.Shotgun;

        // The Grunt has 3 hit points and the pistol. Its agro circle, radius 6, is linked to the
        // EnemyAI and EnemyShooting that Enemy added, and needs line of sight.
        Grunt = Host.Prefab("Grunt", root =>
        {
            Enemy(root, 3, pistol);
            GameObject agro = Make("Agro Trigger", Vector2.zero, root);
            Trigger(agro, 6);
            AgroTrigger agroTrigger = agro.AddComponent<AgroTrigger>();
            Host.Set(agroTrigger, "enemyAI", root.GetComponent<EnemyAI>());
            Host.Set(agroTrigger, "enemyShooting", root.GetComponent<EnemyShooting>());
            Host.Set(agroTrigger, "requireLineOfSight", true);
        });

        // The Bandit has 4 hit points and the shotgun. Its flee circle, radius 2.5, sits inside
        // its agro circle, radius 7, and its debug label floats one unit above it.
        Bandit = Host.Prefab("Bandit", root =>
        {
            WeaponInterface weapon = Enemy(root, 4, shotgun);
            GameObject agro = Make("Agro Trigger", Vector2.zero, root);
            Trigger(agro, 7);
            GameObject flee = Make("Flee Trigger", Vector2.zero, root);
            Trigger(flee, 2.5f);
            GameObject label = Make("Debugging Text", new Vector2(0, 1), root);

            BanditAI bandit = root.AddComponent<BanditAI>();
            Host.Set(bandit, "enemyView", root.GetComponent<SpriteRenderer>());
            Host.Set(bandit, "currentWeapon", weapon.gameObject);
            Host.Set(bandit, "AgroTrigger", agro.AddComponent<AgroTriggerSimple>());
            Host.Set(bandit, "FleeTrigger", flee.AddComponent<FleeTriggerSimple>());
            bandit.DebuggingText = label.AddComponent<Text>();
            // The patrol distance is drawn between 2 and 5, and idle time between 1 and 3.
            Host.Set(bandit, "minPatrolDist", 2f);
            Host.Set(bandit, "maxPatrolDist", 5f);
            Host.Set(bandit, "minIdleTime", 1f);
            Host.Set(bandit, "maxIdleTime", 3f);
        });

        BuffPickup = Host.Prefab("Buff Pickup", root => root.AddComponent<SpriteRenderer>().sprite = Blank("Buff"));
    }

    static void MainMenu()
    {
        GameManager manager = Make("GameManager", Vector2.zero).AddComponent<GameManager>();
        // LoadingScreen keeps its screen up for this many real seconds.
        manager.loadingTime = 1;
        manager.allBuffs.AddRange(Buffs);
        // The dotted path reaches the wwiseEvent field inside the AudioEvent named
        // oneEnemyLeftSFX.
        Host.Set(manager, "oneEnemyLeftSFX.wwiseEvent", Sound("Play_One_Enemy_Left"));

        Make("FreezeFrame", Vector2.zero).AddComponent<FreezeFrame>();

        GameObject volumeSliders = Make("Volume Sliders", Vector2.zero);
        // These names are what Program prints for its volume command.
        volumeSliders.AddComponent<SetMasterVolumeRTPC>().MasterVolumeRTPC.Name = "Master_Volume";
        volumeSliders.AddComponent<SetMusicVolumeRTPC>().MusicVolumeRTPC.Name = "Music_Volume";
        volumeSliders.AddComponent<SetSFXVolumeRTPC>().SFXVolumeRTPC.Name = "SFX_Volume";
    }

    static void GameScene()
    {
        GameObject playerHeader = Make("---- Player ----", Vector2.zero);

        // The player is on the Entity layer. Its tag is Player.
        GameObject player = Make("Player", Vector2.zero, null, "Player", "Entity");
        player.AddComponent<CircleCollider2D>().radius = 0.4f;
        player.AddComponent<SpriteRenderer>().sprite = Blank("Player");
        player.AddComponent<PlayerCharacter>();
        player.AddComponent<PlayerInputController>();
        player.AddComponent<EntityMovement>();
        player.AddComponent<PlayerMovement>();
        PlayerAimingAndShooting aiming = player.AddComponent<PlayerAimingAndShooting>();
        Dash dash = player.AddComponent<Dash>();
        Host.Set(dash, "dashSpeed", 15f);
        EntityHealth health = Entity(player, 10, true);
        // The lists are copies, so changes made through the player's components do not touch
        // Scenes.Buffs or Scenes.Ammo.
        Host.Set(Host.Get<BuffableInt>(health, "maxHealth"), "applicableBuffs", new List<NumericBuff>(Buffs));
        PlayerInventory inventory = player.AddComponent<PlayerInventory>();
        Host.Set(inventory, "ammoDefinitions", new List<AmmoDefinition>(Ammo));
        player.AddComponent<Animator>();
        animationParameterInterface animationParameters = player.AddComponent<animationParameterInterface>();
        // The animation parameter gets "1Dashing" when a dash starts and "0Dashing" when it ends.
        // Program.Status reports the Animator's Dashing bool.
        dash.events.OnStartDash.AddListener(() => animationParameters.SetBool("1Dashing"));
        dash.events.OnEndDash.AddListener(() => animationParameters.SetBool("0Dashing"));

        WeaponInterface weapon = WeaponObject(player, Rifle);
        Host.Set(weapon, "inventory", inventory);

        // The crosshair is unparented. PlayerAimingAndShooting moves it to the mouse's world point
        // each frame.
        GameObject crosshair = Make("Crosshair", Vector2.zero);
        crosshair.AddComponent<SpriteRenderer>().sprite = Blank("Crosshair");
        Host.Set(aiming, "weapon", weapon);
        Host.Set(aiming, "crosshair", crosshair.transform);

        GameObject consoleObject = Make("Developer Console", Vector2.zero, player);
        GameObject canvas = Make("Console Canvas", Vector2.zero, consoleObject);
        TMP_InputField inputField = canvas.AddComponent<TMP_InputField>();
        // The canvas starts hidden. Program.Submit can find the input field only after the canvas
        // is shown.
        canvas.SetActive(false);
        DeveloperConsoleBehaviour console = consoleObject.AddComponent<DeveloperConsoleBehaviour>();
        Host.Set(console, "prefix", "/");
        Host.Set(console, "uiCanvas", canvas);
        Host.Set(console, "inputField", inputField);
        Host.Set(console, "crosshair", crosshair);
        inputField.onEndEdit.AddListener(console.ProcessCommand);

        GameObject cameraPoint = Make("Camera Point", Vector2.zero, null, "CameraPoint");
        PositionPlayerCamera positionCamera = cameraPoint.AddComponent<PositionPlayerCamera>();
        Host.Set(positionCamera, "playerPosition", player.transform);
        Host.Set(positionCamera, "crossHairPosition", crosshair.transform);
        // The MainMenu tag is what makes Camera.main find this camera. Placing it at z -10 keeps
        // the z 0 plane in front of it.
        GameObject mainCamera = Make("Main Camera", Vector2.zero, cameraPoint, "MainCamera");
        mainCamera.transform.localPosition = new Vector3(0, 0, -10);
        mainCamera.AddComponent<Camera>();

        GameObject volumeObject = Make("Global Volume", Vector2.zero);
        Volume volume = volumeObject.AddComponent<Volume>();
        volume.profile = ScriptableObject.CreateInstance<VolumeProfile>();
        volume.profile.Add<Bloom>();
        volume.profile.Add<ChromaticAberration>();
        ChromAberOnHealthChange chromAber = volumeObject.AddComponent<ChromAberOnHealthChange>();
        Host.Set(chromAber, "volume", volume);
        Host.Set(chromAber, "bloomIntensity.defaultIntensity", 0.5f);
        Host.Set(chromAber, "bloomIntensity.maxIntensity", 2f);
        Host.Set(chromAber, "chromAberIntensity.maxIntensity", 1f);
        // Damage to the player triggers the bloom and chromatic aberration effect, as well as the
        // flash that Entity wired.
        health.events.OnDamage.AddListener(chromAber.TriggerEffect);

        GameObject lamp = Make("Lamp", new Vector2(-3, 3));
        lamp.AddComponent<Light2D>();
        lamp.AddComponent<LightPulse>();

        GameObject crate = Make("Crate", new Vector2(2, -2));
        crate.AddComponent<SpriteRenderer>().sprite = Blank("Crate");
        crate.AddComponent<ShadowCaster2D>();
        crate.AddComponent<ToggleShadowCaster>();

        GameObject levelHeader = Make("---- Level ----", Vector2.zero);
        // Both header objects are handed to DestroyAllHeaderObjects.
        Host.Set(Make("Header Cleaner", Vector2.zero).AddComponent<DestroyAllHeaderObjects>(), "headerObjects", new List<GameObject> { playerHeader, levelHeader });

        LevelGenerator levelGenerator = Make("Level Generator", Vector2.zero).AddComponent<LevelGenerator>();
        Host.Set(levelGenerator, "enemyPrefabs", new List<GameObject> { Grunt, Bandit });
        // The enemy parent is set right after AddComponent, before LevelGenerator's Start.
        // CreateNewMap clears this object's children and spawns enemies under it.
        levelGenerator.miscMapInformation.enemyParent = Make("Enemies", Vector2.zero);

        GameObject loadingScreen = Make("Loading Screen", Vector2.zero);
        GameObject screen = Make("Screen", Vector2.zero, loadingScreen);
        // The loading screen and pause menu start inactive. PauseGame treats an inactive menu as
        // closed, so the first Escape opens it.
        screen.SetActive(false);
        Host.Set(loadingScreen.AddComponent<LoadingScreen>(), "screen", screen);

        GameObject pause = Make("Pause", Vector2.zero);
        GameObject pauseMenu = Make("Pause Menu", Vector2.zero, pause);
        pauseMenu.SetActive(false);
        Host.Set(pause.AddComponent<PauseGame>(), "pauseMenu", pauseMenu);

        GameObject chest = Make("Chest", new Vector2(4, 4));
        chest.AddComponent<BoxCollider2D>().isTrigger = true;
        ChestInteractions chestInteractions = chest.AddComponent<ChestInteractions>();
        chestInteractions.itemToSpawn = BuffPickup;
        // The chest spawns the buff pickup. Its open sound is set through the wwiseEvent field of
        // onOpenSFX.
        Host.Set(chestInteractions.onOpenSFX, "wwiseEvent", Sound("Play_Chest_Open"));
    }

    public static GameObject Make(string name, Vector2 localPosition, GameObject parent = null, string tag = "Untagged", string layer = "Default")
    {
        GameObject gameObject = new GameObject(name) { tag = tag, layer = LayerMask.NameToLayer(layer) };
        // The local position is set after parenting, so it is relative to the parent. With no
        // parent it is a world position.
        gameObject.transform.SetParent(parent?.transform);
        gameObject.transform.localPosition = localPosition;
        return gameObject;
    }

    static Sprite Blank(string name) => new Sprite { name = name };

    static AK.Wwise.Event Sound(string name) => new AK.Wwise.Event { Name = name };

    static NumericBuff Buff(string name, NumericBuff.NumericBuffType type, float value)
    {
        NumericBuff buff = ScriptableObject.CreateInstance<NumericBuff>();
        buff.name = name;
        Host.Set(buff, "buffType", type);
        Host.Set(buff, "value", value);
        return buff;
    }

    /// <summary>
    /// Every weapon built here fires projectiles at speed 15.
    /// </summary>
    static WeaponDefinition Weapon(WeaponDefinition.WeaponFireMode mode, float fireRate, int projectiles, GameObject projectile)
    {
        WeaponDefinition weapon = ScriptableObject.CreateInstance<WeaponDefinition>();
        weapon.weaponFireMode = mode;
        weapon.fireRate = fireRate;
        weapon.numProjectilesToFire = projectiles;
        weapon.projectilePrefab = projectile;
        weapon.projectileSpeed = 15;
        return weapon;
    }

    /// <summary>
    /// A trigger circle, as on the enemies' agro and flee ranges.
    /// </summary>
    static void Trigger(GameObject gameObject, float radius)
    {
        CircleCollider2D trigger = gameObject.AddComponent<CircleCollider2D>();
        trigger.radius = radius;
        trigger.isTrigger = true;
    }

    static GameObject Particle(string name) => Host.Prefab(name, root => root.AddComponent<SpriteRenderer>().sprite = Blank(name));

    static GameObject Bullet()
    {
        // The three particle prefabs are made once, before the bullet, and each bullet prefab
        // points at them.
        GameObject entityHit = Particle("Entity Hit Particle"), terrainHit = Particle("Terrain Hit Particle"), decay = Particle("Decay Particle");
        return Host.Prefab("Bullet", root =>
        {
            root.tag = "Projectile";
            // This is the Projectile layer that Register keeps from colliding with Dashing.
            root.layer = LayerMask.NameToLayer("Projectile");
            root.AddComponent<Rigidbody2D>();
            Trigger(root, 0.1f);
            root.AddComponent<SpriteRenderer>().sprite = Blank("Bullet");
            Projectile projectile = root.AddComponent<Projectile>();
            ProjectileCollisionEffects effects = root.AddComponent<ProjectileCollisionEffects>();
            effects.EntityHitParticles = new[] { entityHit };
            effects.TerrainHitParticles = new[] { terrainHit };
            effects.ProjectileDecayParticles = new[] { decay };
            // Each projectile event plays its matching particle.
            projectile.events.OnEntityHit.AddListener(effects.EntityHitParticle);
            projectile.events.OnTerrainHit.AddListener(effects.TerrainHitParticle);
            projectile.events.OnDecay.AddListener(effects.ProjectileDecayParticle);
        });
    }

    /// <summary>
    /// A weapon turning about its holder's centre, with a muzzle that flashes on each shot.
    /// </summary>
    static WeaponInterface WeaponObject(GameObject holder, WeaponDefinition definition)
    {
        GameObject weaponObject = Make("Weapon", Vector2.zero, holder);
        weaponObject.AddComponent<SpriteRenderer>().sprite = Blank(definition.weaponFireMode.ToString());
        // The weapon's z rotation points its local x axis along the aim. That keeps the muzzle,
        // 0.9 along x, at the front.
        GameObject muzzle = Make("Muzzle", new Vector2(0.9f, 0), weaponObject);
        muzzle.AddComponent<SpriteRenderer>();
        MuzzleFlash muzzleFlash = muzzle.AddComponent<MuzzleFlash>();
        Host.Set(muzzleFlash, "muzzleFlashes", new[] { Blank("Muzzle Flash 1"), Blank("Muzzle Flash 2") });

        WeaponInterface weapon = weaponObject.AddComponent<WeaponInterface>();
        weapon.weaponDefinition = definition;
        weapon.projectileStartingPoint = muzzle.transform;
        weapon.events.OnShoot.AddListener(muzzleFlash.ShowFlash);
        return weapon;
    }

    /// <summary>
    /// What every entity carries: health with a buffable max, a flash on damage and knockback that
    /// stops at walls.
    /// </summary>
    static EntityHealth Entity(GameObject root, float hitPoints, bool iframes)
    {
        root.AddComponent<Rigidbody2D>();
        EntityHealth health = root.AddComponent<EntityHealth>();
        BuffableInt maxHealth = ScriptableObject.CreateInstance<BuffableInt>();
        // The cast drops any fraction, so 2.5 would give a max of 2 while current health starts at
        // 2.5. Callers here pass 10, 3 and 4.
        Host.Set(maxHealth, "defaultValue", (int)hitPoints);
        Host.Set(health, "maxHealth", maxHealth);
        Host.Set(health, "currentHealth", hitPoints);
        Host.Set(health, "iframesEnabled", iframes);

        EntityFlashEffect flash = root.AddComponent<EntityFlashEffect>();
        Host.Set(flash, "entityView", root);
        Host.Set(flash, "flashSprite", Blank("Flash"));
        health.events.OnDamage.AddListener(flash.EnabledFlashEffect);

        EntityKnockback knockback = root.AddComponent<EntityKnockback>();
        // Knockback collides with the Walls layer, the layer LevelGenerator gives its walls.
        Host.Set(knockback, "canCollideWith", (LayerMask)LayerMask.GetMask("Walls"));
        Host.Set(knockback, "knockbackInterval", 0.2f);
        return health;
    }

    /// <summary>
    /// An enemy's body, movement, AI, weapon and shooting; returns the weapon.
    /// </summary>
    static WeaponInterface Enemy(GameObject root, float hitPoints, WeaponDefinition definition)
    {
        // The Enemy tag is what Program.Status searches for.
        root.tag = "Enemy";
        root.layer = LayerMask.NameToLayer("Entity");
        root.AddComponent<CircleCollider2D>().radius = 0.4f;
        root.AddComponent<SpriteRenderer>().sprite = Blank(root.name);
        Entity(root, hitPoints, false);
        root.AddComponent<EntityMovement>();
        // EnemyAI's Awake reads EntityMovement and EntityHealth, and Unity runs Awake during
        // AddComponent. Both must therefore be added before it, as they are here.
        root.AddComponent<EnemyAI>();
        WeaponInterface weapon = WeaponObject(root, definition);
        Host.Set(root.AddComponent<EnemyShooting>(), "weapon", weapon);
        return weapon;
    }
}
