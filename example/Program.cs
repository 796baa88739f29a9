// The start: the host's part. It builds the two scenes that the scripts load from src/'s own
// components and plays them with the input lines that it reads; see the README.
using System;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Name of the scene that was built last, set by Loaded during the host's scene switch. Report
    /// prints it and adds ship, score and panel details only when it is "Game". It stays null until
    /// the first Step has built MainMenu.
    /// </summary>
    static string current;

    public static void Main()
    {
        // With invariant culture as the default, the numbers that Report formats, such as "0.02s",
        // print with a dot whatever the machine's locale.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        // Register must come first. LoadScene only records the name, and the Step after it runs
        // one frame on whatever objects exist, then looks the name up in Host.scenes and builds
        // it. So the first report reads "0.02s MainMenu", because the clock has already moved one
        // 0.02 s frame.
        Register();
        SceneManager.LoadScene("MainMenu");
        Host.Step();
        Report();
        string line;
        // Input is read to its end. A line that Play accepts is followed by one report. A refused
        // line is echoed with the reason and advances no frame, since Play returns its problem
        // before any Step.
        while ((line = Console.ReadLine()) != null)
        {
            // Trimming lets "play" and the number lines match even with stray spaces around them.
            var problem = Play(line.Trim());
            if (problem == null)
                Report();
            else
                Console.WriteLine($"skipped \"{line}\": {problem}");
        }
    }

    public static void Register()
    {
        Host.scenes["MainMenu"] = BuildMainMenu;
        Host.scenes["Game"] = BuildGame;
    }

    // `play`, or SECONDS H V MOUSEX MOUSEY BUTTONS held at 50 frames a second.
    static string Play(string line)
    {
        if (line == "play")
        {
            // FindObjectOfType looks only at active objects, so in the Game scene, which has no
            // MenuManager, "play" is refused.
            var menu = GameObject.FindObjectOfType<MenuManager>();
            if (menu == null)
                return "no Play button in this scene";
            menu.Play();
            // Two frames, as in the menu test: if Play asked for a scene, the first Step ends by
            // building it and the second runs that scene's Start and first Update. The report
            // after them therefore shows the new scene.
            Host.Step();
            Host.Step();
            return null;
        }
        // Six words are needed: five numbers read with invariant culture, then BUTTONS. For "1.5 1
        // 0 400 300 L", numbers becomes {1.5, 1, 0, 400, 300} and only the left button is held.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        var numbers = new float[5];
        if (words.Length != 6 || !Enumerable.Range(0, 5).All(i => float.TryParse(words[i], NumberStyles.Float, CultureInfo.InvariantCulture, out numbers[i]))
            || !new[] { "-", "L", "R", "LR" }.Contains(words[5]))
            return "expected play, or SECONDS H V MOUSEX MOUSEY BUTTONS with BUTTONS one of - L R LR";
        // Axis values are clamped to -1..1, so "1 3 0 400 300 -" holds Horizontal at 1.
        Input.axes["Horizontal"] = Mathf.Clamp(numbers[1], -1, 1);
        Input.axes["Vertical"] = Mathf.Clamp(numbers[2], -1, 1);
        // The mouse is given in screen pixels. The host's screen is 800 by 600, so 400 300 is its
        // centre.
        Input.mousePosition = new Vector3(numbers[3], numbers[4], 0);
        // Keys are cleared on every accepted line, so a button is held only for that line's frames
        // and "-" releases both.
        Input.keys.Clear();
        if (words[5].Contains('L'))
            Input.keys.Add(KeyCode.Mouse0);
        if (words[5].Contains('R'))
            Input.keys.Add(KeyCode.Mouse1);
        // SECONDS becomes frames at 50 a second, rounded: 1.5 gives 75 frames, 0.3 gives 15, and a
        // time under 0.01 or a negative one gives none, though a report still follows.
        for (int frame = 0; frame < Math.Round(numbers[0] * 50); frame++)
            Host.Step();
        return null;
    }

    // One line of what the screen shows.
    static void Report()
    {
        var line = $"{Time.time:0.00}s {current}";
        if (current == "Game")
        {
            var ship = PlayerLife.instance;
            var shield = ship.GetComponent<PlayerShield>();
            var score = GameScore.gameScore;
            // The shield bar's fillAmount, which Image keeps within 0 to 1, prints with two
            // decimals, for example 0.70 when the charge is 70 of 100.
            line += $" | score {score.scoreText.text} | life {ship.lifeText.text} | shield {shield.text.text} bar {shield.shieldBar.fillAmount:0.00}";
            // The panels are checked by activeSelf; BuildGame switches both off when it makes
            // them.
            if (GameState.gameState.wonPanel.activeSelf)
                line += " | WON, score " + score.endScoreTextWin.text;
            if (GameState.gameState.losePanel.activeSelf)
                line += " | LOST, score " + score.endScoreTextLose.text;
            var t = ship.transform;
            // Position and aim are left out while the ship is inactive or destroyed. The aim is
            // the ship's up vector, so (0.00, 1.00) is straight up.
            if (ship.gameObject.activeInHierarchy)
                line += $" | ship ({t.position.x:0.00}, {t.position.y:0.00}) aim ({t.up.x:0.00}, {t.up.y:0.00})";
        }
        // Active objects other than Untagged ones are counted per tag and listed in order of tag
        // name. Inactive prefabs, such as the asteroid and bullet templates, are never counted, so
        // two live asteroid copies show as "Asteroid 2" ahead of "Player 1".
        var tags = Host.objects.Where(g => g.activeInHierarchy && g.tag != "Untagged").GroupBy(g => g.tag).OrderBy(g => g.Key).Select(g => $"{g.Key} {g.Count()}");
        Console.WriteLine(line + " | " + string.Join(", ", tags));
    }

    /// <summary>
    /// Loaded comes first, so "scene MainMenu" is printed before any of the scene's scripts gets
    /// Awake. The camera sits at z -10 with the MainCamera tag, where Camera.main looks for it.
    /// </summary>
    static void BuildMainMenu()
    {
        Loaded("MainMenu");
        Make(0, 0, null, "MainCamera", -10).AddComponent<Camera>();
        Make(0, 0).AddComponent<MenuManager>();
    }

    static void BuildGame()
    {
        Loaded("Game");
        // Two separate effect prefabs; all three kinds of bullet share these same two.
        var yellowExplosion = Effect();
        var shieldAbsorv = Effect();
        var playerBullet = Bullet("PlayerBullet", yellowExplosion, shieldAbsorv);
        // A second PlayerBullet prefab that differs from playerBullet only by its
        // BulletSineMovement.
        var chargedBullet = Bullet("PlayerBullet", yellowExplosion, shieldAbsorv);
        var sine = chargedBullet.AddComponent<BulletSineMovement>();
        sine.power = 0.05f;
        sine.speed = 2;
        var enemyBullet = Bullet("EnemyBullet", yellowExplosion, shieldAbsorv);

        // Mass 0 gives the power-up a collider of radius 0.4 but no Rigidbody2D.
        var powerUp = Prefab("PowerUp", 0.4f, 0);
        powerUp.AddComponent<SpriteRenderer>();
        var collectable = powerUp.AddComponent<Collectables>();
        // Four distinct Sprite objects, so the tests can tell by reference which one the renderer
        // shows.
        collectable.images = new[] { new Sprite(), new Sprite(), new Sprite(), new Sprite() };
        collectable.scoreWhenPicked = 50;

        // Parent of every HUD element: the texts, the shield bar and both end panels.
        var hud = Make(0, 0).transform;
        // The spawn point stays at (0, -3), where the ship starts. The camera follows this point,
        // not the ship.
        var spawnPoint = Make(0, -3);
        var player = Make(0, -3, null, "Player");
        // Radius 0.5 and mass 1, so the ship has both a collider and a Rigidbody2D.
        Body(player, 0.5f, 1);
        player.AddComponent<PlayerMovement>().moveSpeed = 5;
        player.AddComponent<ScreenBounds>();
        player.AddComponent<PlayerLookAtMouse>();
        var shoot = player.AddComponent<PlayerShoot>();
        shoot.fireRate = 0.25f;
        shoot.fireSpeed = 500;
        shoot.fireRate_Charged = 0.6f;
        shoot.fireSpeed_Charged = 400;
        shoot.fireRate_ChargedBuffed = 0.3f;
        // The three shoot points are children of the ship, so they move and turn with it. In the
        // ship's own frame the front one is 0.8 ahead and the side ones 0.5 out and 0.4 ahead.
        shoot.shootPointFront = Make(0, 0.8f, player.transform).transform;
        shoot.shootPointLeft = Make(-0.5f, 0.4f, player.transform).transform;
        shoot.shootPointRight = Make(0.5f, 0.4f, player.transform).transform;
        shoot.shootPrefab = playerBullet;
        shoot.shootPrefab_Charged = chargedBullet;
        var shield = player.AddComponent<PlayerShield>();
        shield.shieldRechargeRate = 8;
        shield.shieldCharge = 100;
        shield.shieldBar = Make(0, 0, hud).AddComponent<Image>();
        // A child collider of radius 1, tagged Shield, with no Rigidbody2D. A bullet of radius
        // 0.15 overlaps it within 1.15 of the ship's centre but overlaps the ship's own 0.5 circle
        // only within 0.65, so a bullet 1 away touches the shield alone.
        shield.shieldForceField = Make(0, 0, player.transform, "Shield");
        Body(shield.shieldForceField, 1, 0);
        shield.text = Text(hud);
        shield.resetTime = 3;
        var life = player.AddComponent<PlayerLife>();
        life.life = 3;
        life.lifeText = Text(hud);
        life.spawnPoint = spawnPoint.transform;
        life.timeInvencible = 2;
        life.respawns = 2;

        // At z -10 like the menu camera. Following the spawn point at height -3 with offsetY 3
        // keeps the view centred at height 0.
        var camera = Make(0, 0, null, "MainCamera", -10);
        camera.AddComponent<Camera>();
        var follow = camera.AddComponent<CameraFollowTarget>();
        follow.followThis = spawnPoint.transform;
        follow.offsetY = 3;

        var manager = Make(0, 0);
        var score = manager.AddComponent<GameScore>();
        score.scoreText = Text(hud);
        var state = manager.AddComponent<GameState>();
        // Each end panel is a child of the HUD and holds its end-score text, and it is switched
        // off only after that text exists. While the panel is off, its text is inactive in the
        // hierarchy too.
        state.wonPanel = Make(0, 0, hud);
        score.endScoreTextWin = Text(state.wonPanel.transform);
        state.wonPanel.SetActive(false);
        state.losePanel = Make(0, 0, hud);
        score.endScoreTextLose = Text(state.losePanel.transform);
        state.losePanel.SetActive(false);

        var enemyShip = Prefab("EnemySpaceship", 0.5f, 0);
        enemyShip.AddComponent<EnemyMovement>();
        Guns(enemyShip, enemyBullet, 2.5f, -0.8f, 0);
        // Instantiate remaps only references inside the copied object, so every enemy-ship copy
        // keeps this same player as its LookAt target.
        enemyShip.AddComponent<LookAt>().target = player;
        // Enemy ships have 2 life and a dropChance of 25 for the shared power-up prefab.
        Mortal(enemyShip, 2, 25, yellowExplosion, powerUp);
        enemyShip.AddComponent<TouchDamage>();

        // Asteroids are the only enemies with a Rigidbody2D, of mass 100.
        var asteroid = Prefab("Asteroid", 0.6f, 100);
        asteroid.AddComponent<Asteroid>().powerY = -300;
        asteroid.AddComponent<AutoRotate>().speed = 90;
        Mortal(asteroid, 2, 15, yellowExplosion, powerUp);
        asteroid.AddComponent<TouchDamage>();
        asteroid.AddComponent<AutoDestroy>().lifeTime = 8;

        // Four move points mirrored about x = 0, at (-4, 2.5), (-2.5, 1), (2.5, 1) and (4, 2.5).
        foreach (var x in new[] { -4f, -2.5f, 2.5f, 4f })
            Make(x, Math.Abs(x) - 1.5f, null, "MovePoints");

        // The boss is built active in the scene, not as a prefab, with a collider of radius 1.2
        // and no Rigidbody2D.
        var boss = Make(0, 3.8f, null, "Boss");
        Body(boss, 1.2f, 0);
        boss.AddComponent<Boss>();
        Mortal(boss, 30, 0, yellowExplosion, powerUp);
        // Guns at y -1.6 for x -1, 0 and 1, firing every 1.5 s, against 2.5 s for an enemy ship's
        // single gun.
        Guns(boss, enemyBullet, 1.5f, -1.6f, -1, 0, 1);
        boss.AddComponent<LookAt>().target = player;
        // Playing the animator state "Boss" sends SpawnBoss to every script on the boss.
        boss.AddComponent<Animator>().events["Boss"] = "SpawnBoss";

        var spawner = Make(0, 0).AddComponent<EnemySpawner>();
        // Five spawn points across the top at y 6, with x from -5 to 5 in steps of 2.5.
        spawner.spawnPoints = new[] { -5f, -2.5f, 0, 2.5f, 5 }.Select(x => Make(x, 6).transform).ToArray();
        // The asteroid prefab is listed twice and the enemy ship once; the tests reach them as
        // indexes 0 and 2.
        spawner.enemys = new[] { asteroid, asteroid, enemyShip };
        spawner.chanceToSpawn = 36;
        spawner.timeToSpawn = 1.5f;
        spawner.boss = boss;
    }

    static void Loaded(string scene)
    {
        current = scene;
        Console.WriteLine("scene " + scene);
    }

    /// <summary>
    /// The parent is set before localPosition, so x, y and z are relative to it. The GameObject
    /// constructor has already added the object to Host.objects with its Transform.
    /// </summary>
    static GameObject Make(float x, float y, Transform parent = null, string tag = "Untagged", float z = 0)
    {
        var made = new GameObject { tag = tag };
        made.transform.parent = parent;
        made.transform.localPosition = new Vector3(x, y, z);
        return made;
    }

    // Prefabs are built inactive; their copies are active.
    static GameObject Prefab(string tag, float radius, float mass)
    {
        var prefab = Make(0, 0, null, tag);
        // Switched off before anything is added. Awaken skips inactive objects, so scripts on a
        // prefab get Awake only in its copies. Being inactive, prefabs also take no frames or
        // triggers and are not found by tag.
        prefab.SetActive(false);
        Body(prefab, radius, mass);
        return prefab;
    }

    /// <summary>
    /// A radius or mass of 0 leaves that component out. Effects get neither, and power-ups, enemy
    /// ships and the boss get no Rigidbody2D.
    /// </summary>
    static void Body(GameObject owner, float radius, float mass)
    {
        if (radius > 0)
            owner.AddComponent<Collider2D>().radius = radius;
        if (mass > 0)
            owner.AddComponent<Rigidbody2D>().mass = mass;
    }

    /// <summary>
    /// A text element at its parent's origin. Its text stays null until a script sets it.
    /// </summary>
    static TextMeshProUGUI Text(Transform parent) => Make(0, 0, parent).AddComponent<TextMeshProUGUI>();

    /// <summary>
    /// The ParticleSystem component is returned rather than its object. Instantiate on a component
    /// copies the whole object and returns the copy's matching component.
    /// </summary>
    static ParticleSystem Effect()
    {
        var effect = Prefab("Effect", 0, 0);
        effect.AddComponent<AutoDestroy>().lifeTime = 0.5f;
        return effect.AddComponent<ParticleSystem>();
    }

    static GameObject Bullet(string tag, ParticleSystem yellowExplosion, ParticleSystem shieldAbsorv)
    {
        // With mass 1, a Force-mode AddForce of 500 leaves a bullet at 10 units a second after one
        // 0.02 s frame.
        var bullet = Prefab(tag, 0.15f, 1);
        var hits = bullet.AddComponent<CollisionDetections>();
        hits.yellowExplosion = yellowExplosion;
        hits.shieldAbsorv = shieldAbsorv;
        bullet.AddComponent<AutoDestroy>().lifeTime = 3;
        return bullet;
    }

    // A shoot point below the ship for each x, each aimed further down and out.
    static void Guns(GameObject ship, GameObject bullet, float fireRate, float y, params float[] xs)
    {
        var guns = ship.AddComponent<EnemyShoot>();
        guns.bulletPrefab = bullet;
        // Every enemy gun gets the same bulletSpeed of 250.
        guns.bulletSpeed = 250;
        guns.fireRate = fireRate;
        // Both arrays get one entry per x, in the same order, as children of the ship so they turn
        // with it. For the boss's x = 1 and y = -1.6, the shoot point is (1, -1.6) and its
        // direction point is (1.5, -2.6).
        guns.shootPoint = xs.Select(x => Make(x, y, ship.transform).transform).ToArray();
        guns.directions = xs.Select(x => Make(x * 1.5f, y - 1, ship.transform).transform).ToArray();
    }

    static void Mortal(GameObject enemy, int life, float dropChance, ParticleSystem explosion, GameObject powerUp)
    {
        // Ships, asteroids and the boss get the same EnemyLife setup; only life and dropChance
        // differ.
        var enemyLife = enemy.AddComponent<EnemyLife>();
        enemyLife.life = life;
        enemyLife.yellowExplosion = explosion;
        enemyLife.playParticle = true;
        enemyLife.collectable = powerUp;
        enemyLife.dropChance = dropChance;
    }
}
