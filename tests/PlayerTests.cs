/*
 * Tests the player's controls on a started game. The dash puts the player on the Dashing layer,
 * where a bullet passes without harm, and then cools down. Mouse aim places the crosshair, turns
 * the weapon and leads the camera point, and the movement keys move the player.
 */
using StandIn;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class PlayerTests : GameTest
{
    [Fact]
    public void DashBurstsAlongTheMovementOnTheDashingLayerThenCoolsDown()
    {
        EnterGame();
        Animator animator = Player.GetComponent<Animator>();
        Program.Play("d space");
        Assert.Equal(LayerMask.NameToLayer("Dashing"), Player.layer);
        // The dash speed along x is 15 with d held.
        Assert.Equal(15, Player.GetComponent<Rigidbody2D>().velocity.x);
        Assert.True(animator.GetBool("Dashing"));

        // A bullet flying toward the player during the dash must pass without damage while the
        // player is on the Dashing layer.
        GameObject bullet = Object.Instantiate(Scenes.Rifle.projectilePrefab, new Vector2(2, 0), Quaternion.identity);
        bullet.GetComponent<Projectile>().velocity = new Vector2(-15, 0);
        Program.Play("d 12");
        Assert.Equal(10, Health(Player));
        Assert.Equal(LayerMask.NameToLayer("Entity"), Player.layer);
        Assert.False(animator.GetBool("Dashing"));
        // After 12 more frames the dash is over and the player has travelled about 3 units.
        Assert.InRange(Player.transform.position.x, 2.95f, 3.05f);

        // Dashing again at once is refused by the cooldown; after 30 frames, space alone dashes
        // again.
        Program.Play("d space");
        Assert.Equal(LayerMask.NameToLayer("Entity"), Player.layer);
        Program.Play("wait 30");
        Program.Play("space");
        Assert.Equal(LayerMask.NameToLayer("Dashing"), Player.layer);
    }

    [Fact]
    public void MouseLeadsCrosshairWeaponAndCameraAndKeysMoveThePlayer()
    {
        EnterGame();
        // Aiming at (3, 4) must put the crosshair there and turn the weapon to atan2(4, 3) ≈ 53.13
        // degrees. It also places the camera point a tenth of the way, at (0.3, 0.4).
        Aim(3, 4);
        Program.Play("wait");
        Transform crosshair = Host.Get<Transform>(Player.GetComponent<PlayerAimingAndShooting>(), "crosshair");
        Assert.Equal(3, crosshair.position.x, 3);
        Assert.Equal(4, crosshair.position.y, 3);
        WeaponInterface weapon = Host.Get<WeaponInterface>(Player.GetComponent<PlayerAimingAndShooting>(), "weapon");
        Assert.Equal(53.13f, weapon.transform.rotation.eulerAngles.z, 1);
        Vector3 cameraPoint = GameObject.FindGameObjectWithTag("CameraPoint").transform.position;
        Assert.Equal(0.3f, cameraPoint.x, 3);
        Assert.Equal(0.4f, cameraPoint.y, 3);

        // Holding w and a for 30 frames must move the player up and to the left.
        Program.Play("w a 30");
        Assert.True(Player.transform.position.y > 0.5f);
        Assert.True(Player.transform.position.x < -0.5f);
    }
}
