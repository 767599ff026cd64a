/*
 * Tests WeaponInterface firing through the player's weapon. Each test arms it with a fresh
 * WeaponDefinition and counts the player's assault ammo and OnShoot events. It then checks
 * semiauto, auto, burst and staggered fire, the camera shake and muzzle flash, bullet damage with
 * hit particles, and how bullets end. The fire and wait commands advance frames, so the ammo
 * counts follow from the fire rate and the frames held.
 */
using StandIn;
using UnityEngine;
using Xunit;
using FireMode = WeaponDefinition.WeaponFireMode;
using Object = UnityEngine.Object;

public class WeaponTests : GameTest
{
    /// <summary>
    /// The player's weapon, set only once Arm has run.
    /// </summary>
    private WeaponInterface weapon;
    /// <summary>
    /// Counts OnShoot events through the listener that Arm adds.
    /// </summary>
    private int onShoot;

    /// <summary>
    /// Gives the player's weapon a definition of its own, with no kick and the rifle's bullets.
    /// </summary>
    private void Arm(FireMode mode, float fireRate, int projectiles = 1)
    {
        EnterGame();
        weapon = Host.Get<WeaponInterface>(Player.GetComponent<PlayerAimingAndShooting>(), "weapon");
        WeaponDefinition definition = ScriptableObject.CreateInstance<WeaponDefinition>();
        definition.weaponFireMode = mode;
        definition.fireRate = fireRate;
        definition.numProjectilesToFire = projectiles;
        definition.projectilePrefab = Scenes.Rifle.projectilePrefab;
        definition.projectileSpeed = 15;
        // Creating the definition here lets tests change its mode and rate without touching the
        // rifle's own definition.
        weapon.weaponDefinition = definition;
        weapon.events.OnShoot.AddListener(() => onShoot++);
    }

    /// <summary>
    /// The player's assault ammo, which starts at 100 in these tests, with each projectile fired
    /// costing one.
    /// </summary>
    private static uint Ammo => Player.GetComponent<PlayerInventory>().GetAmmo(AmmoDefinition.AmmoType.Assault);

    [Fact]
    public void SemiautoFiresOnceAPullAndAutoAtItsRate()
    {
        Arm(FireMode.SEMIAUTO, 100);
        // Semiauto at rate 100 shoots once per held pull. The released frame lets the next pull
        // shoot again, so 100 - 2 = 98.
        Program.Play("fire 10");
        Program.Play("wait");
        Program.Play("fire 10");
        Assert.Equal(98u, Ammo);

        weapon.weaponDefinition.weaponFireMode = FireMode.AUTO;
        // Auto at rate 10 held for 30 frames fires five times, so 98 - 5 = 93.
        weapon.weaponDefinition.fireRate = 10;
        Program.Play("fire 30");
        Assert.Equal(93u, Ammo);
    }

    [Fact]
    public void BurstFiresAllAtOnceAndStaggeredSpacesThem()
    {
        Arm(FireMode.BURST, 100, 3);
        // A burst of 3 spends three rounds at once yet raises only one OnShoot: 100 - 3 = 97, with
        // three projectiles in the scene.
        Program.Play("fire 10");
        Assert.Equal((97u, 1, 3), (Ammo, onShoot, Count("Projectile")));

        weapon.weaponDefinition.weaponFireMode = FireMode.STAGGERED;
        Program.Play("wait");
        // Staggered fire spends its first round on the pull, the next six frames later and the
        // last six after that. That reaches 94 with one more OnShoot, four in all.
        Program.Play("fire");
        Assert.Equal(96u, Ammo);
        Host.Frames(5);
        Assert.Equal(96u, Ammo);
        Host.Frames(1);
        Assert.Equal(95u, Ammo);
        Host.Frames(6);
        Assert.Equal((94u, 4), (Ammo, onShoot));
    }

    [Fact]
    public void PlayersShotShakesTheCameraAndFlashesTheMuzzle()
    {
        Arm(FireMode.SEMIAUTO, 100);
        weapon.weaponDefinition.weaponScreenShake = 1;
        Transform cameraPoint = GameObject.FindGameObjectWithTag("CameraPoint").transform;
        Aim(3, 0);
        // Thirty frames let the camera point settle first, so the jump measured after the shot
        // comes from the shake of 1 alone.
        Program.Play("wait 30");
        Vector3 settled = cameraPoint.position;

        Program.Play("fire");
        Assert.InRange(Vector3.Distance(settled, cameraPoint.position), 0.85f, 1.15f);
        SpriteRenderer muzzle = weapon.projectileStartingPoint.GetComponent<SpriteRenderer>();
        Assert.NotNull(muzzle.sprite);
        // The muzzle sprite is set on the shot and must be cleared within six frames.
        Program.Play("wait 6");
        Assert.Null(muzzle.sprite);
    }

    [Fact]
    public void BulletsDamageAnEnemyAndSpawnHitParticles()
    {
        Arm(FireMode.SEMIAUTO, 100);
        GameObject grunt = Spawn(Scenes.Grunt, 3, 0);
        // The grunt's shooting is turned off so that only the player's bullet acts; one hit must
        // leave the grunt at 2.
        grunt.GetComponent<EnemyShooting>().enabled = false;
        Aim(3, 0);
        Program.Play("fire");
        Program.Play("wait 20");
        Assert.Equal(2, Health(grunt));
        Assert.Equal(1, Named("Entity Hit Particle"));
    }

    [Fact]
    public void BulletsPassTheirShooterAndEndOnWallsAndWhenTheirLifetimeRunsOut()
    {
        EnterGame();
        GameObject bullet = Object.Instantiate(Scenes.Rifle.projectilePrefab, Player.transform.position, Quaternion.identity);
        // Setting parent to the player lets this bullet start inside the player without hurting
        // it.
        bullet.GetComponent<Projectile>().parent = Player.transform;
        bullet.GetComponent<Projectile>().velocity = new Vector2(15, 0);
        // A bullet with no velocity set stays still and ends only through its lifetime, after more
        // than 60 and at most 122 frames, leaving a decay particle.
        GameObject idle = Object.Instantiate(Scenes.Rifle.projectilePrefab, new Vector2(0, 5), Quaternion.identity);

        // Within 60 frames the moving bullet must reach a wall and leave one terrain hit particle.
        Host.Frames(60);
        Assert.Equal(10, Health(Player));
        Assert.True(bullet == null);
        Assert.Equal(1, Named("Terrain Hit Particle"));
        Assert.False(idle == null);

        Host.Frames(62);
        Assert.True(idle == null);
        Assert.Equal(1, Named("Decay Particle"));
    }
}
