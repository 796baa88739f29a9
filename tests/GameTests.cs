/*
 * Runs the Game scene as example/ builds it, one Host.Step per 0.02 s frame, and checks what the
 * scripts leave behind: positions, velocities, HUD texts, shield charge and how many active
 * objects carry each tag. Each test starts over through Load or the menu, because LoadScene only
 * records a name and the next Step clears every object and builds the registered scene at its end.
 * Tests put objects where they want them with Instantiate and then give them at least one more
 * frame, since overlaps are found in the Physics pass of a Step and sent as OnTriggerEnter2D. The
 * expected numbers follow from the values set in BuildGame together with the host's fixed frame.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static UnityEngine.GameObject;
using static UnityEngine.Object;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    // Loads the Game scene as example/ builds it and runs its first frame, with the mouse above
    // the ship, nothing else held and, unless asked, no spawning.
    static void Load(bool spawning = false)
    {
        Input.axes.Clear();
        Input.keys.Clear();
        // Screen point (400, 600) is the top middle. With the camera at (0, 0) and 1/60 unit a
        // pixel (2 × 5 / 600), it maps to world (0, 5), straight above the ship at (0, -3).
        Input.mousePosition = new Vector3(400, 600, 0);
        Scenes.Register();
        SceneManager.LoadScene("Game");
        // This Step builds the scene at its end, so no script has had Start yet. Disabling the
        // spawner now keeps it from ever running, and the one frame after this runs every other
        // Start.
        Host.Step();
        FindObjectOfType<EnemySpawner>().enabled = spawning;
        Run(0.02f);
    }

    static void Run(float seconds)
    {
        // Frames are seconds × 50, rounded, so Run(0.3f) is 15 frames and Run(0.02f) exactly one.
        for (int frame = 0; frame < Math.Round(seconds * 50); frame++)
            Host.Step();
    }

    [Fact]
    public void PlayOnTheMainMenuLoadsTheGameWithItsHud()
    {
        Scenes.Register();
        SceneManager.LoadScene("MainMenu");
        Host.Step();
        // Play then two Steps, as example/ does for "play": the first ends by building Game, and
        // the second runs its Start and first Update.
        FindObjectOfType<MenuManager>().Play();
        Host.Step();
        Host.Step();
        Assert.Equal("0", GameScore.gameScore.scoreText.text);
        // Life 3, respawns 2 and shield charge 100, as BuildGame sets them.
        Assert.Equal("3/2", PlayerLife.instance.lifeText.text);
        Assert.Equal("100/100", FindObjectOfType<PlayerShield>().text.text);
    }

    [Fact]
    public void TheShipMovesWithTheAxesAndStaysInView()
    {
        Load();
        var ship = PlayerLife.instance.transform;
        Input.axes["Horizontal"] = 1;
        // Horizontal 1 for 25 frames at moveSpeed 5 is at most 5 × 0.02 × 25 = 2.5 units; the
        // range allows one frame less.
        Run(0.5f);
        Assert.InRange(ship.position.x, 2.3f, 2.5f);
        Input.axes["Vertical"] = 1;
        Run(3);
        // The view is 5 * 800 / 600 by 5 units each way; a frame's move past it is taken back.
        Assert.InRange(ship.position.x, 6.6f, 6.8f);
        Assert.InRange(ship.position.y, 4.9f, 5.2f);
    }

    [Fact]
    public void TheShipAimsAtTheMouse()
    {
        Load();
        // Screen (800, 300) maps to world (20/3, 0): 400 pixels right of centre at 1/60 unit each,
        // at the camera's height of 0. From the ship at (0, -3), that gives the direction (20/3,
        // 3).
        Input.mousePosition = new Vector3(800, 300, 0);
        Run(0.04f);
        var direction = PlayerLookAtMouse.instance.direction;
        Assert.Equal(20 / 3f, direction.x, 3);
        Assert.Equal(3, direction.y, 3);
        // The ship's up is that direction normalized, about (0.91, 0.41).
        Assert.Equal(direction.normalized.x, PlayerLookAtMouse.instance.transform.up.x, 3);
    }

    [Fact]
    public void HoldingTheLeftButtonFiresTowardTheMouse()
    {
        Load();
        Input.keys.Add(KeyCode.Mouse0);
        Run(0.3f);
        // The mouse is straight above the ship, so the shot goes straight up. 10 is fireSpeed 500
        // × 0.02 / mass 1, which is what one Force-mode AddForce gives.
        var velocity = Assert.Single(FindGameObjectsWithTag("PlayerBullet")).GetComponent<Rigidbody2D>().velocity;
        Assert.Equal(0, velocity.x, 3);
        Assert.Equal(10, velocity.y, 3);
        FindObjectOfType<PlayerShoot>().moreGuns = true;
        // The first bullet lives 3 s, so it is still counted with those fired after moreGuns is
        // set.
        Run(0.28f);
        Assert.Equal(4, FindGameObjectsWithTag("PlayerBullet").Length);
    }

    [Fact]
    public void HoldingTheRightButtonFiresWeavingBulletsOfAlternatePhase()
    {
        Load();
        var shoot = FindObjectOfType<PlayerShoot>();
        Input.keys.Add(KeyCode.Mouse1);
        // 35 frames against fireRate_Charged 0.6 leave room for one charged shot.
        Run(0.7f);
        var first = Assert.Single(FindGameObjectsWithTag("PlayerBullet"));
        Assert.Equal(0, shoot.toggle);
        Run(0.3f);
        // The charged bullet weaves sideways, so 0.3 s later it has left x = 0 toward negative x.
        Assert.True(first.transform.position.x < -0.1f);
        shoot.rapidFire = true;
        Run(0.4f);
        var pair = FindGameObjectsWithTag("PlayerBullet").Where(b => b != first).Select(b => b.transform.position.x).ToArray();
        Assert.Equal(2, pair.Length);
        Assert.True(Math.Abs(pair[0]) > 0.05f);
        // With rapidFire, the two later charged bullets mirror each other's x about the ship's x
        // of 0.
        Assert.Equal(-pair[0], pair[1], 3);
    }

    [Fact]
    public void TheShieldTakesHitsAndRecharges()
    {
        Load();
        var shield = FindObjectOfType<PlayerShield>();
        // An enemy bullet 1 unit below the ship's centre overlaps only the shield: 1 < 1 + 0.15,
        // but 1 is not < 0.5 + 0.15.
        Instantiate(FindObjectOfType<EnemyShoot>().bulletPrefab, new Vector3(0, -2, 0), Quaternion.identity);
        Run(0.02f);
        // 95.16 is 100 less the bullet's 5, plus one frame's recharge of shieldRechargeRate 8 ×
        // 0.02 = 0.16.
        Assert.Equal(95.16f, shield.shieldCharge, 2);
        Instantiate(FindObjectOfType<EnemySpawner>().enemys[0], shield.transform.position, Quaternion.identity);
        Run(0.02f);
        // An asteroid placed on the ship takes 25 more: 95.16 − 25 + 0.16 = 70.32, shown as 0.7032
        // on the bar and "70/100" in the text.
        Assert.Equal(0.7032f, shield.shieldBar.fillAmount, 3);
        Assert.Equal("70/100", shield.text.text);
        // Refilling 29.68 at 8 a second takes about 3.7 s, well inside 5.
        Run(5);
        Assert.Equal("100/100", shield.text.text);
        Assert.Equal(1, shield.shieldBar.fillAmount);
    }

    [Fact]
    public void AnEmptyShieldGoesDownForTheResetTimeThenChargesFromZero()
    {
        Load();
        var shield = FindObjectOfType<PlayerShield>();
        // A bullet's 5 against a charge of 3 empties the shield.
        shield.shieldCharge = 3;
        Instantiate(FindObjectOfType<EnemyShoot>().bulletPrefab, new Vector3(0, -2, 0), Quaternion.identity);
        Run(0.04f);
        Assert.False(shield.shieldOn || shield.shieldForceField.activeSelf);
        Assert.Equal(0, shield.shieldBar.fillAmount);
        // The checks at 2.84 s and 3.24 s after the hit fall on either side of resetTime 3.
        Run(2.8f);
        Assert.True(shield.shieldDepleted);
        Run(0.4f);
        Assert.True(shield.shieldOn && shield.shieldForceField.activeSelf);
        // Charging from zero at 8 a second for at most 0.24 s cannot reach 3.
        Assert.InRange(shield.shieldCharge, 0, 3);
    }

    [Fact]
    public void WithTheShieldDownHitsCostLivesAndNoneWhileRespawning()
    {
        Load();
        var life = PlayerLife.instance;
        var shield = FindObjectOfType<PlayerShield>();
        shield.shieldCharge = 0;
        // The ship is moved off the spawn point's x of 0, so a respawn shows as x going back to 0.
        // A frame passes first with the charge at 0.
        life.transform.position = new Vector3(2, -3, 0);
        Run(0.02f);
        for (int hit = 0; hit < 4; hit++)
        {
            // Each bullet lands on the ship's centre, inside both the ship's own circle and the
            // shield's.
            Instantiate(FindObjectOfType<EnemyShoot>().bulletPrefab, life.transform.position, Quaternion.identity);
            Run(0.04f);
        }
        Assert.Equal(0, life.transform.position.x);
        // "3/1" together with the ship back at the spawn point's x shows that one respawn was
        // used.
        Assert.Equal("3/1", life.lifeText.text);
        Assert.True(life.respawning && shield.shieldOn);
        Assert.InRange(shield.shieldCharge, 50, 51);
        // 2.1 s outlasts timeInvencible 2.
        Run(2.1f);
        Assert.False(life.respawning);
        var charge = shield.shieldCharge;
        Instantiate(FindObjectOfType<EnemyShoot>().bulletPrefab, new Vector3(0, -2, 0), Quaternion.identity);
        Run(0.02f);
        // Out of respawning, a shield hit costs 5 again, offset by one frame's 0.16 of recharge.
        Assert.Equal(charge - 5 + 0.16f, shield.shieldCharge, 2);
    }

    [Fact]
    public void LifeNeverGoesAboveThree()
    {
        Load();
        // Life is already 3 from BuildGame, so a refill must leave it there.
        PlayerLife.instance.RefillLife();
        Assert.Equal(3, PlayerLife.instance.life);
    }

    [Fact]
    public void WithNoRespawnLeftTheGameIsLostAndTheMenuComesBack()
    {
        Load();
        GameScore.gameScore.AddToScore(25);
        PlayerLife.instance.respawns = 0;
        // With respawns at 0 this death ends the game, and the score of 25 should reach the lose
        // panel's text.
        PlayerLife.instance.Die();
        Run(0.02f);
        Assert.True(GameState.gameState.losePanel.activeSelf);
        Assert.Equal("25", GameScore.gameScore.endScoreTextLose.text);
        Assert.False(PlayerLife.instance.gameObject.activeInHierarchy);
        // Finding a MenuManager means MainMenu was built. The scene switch cleared every Game
        // object, and FindObjectOfType sees only active ones.
        Run(3);
        Assert.NotNull(FindObjectOfType<MenuManager>());
    }

    [Fact]
    public void WavesSpawnUntilTheChanceReachesFortyThenTheBossComes()
    {
        Load(spawning: true);
        var boss = FindObjectOfType<Boss>();
        // The boss object is active from the start, but its collider and guns are expected to be
        // off until it is started.
        Assert.False(boss.GetComponent<Collider2D>().enabled || boss.GetComponent<EnemyShoot>().enabled);
        // 0.15 under 40. Nine seconds are six spawn periods of timeToSpawn 1.5, in which the
        // chance is expected to pass 40 and the boss to start.
        FindObjectOfType<EnemySpawner>().chanceToSpawn = 39.85f;
        Run(9);
        Assert.True(FindObjectOfType<EnemySpawner>().chanceToSpawn >= 40);
        Assert.NotEmpty(FindGameObjectsWithTag("Asteroid").Concat(FindGameObjectsWithTag("EnemySpaceship")));
        Assert.True(boss.GetComponent<Collider2D>().enabled && boss.GetComponent<EnemyShoot>().enabled);
        Assert.True(boss.GetComponent<EnemyLife>().enabled && boss.GetComponent<LookAt>().enabled);
    }

    [Fact]
    public void TheBossIsStartedOnceAndSpawningStops()
    {
        Load(spawning: true);
        FindObjectOfType<EnemySpawner>().chanceToSpawn = 40;
        Run(0.04f);
        var guns = FindObjectOfType<Boss>().GetComponent<EnemyShoot>();
        Assert.True(guns.enabled);
        // Guns switched off by hand stay off for 2 s, so the boss is not started a second time. No
        // asteroid or ship is spawned once the chance is 40.
        guns.enabled = false;
        Run(2);
        Assert.False(guns.enabled);
        Assert.Empty(FindGameObjectsWithTag("Asteroid").Concat(FindGameObjectsWithTag("EnemySpaceship")));
    }

    [Fact]
    public void EnemyShipsFlyToAMovePointFacingAwayFromTheShipAndFire()
    {
        Load();
        var spawner = FindObjectOfType<EnemySpawner>();
        // An enemy-ship copy at the left spawn point, (-5, 6).
        var enemy = Instantiate(spawner.enemys[2], spawner.spawnPoints[0].position, Quaternion.identity).transform;
        Run(1.1f);
        Assert.Contains(FindGameObjectsWithTag("MovePoints"), p => (p.transform.position - enemy.position).magnitude < 0.01f);
        var away = (enemy.position - PlayerLife.instance.transform.position).normalized;
        // Facing away from the ship: its up is the unit vector from the ship to it.
        Assert.Equal(0, (enemy.up - away).magnitude, 3);
        Run(1.5f);
        var velocity = Assert.Single(FindGameObjectsWithTag("EnemyBullet")).GetComponent<Rigidbody2D>().velocity;
        // The gun points below the ship in its own frame, so a ship facing away fires back at the
        // player. Its velocity is −away × 5, where 5 is bulletSpeed 250 × 0.02 / mass 1.
        Assert.Equal(0, ((Vector3)velocity + away * 5).magnitude, 2);
    }

    [Fact]
    public void AsteroidsArePushedToTheFarSideAndSpin()
    {
        Load();
        var asteroid = FindObjectOfType<EnemySpawner>().enemys[0];
        // Copies at the outer spawn points, (-5, 6) and (5, 6).
        var left = Instantiate(asteroid, new Vector3(-5, 6, 0), Quaternion.identity).GetComponent<Rigidbody2D>();
        var right = Instantiate(asteroid, new Vector3(5, 6, 0), Quaternion.identity).GetComponent<Rigidbody2D>();
        Run(1);
        Assert.InRange(left.velocity.x, 2.5f, 3.49f);
        Assert.InRange(right.velocity.x, -3.5f, -2.51f);
        // −3 is powerY −300 over the asteroid's mass of 100, as one impulse would give.
        Assert.Equal(-3, left.velocity.y, 3);
        // AutoRotate speed 90 for one second is a quarter turn. Turned counterclockwise,
        // Transform's up goes from (0, 1) to (−1, 0).
        Assert.Equal(-1, left.transform.up.x, 2);
    }

    [Fact]
    public void PlayerBulletsDamageEnemiesAndEnemyBulletsAreAbsorbed()
    {
        Load();
        var spawner = FindObjectOfType<EnemySpawner>();
        // The boss is started by hand so that it is expected to take hits in this test.
        FindObjectOfType<Boss>().SpawnBoss();
        // The rock and the ship sit 3 units either side of x = 0, clear of the ship at (0, −3) and
        // of the boss at (0, 3.8).
        var rock = Instantiate(spawner.enemys[0], new Vector3(-3, 0, 0), Quaternion.identity).GetComponent<EnemyLife>();
        var ship = Instantiate(spawner.enemys[2], new Vector3(3, 0, 0), Quaternion.identity).GetComponent<EnemyLife>();
        Run(0.02f);
        foreach (var target in new[] { rock, ship, FindObjectOfType<Boss>().GetComponent<EnemyLife>() })
        {
            var life = target.life;
            var bullet = Instantiate(FindObjectOfType<PlayerShoot>().shootPrefab, target.transform.position, Quaternion.identity);
            Run(0.02f);
            Assert.Equal(life - 1, target.life);
            Assert.False(bullet.activeInHierarchy);
        }
        var absorbed = Instantiate(FindObjectOfType<EnemyShoot>().bulletPrefab, rock.transform.position, Quaternion.identity);
        Run(0.02f);
        // The rock had 2 life and took one player bullet, so a life of 1 shows that the enemy
        // bullet did no damage.
        Assert.Equal(1, rock.life);
        Assert.False(absorbed.activeInHierarchy);
        // All four effects were made within the last four frames, well inside their 0.5 s
        // lifeTime.
        Assert.Equal(4, FindGameObjectsWithTag("Effect").Length);
    }

    [Fact]
    public void EnemiesRammingTheShipTakeShieldOrElseALife()
    {
        Load();
        var shield = FindObjectOfType<PlayerShield>();
        var enemy = FindObjectOfType<EnemySpawner>().enemys[2];
        Instantiate(enemy, shield.transform.position, Quaternion.identity);
        Run(0.02f);
        // 75.16 is 100 less 25 for the enemy ship's touch, plus 0.16 of recharge.
        Assert.Equal(75.16f, shield.shieldCharge, 2);
        // One frame with the charge at 0 comes before the second ram, which is then expected to
        // cost one of the 3 lives.
        shield.shieldCharge = 0;
        Run(0.02f);
        Instantiate(enemy, shield.transform.position, Quaternion.identity);
        Run(0.02f);
        Assert.Equal(2, PlayerLife.instance.life);
    }

    [Fact]
    public void KillsScoreAndTheBossDeathWinsTheGame()
    {
        Load();
        var spawner = FindObjectOfType<EnemySpawner>();
        var boss = FindObjectOfType<Boss>();
        boss.SpawnBoss();
        var rock = Instantiate(spawner.enemys[0], new Vector3(-3, 0, 0), Quaternion.identity);
        var ship = Instantiate(spawner.enemys[2], new Vector3(3, 0, 0), Quaternion.identity);
        Run(0.02f);
        foreach (var target in new[] { rock, ship, boss.gameObject })
        {
            // Life 1, so one player bullet kills each target.
            target.GetComponent<EnemyLife>().life = 1;
            Instantiate(FindObjectOfType<PlayerShoot>().shootPrefab, target.transform.position, Quaternion.identity);
            Run(0.02f);
            Assert.False(target.activeInHierarchy);
        }
        Assert.Equal("35", GameScore.gameScore.scoreText.text);
        Assert.Equal(6, FindGameObjectsWithTag("Effect").Length);
        Assert.True(GameState.gameState.wonPanel.activeSelf);
        Assert.Equal("35", GameScore.gameScore.endScoreTextWin.text);
        // Three seconds after the win, the menu is back, as after a loss.
        Run(3);
        Assert.NotNull(FindObjectOfType<MenuManager>());
    }

    [Fact]
    public void APowerUpDropsWithTheDropChance()
    {
        Load();
        foreach (var (chance, drops) in new[] { (-1f, 0), (100f, 1) })
        {
            var rock = Instantiate(FindObjectOfType<EnemySpawner>().enemys[0], new Vector3(4, 0, 0), Quaternion.identity).GetComponent<EnemyLife>();
            // The ends of the range are used so the result does not rest on the random roll: -1 is
            // expected to drop nothing and 100 to drop one.
            rock.dropChance = chance;
            // TakeDamage(2) kills the rock outright, as asteroids have life 2.
            rock.TakeDamage(2);
            Run(0.02f);
            Assert.Equal(drops, FindGameObjectsWithTag("PowerUp").Length);
        }
    }

    [Fact]
    public void PowerUpsShowTheirKindAndGiveItWhenPicked()
    {
        Load();
        var shield = FindObjectOfType<PlayerShield>();
        // Life and shield are lowered first so the pickups have something to refill.
        PlayerLife.instance.life = 2;
        shield.shieldCharge = 0;
        Run(0.02f);
        foreach (Collectables.Collectable type in Enum.GetValues(typeof(Collectables.Collectable)))
        {
            // Placed at (4, 0), away from the ship, for one frame so its sprite can be checked
            // before it is picked up.
            var item = Instantiate(FindObjectOfType<EnemyLife>().collectable, new Vector3(4, 0, 0), Quaternion.identity).GetComponent<Collectables>();
            Run(0.02f);
            Assert.Same(item.images[(int)item.type], item.GetComponent<SpriteRenderer>().sprite);
            item.type = type;
            // Moved onto the ship, so the next frame's overlap picks it up.
            item.transform.position = shield.transform.position;
            Run(0.02f);
            Assert.False(item.gameObject.activeInHierarchy);
        }
        Assert.Equal(3, PlayerLife.instance.life);
        Assert.True(shield.shieldOn && shield.shieldCharge == 100);
        Assert.True(FindObjectOfType<PlayerShoot>().moreGuns && FindObjectOfType<PlayerShoot>().rapidFire);
        // 200 is scoreWhenPicked 50 times four pickups.
        Assert.Equal("200", GameScore.gameScore.scoreText.text);
    }

    [Fact]
    public void TheCameraKeepsItsTargetsHeightPlusOffset()
    {
        Load();
        var camera = Camera.main.transform;
        camera.position = new Vector3(2, 7, 0);
        Run(0.02f);
        // The follow target is the spawn point, so the height becomes −3 + offsetY 3 = 0, x stays
        // at 2 and z returns to −10.
        Assert.Equal((2f, 0f, -10f), (camera.position.x, camera.position.y, camera.position.z));
    }

    [Fact]
    public void BulletsAndEffectsAreRemovedAfterTheirLifeTime()
    {
        Load();
        // Placed at (5, 0), clear of every collider and at rest, so only its lifeTime can remove
        // it.
        var bullet = Instantiate(FindObjectOfType<PlayerShoot>().shootPrefab, new Vector3(5, 0, 0), Quaternion.identity);
        var effect = Instantiate(bullet.GetComponent<CollisionDetections>().yellowExplosion, new Vector3(5, 0, 0), Quaternion.identity);
        Run(0.6f);
        // 0.6 s outlasts the effect's 0.5 s lifeTime but not the bullet's 3 s; 3.1 s in all
        // outlasts both.
        Assert.False(effect.gameObject.activeInHierarchy);
        Assert.True(bullet.activeInHierarchy);
        Run(2.5f);
        Assert.False(bullet.activeInHierarchy);
    }
}
