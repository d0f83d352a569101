// The host's part: builds the objects that each scene file would hold, with the fields that the inspector
// would set and the tags that the scripts look up. Art is left out (blank placeholders).
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Count of level scenes; it also sizes SaveData.passedLevel and sets how many level buttons
    /// MainMenu builds, so the three stay in step.
    /// </summary>
    public const int Levels = 15;

    public static void Register()
    {
        SceneManager.Register("MainMenu", MainMenu);
        SceneManager.Register("LoadingScene", LoadingScene);
        for (int n = 1; n <= Levels; n++)
        {
            // Copies n into a fresh local on each pass. A C# for-loop variable is one variable
            // shared by all passes, so a lambda capturing n would see 16 after the loop and every
            // LevelN name would build Level(16).
            int level = n;
            SceneManager.Register("Level" + level, () => Level(level));
        }
    }

    /// <summary>
    /// Creates a named, tagged object under parent, then sets its world position to (x, 0, 0);
    /// every placement in these scenes is along x, from -8 at the player's castle to 33 at the
    /// enemy's.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, string tag = "Untagged", float x = 0)
    {
        var go = new GameObject(name) { tag = tag };
        go.transform.parent = parent;
        go.transform.position = new Vector3(x, 0, 0);
        return go;
    }

    static TextMeshProUGUI Text(string name, Transform parent) => Make(name, parent).AddComponent<TextMeshProUGUI>();

    // The first menu also holds the persistent GameManager, which DontDestroyOnLoad keeps from then on.
    static void MainMenu()
    {
        GameObject rateGameUI = Make("RateGameUI", null, "RateGameUI");
        // The check keeps a return to the menu from building a second GameManager; the RateGameUI
        // object is still made on every load.
        if (GameObject.FindGameObjectWithTag("GameManager") == null) GameManager(rateGameUI);
        GameObject canvas = Make("MenuCanvas");
        MenuButtons menu = canvas.AddComponent<MenuButtons>();
        menu.BattleText = Text("BattleText", canvas.transform);
        menu.audioOn = Make("AudioOnIcon", canvas.transform);
        menu.LevelMenuUI = Make("LevelMenu", canvas.transform);
        menu.giantText = Make("GiantDescription", canvas.transform);
        menu.noAdsText = Make("NoAdsDescription", canvas.transform);
        canvas.AddComponent<ButtonBehaviour>();
        // One button per level, with levelNum counting from 1, all placed under LevelMenu.
        for (int n = 1; n <= Levels; n++)
        {
            GameObject button = Make("LevelButton" + n, menu.LevelMenuUI.transform);
            button.AddComponent<Button>();
            button.AddComponent<PlayableLevelButton>().levelNum = n;
        }
    }

    static void GameManager(GameObject rateGameUI)
    {
        GameObject manager = Make("GameManager", null, "GameManager");
        SaveData save = manager.AddComponent<SaveData>();
        save.level = 1;
        save.passedLevel = new bool[Levels];
        AdManager ads = manager.AddComponent<AdManager>();
        ads.appId = "example-app";
        ads.rewardedId = "example-rewarded";
        ads.interstitialId = "example-interstitial";
        ads.bannerId = "example-banner";
        manager.AddComponent<Purchaser>();
        manager.AddComponent<WarExtras>();
        manager.AddComponent<LoadingLevel>();
        manager.AddComponent<GameSettings>();
        manager.AddComponent<RateGame>().rateGameUI = rateGameUI;
    }

    static void LoadingScene()
    {
        GameObject canvas = Make("LoadingCanvas");
        LoadingScreenControl control = canvas.AddComponent<LoadingScreenControl>();
        control.loadingScreenObj = Make("LoadingScreen", canvas.transform);
        control.slider = Make("LoadingSlider", canvas.transform).AddComponent<Slider>();
    }

    static void Level(int level)
    {
        CastleAt("Castle", "Castle", -8);
        CastleAt("EnemyCastle", "EnemyCastle", 33);
        Transform prefabs = Make("Prefabs").transform;
        // Templates sit under this inactive parent so their scripts do not run in the level;
        // Instantiate copies one to the scene root, where, with its own active flag still on, the
        // copy runs.
        prefabs.gameObject.SetActive(false);
        GameObject explosion = Make("Explosion", prefabs);
        GameObject arrow = Arrow(prefabs, true);
        GameObject enemyArrow = Arrow(prefabs, false);

        GameObject spawnerObject = Make("StickmanSpawner", null, "StickmanSpawner", -3);
        StickmanSpawner spawner = spawnerObject.AddComponent<StickmanSpawner>();
        spawner.maxMana = 100;
        spawner.manaIncrease = 5;
        spawner.manaText = Text("ManaText", spawnerObject.transform);
        spawner.manaImage = Make("ManaBar", spawnerObject.transform).AddComponent<Image>();
        spawner.capacityText = Text("CapacityText", spawnerObject.transform);
        spawner.maxStickNumber = 10;
        // Order matters: index 0 is the swordsman, 1 the archer and 2 the TNT carrier, and
        // sticmanCooldown, stickmanMana and StickmanTimer use the same index. Program spawns 0 and
        // 2 and compares curMana with stickmanMana[2], so a TNT costs 40 of the 100 mana.
        spawner.sticmanPrefab = new[] { Soldier("Swordsman", prefabs, true, false, null), Soldier("Archer", prefabs, true, true, arrow), Carrier("TNT", prefabs, "FriendlyTNT", "EnemyCastle", explosion) };
        spawner.sticmanCooldown = new[] { 2f, 4f, 8f };
        spawner.stickmanMana = new[] { 10, 20, 40 };
        spawner.StickmanTimer = new Image[3];
        for (int i = 0; i < 3; i++) spawner.StickmanTimer[i] = Make("Timer" + i, spawnerObject.transform).AddComponent<Image>();
        GameObject giant = Soldier("EliteGiant", prefabs, true, false, null);
        // The giant reuses the swordsman build with four times the health, 400 against 100.
        giant.GetComponent<HealthStats>().maxHealth = giant.GetComponent<HealthStats>().curHealth = 400;
        // A second melee weapon, the Club, under the giant, for Attack.secondWeapon; its
        // againstEnemy is true like the sword's.
        giant.GetComponent<Attack>().secondWeapon = Weapon("Club", giant.transform, true);
        spawner.EliteGiantPrefab = giant;

        // Enemies appear at x 31, two units in front of the enemy castle at 33, one every 6 s.
        EnemySpawn enemySpawn = Make("EnemySpawn", null, "EnemySpawner", 31).AddComponent<EnemySpawn>();
        enemySpawn.spawnTime = 6;
        // EnemySpawn picks any of these three at random; the enemy carrier is tagged EnemyTNT and
        // aims for the tag Castle, the player's castle built above.
        enemySpawn.enemyPrefab = new[] { Soldier("EnemySwordsman", prefabs, false, false, null), Soldier("EnemyArcher", prefabs, false, true, enemyArrow), Carrier("EnemyTNT", prefabs, "EnemyTNT", "Castle", explosion) };

        Make("ControlUnit", null, "ControlUnit").AddComponent<ControlUnit>();
        GameObject camera = Make("MainCamera", null, "Untagged", 2);
        CameraMove cameraMove = camera.AddComponent<CameraMove>();
        cameraMove.camSlider = Make("CameraSlider", camera.transform).AddComponent<Slider>();
        cameraMove.moveSpeed = 10;
        // minX and maxX are 0 and 26; the camera object starts at x 2.
        cameraMove.minX = 0;
        cameraMove.maxX = 26;
        camera.AddComponent<PostProcessActivate>();
        camera.AddComponent<PostProcessLayer>();

        Make("FullAttackButton", null, "FullAttackButton").AddComponent<Button>();
        Make("StickmanCommand").AddComponent<StickmanCommand>();
        GameObject pauseObject = Make("PauseMenu");
        PauseMenu pause = pauseObject.AddComponent<PauseMenu>();
        pause.pauseMenu = Make("PausePanel", pauseObject.transform);
        pause.gameMenu = Make("GamePanel", pauseObject.transform);
        GameObject canvas = Make("UICanvas", null, "UICanvas");
        GameEndText endText = canvas.AddComponent<GameEndText>();
        endText.victory = Make("VictoryBanner", canvas.transform);
        endText.defeat = Make("DefeatBanner", canvas.transform);
        AnaltyicsTrackCode analytics = Make("Analytics").AddComponent<AnaltyicsTrackCode>();
        analytics.startLevel = new UnityEvent();
        // The listener captures level, so the log names the level number this builder was called
        // with.
        analytics.startLevel.AddListener(() => Debug.Log("Analytics: startLevel Level" + level));
        Make("Tire").AddComponent<TireRotate>().rotateSpeed = 90;

        // Only Level1 holds a tutorial; Program checks the scene name for the same case before
        // following it.
        if (level == 1)
        {
            GameObject tutorialObject = Make("Tutorial", null, "Tutorial");
            Tutorial tutorial = tutorialObject.AddComponent<Tutorial>();
            // Eight step objects; Program reads the current step as the index of the first active
            // one, so -1 means none is active.
            tutorial.TutNum = new GameObject[8];
            for (int i = 0; i < tutorial.TutNum.Length; i++) tutorial.TutNum[i] = Make("TutorialStep" + i, tutorialObject.transform);
            tutorialObject.AddComponent<TutArrow>().tutArrow = Make("TutorialArrow", tutorialObject.transform);
        }
    }

    static void CastleAt(string name, string tag, float x)
    {
        // name doubles as tag in both calls above, giving the tags Castle and EnemyCastle that
        // carriers look for.
        GameObject castleObject = Make(name, null, tag, x);
        Castle castle = castleObject.AddComponent<Castle>();
        castle.normalCastle = Make(name + "Model", castleObject.transform);
        castle.destructCastle = Make(name + "Ruin", castleObject.transform);
    }

    static GameObject Unit(string name, Transform prefabs, string tag, float health, float speed)
    {
        GameObject unit = Make(name, prefabs, tag);
        unit.AddComponent<Animator>();
        NavMeshAgent agent = unit.AddComponent<NavMeshAgent>();
        agent.speed = speed;
        // 1.5 is the reach that EnemyAI tests for a melee hit, below the 2.5 within which Battle
        // lets a weapon touch its target.
        agent.stoppingDistance = 1.5f;
        HealthStats stats = unit.AddComponent<HealthStats>();
        stats.maxHealth = stats.curHealth = health;
        // The collider that Battle passes with OnTriggerEnter when a weapon or arrow reaches this
        // unit.
        unit.AddComponent<Collider>();
        unit.AddComponent<AudioSource>();
        unit.AddComponent<RigHips>().HipTransform = Make("Hips", unit.transform).transform;
        return unit;
    }

    /// <summary>
    /// A melee weapon with power 25; againstEnemy is true for the player's weapons and false for
    /// the enemy's.
    /// </summary>
    static GameObject Weapon(string name, Transform owner, bool againstEnemy)
    {
        GameObject weapon = Make(name, owner);
        Weapon melee = weapon.AddComponent<Weapon>();
        melee.power = 25;
        melee.againstEnemy = againstEnemy;
        melee.chargeTime = 1;
        weapon.AddComponent<AudioSource>();
        return weapon;
    }

    static GameObject Soldier(string name, Transform prefabs, bool player, bool ranged, GameObject arrow)
    {
        GameObject unit = Unit(name, prefabs, player ? "Friendly" : "Enemy", 100, 2);
        // A ranged unit gets a bare Bow object with no Weapon component, which is why
        // EnemyAI.CanDamage returns early for ranged units.
        GameObject weapon = ranged ? Make("Bow", unit.transform) : Weapon("Sword", unit.transform, player);
        if (ranged)
        {
            RangedWeapon bow = weapon.AddComponent<RangedWeapon>();
            bow.owner = unit;
            bow.arrow = arrow;
            bow.spawnPoint = weapon.transform;
        }
        if (player)
        {
            // Each soldier gets exactly one of Attack or EnemyAI; Battle.TargetOf reads Attack
            // first and falls back to EnemyAI.
            unit.AddComponent<StartMove>();
            unit.AddComponent<ClickMove>();
            Attack attack = unit.AddComponent<Attack>();
            attack.myWeapon = weapon;
            attack.isRanged = ranged;
            attack.shotRange = 10;
            attack.sightRange = 12;
        }
        else
        {
            unit.AddComponent<StartMoveEnemy>();
            EnemyAI enemy = unit.AddComponent<EnemyAI>();
            enemy.myWeapon = weapon;
            enemy.isRanged = ranged;
            enemy.shotRange = 10;
            enemy.sightRange = 12;
        }
        return unit;
    }

    static GameObject Carrier(string name, Transform prefabs, string tag, string targetTag, GameObject explosion)
    {
        // Carriers are weaker and slower than soldiers: 60 health and speed 1.5, against 100 and
        // 2.
        GameObject unit = Unit(name, prefabs, tag, 60, 1.5f);
        TNTMove tnt = unit.AddComponent<TNTMove>();
        tnt.targetTag = targetTag;
        // EnemyAI and NearestTarget measure distance to a carrier from this pivot rather than from
        // the carrier's own position.
        tnt.targetPivot = Make("TargetPivot", unit.transform).transform;
        tnt.caution = Make("Caution", unit.transform);
        // physicsCollider is the same Collider that Unit added, not a second one.
        tnt.physicsCollider = unit.GetComponent<Collider>();
        tnt.healthBar = Make("HealthBar", unit.transform).AddComponent<Image>();
        tnt.explode = explosion;
        return unit;
    }

    static GameObject Arrow(Transform prefabs, bool againstEnemy)
    {
        GameObject arrowObject = Make(againstEnemy ? "Arrow" : "EnemyArrow", prefabs);
        Arrow arrow = arrowObject.AddComponent<Arrow>();
        arrow.physicsCollider = arrowObject.AddComponent<Collider>();
        // The arrow's collider is a trigger, so hits arrive as OnTriggerEnter, the message Battle
        // sends.
        arrow.physicsCollider.isTrigger = true;
        arrow.power = 15;
        arrow.speed = 5;
        arrow.destroyTime = 3;
        arrow.applyBleed = true;
        arrow.againstEnemy = againstEnemy;
        arrowObject.AddComponent<Rigidbody>();
        arrowObject.AddComponent<AudioSource>();
        return arrowObject;
    }
}
