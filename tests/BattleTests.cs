/*
 * Drives whole battles in the level scenes and checks spawning and mana, unit commands, melee and
 * arrow combat, explosive carriers at either castle, enemy waves, the first level's tutorial and
 * the camera. The constructor enters the main menu, then each test calls Level, which loads a
 * battle scene, sets the enemy wave interval, caches the scene's spawner and fills its mana. Time
 * advances through Play, RunUntil, Engine.Frame or Engine.Run, and the asserts read component
 * fields directly. RunUntil fails a test whose condition is still false after sixty simulated
 * seconds.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class BattleTests : GameTest
{
    /// <summary>
    /// Replaced by every Level call with the spawner of the newly loaded scene, so after a second
    /// Level call it no longer refers to the first scene's spawner.
    /// </summary>
    StickmanSpawner spawner;

    /// <summary>
    /// Every battle test starts from the main menu before it switches to a level.
    /// </summary>
    public BattleTests() => Load("MainMenu");

    // Loads a level; enemy waves come every enemySpawnTime seconds (set before the spawner starts).
    void Level(string name, float enemySpawnTime = 1000)
    {
        SceneManager.LoadScene(name);
        // One frame makes the loaded scene's objects findable before its EnemySpawn is fetched.
        Engine.Frame();
        Find<EnemySpawn>().spawnTime = enemySpawnTime;
        Engine.Frame();
        spawner = Find<StickmanSpawner>();
        // A full pool of 100 lets tests spawn at once, and the default wave interval of 1000
        // seconds keeps enemy waves out of tests that don't ask for them.
        spawner.curMana = 100;
    }

    static GameObject[] Tagged(string tag) => GameObject.FindGameObjectsWithTag(tag);

    /// <summary>
    /// True once the agent is within its own stopping distance of its destination.
    /// </summary>
    static bool Arrived(GameObject unit) => unit.GetComponent<NavMeshAgent>().remainingDistance <= unit.GetComponent<NavMeshAgent>().stoppingDistance;

    /// <summary>
    /// Puts a unit straight on the battle line at the given x, with y and z at zero, without going
    /// through spawner.Spawn.
    /// </summary>
    GameObject Place(GameObject prefab, float x) => Object.Instantiate(prefab, new Vector3(x, 0, 0), Quaternion.identity);

    [Fact]
    public void J10_SpawningCostsManaWaitsForCooldownAndCountsCapacity()
    {
        Level("Level2");
        // Starting from empty shows the regeneration rate: 2 seconds of play must yield 10 mana,
        // which is 5 per second.
        spawner.curMana = 0;
        Play(2);
        Assert.Equal(10, spawner.curMana);
        spawner.curMana = 50;
        // From 50, two back-to-back Spawn(0) calls must leave exactly 40.
        spawner.Spawn(0);
        spawner.Spawn(0);
        Assert.Equal(40, spawner.curMana);
        // Zeroed mana keeps a new spawn from starting while the cooldown bar is read; one second
        // in, it is about half filled.
        spawner.curMana = 0;
        Play(1);
        Assert.InRange(spawner.StickmanTimer[0].fillAmount, 0.4f, 0.6f);
        Play(1.1f);
        spawner.Spawn(0);
        // Capacity drops to 2, and the two frames let the capacity text catch up with the two
        // living units.
        spawner.maxStickNumber = 2;
        Engine.Frame();
        Engine.Frame();
        Assert.Equal("2 / 2", spawner.capacityText.text);
        // At full capacity this call adds no unit.
        spawner.Spawn(1);
        Assert.Equal(2, Tagged("Friendly").Length);
        Assert.Equal("0", spawner.manaText.text);
        // Zero health kills the first unit, and two frames later the living count has fallen from
        // 2 to 1.
        Tagged("Friendly")[0].GetComponent<HealthStats>().curHealth = 0;
        Engine.Frame();
        Engine.Frame();
        Assert.Equal(1, spawner.stickNumber);

        // With the elite giant owned, Level3 opens with exactly one friendly unit; Single throws
        // if there are none or several.
        Save.eliteGiant = true;
        Level("Level3");
        Assert.Equal("EliteGiant(Clone)", Tagged("Friendly").Single().name);
    }

    [Fact]
    public void J11_AttackDefendAndFullAttackMoveThePlayersSoldiers()
    {
        Level("Level2");
        spawner.Spawn(0);
        spawner.Spawn(1);
        StickmanCommand command = Find<StickmanCommand>();
        Play(1);
        command.Attack();
        // Attack must bring every friendly unit to a stop beyond x 22, and Defend must bring them
        // all back to a stop below x 2.
        RunUntil(() => Tagged("Friendly").All(s => Arrived(s) && s.transform.position.x > 22));
        command.Defend();
        RunUntil(() => Tagged("Friendly").All(s => Arrived(s) && s.transform.position.x < 2));

        // FullAttack toggles: the first call sets this button colour, and the second call at the
        // end sets the other one.
        command.FullAttack();
        Assert.Equal((Color)new Color32(46, 101, 154, 255), command.fullAttackBtn.colors.normalColor);
        Play(2);
        // A unit spawned while full attack is on must also get moveForward, so the mode applies to
        // units that join later too.
        spawner.Spawn(0);
        Engine.Frame();
        Assert.All(Tagged("Friendly"), s => Assert.True(s.GetComponent<ClickMove>().moveForward));
        command.FullAttack();
        Assert.Equal((Color)new Color32(125, 118, 108, 255), command.fullAttackBtn.colors.normalColor);
    }

    [Fact]
    public void J12_MeleeUnitsOfBothSidesFightUntilOneDiesAndIsRemoved()
    {
        Level("Level2");
        // A friendly and an enemy melee unit stand 3 apart, close enough that each picks the other
        // as its target within 0.1 seconds.
        GameObject mine = Place(spawner.sticmanPrefab[0], 10);
        GameObject theirs = Place(Find<EnemySpawn>().enemyPrefab[0], 13);
        Play(0.1f);
        Assert.Equal((theirs, mine), (mine.GetComponent<Attack>().target, theirs.GetComponent<EnemyAI>().target));
        // Tapping makes this the controlled unit, so the later null check shows that death
        // releases control.
        mine.SendMessage("OnMouseDown");
        // The enemy's extra health makes sure the friendly unit is the one that dies.
        theirs.GetComponent<HealthStats>().curHealth = 1000;
        RunUntil(() => mine.GetComponent<HealthStats>().death);
        Assert.True(theirs.GetComponent<HealthStats>().curHealth < 1000);
        Assert.False(mine.GetComponent<Collider>().enabled || mine.GetComponent<NavMeshAgent>().enabled);
        Assert.True(mine.GetComponent<Animator>().GetBool("die"));
        Assert.Null(Find<ControlUnit>().controlledUnit);
        Assert.False(mine.GetComponent<Attack>().myWeapon.GetComponent<Weapon>().canDamage);
        // The dead unit is destroyed within 1.6 seconds; the comparison uses Unity's equality,
        // which treats a destroyed object as null, and the survivor drops its target.
        Play(1.6f);
        Assert.True(mine == null);
        Assert.Null(theirs.GetComponent<EnemyAI>().target);
    }

    [Fact]
    public void J13_ArrowsHurtMakeBleedStickAndTurnTheHitUnit()
    {
        Level("Level2");
        GameObject archer = Place(spawner.sticmanPrefab[1], 10);
        GameObject enemy = Place(Find<EnemySpawn>().enemyPrefab[0], 18);
        // With no sight range, the enemy does not engage until the arrow hit makes it turn on the
        // archer.
        enemy.GetComponent<EnemyAI>().sightRange = 0;
        // Engine.Run does not fire animation events or physics the way Play does, so the arrow is
        // launched and its trigger is raised by hand.
        Engine.Run(0.1f);
        Assert.Equal(enemy, archer.GetComponent<Attack>().target);
        Assert.True(archer.GetComponent<NavMeshAgent>().isStopped && archer.GetComponent<Animator>().GetBool("attacking"));

        archer.SendMessage("FireArrow");
        Arrow arrow = Find<Arrow>();
        Assert.Equal(enemy.transform, arrow.target);
        Engine.Frame();
        HealthStats health = enemy.GetComponent<HealthStats>();
        arrow.gameObject.SendMessage("OnTriggerEnter", enemy.GetComponent<Collider>());
        // From 100 health, the hit takes 15 and bleeding 1 more; the arrow sticks to the hip bone,
        // and the enemy now targets the archer.
        Assert.Equal(100 - 15 - 1, health.curHealth);
        Assert.True(health.bleed);
        Assert.Equal(enemy.GetComponent<RigHips>().HipTransform, arrow.transform.parent);
        Assert.Equal(archer, enemy.GetComponent<EnemyAI>().target);

        // After about three seconds the bleeding stops at 4 points in all, health stays at 81 for
        // two more seconds, and the arrow has been destroyed.
        Engine.Run(3.1f);
        Assert.False(health.bleed);
        Assert.Equal(100 - 15 - 4, health.curHealth);
        Engine.Run(2);
        Assert.Equal(100 - 15 - 4, health.curHealth);
        Assert.True(arrow == null);
    }

    [Fact]
    public void J14_ACarrierThatReachesTheEnemyCastleWinsTheLevel()
    {
        // Starting at level 2 lets the win be seen in the save: level 3 and passedLevel[1] set.
        Save.level = 2;
        Level("Level2");
        EnemySpawn enemySpawn = Find<EnemySpawn>();
        GameEndText banners = Find<GameEndText>();
        Castle castle = GameObject.FindGameObjectWithTag("EnemyCastle").GetComponent<Castle>();
        spawner.Spawn(2);
        TNTMove carrier = Find<TNTMove>();
        Engine.Frame();
        // The caution marker shows only once the carrier has gone past x 25, near the enemy
        // castle.
        RunUntil(() => carrier.caution.activeSelf);
        Assert.True(carrier.transform.position.x > 25);
        RunUntil(() => Scene == "MainMenu");
        Assert.True(enemySpawn.castleDestroyed && banners.victory.activeSelf && !banners.defeat.activeSelf && castle.destructCastle.activeSelf);
        // Clearing the level in memory and reloading proves the progress came from the save file.
        Save.level = 0;
        Save.Load();
        Assert.Equal(3, Save.level);
        Assert.True(Save.passedLevel[1]);
    }

    [Fact]
    public void J14_AnEnemyCarrierThatReachesTheCastleLosesTheLevel()
    {
        Level("Level2");
        GameEndText banners = Find<GameEndText>();
        // An enemy carrier placed at x 0 reaches the player's castle; once that castle is down,
        // Spawn creates no unit, and the saved level stays at 1.
        Place(Find<EnemySpawn>().enemyPrefab[2], 0);
        RunUntil(() => spawner.castleDestroyed);
        spawner.Spawn(0);
        Assert.Empty(Tagged("Friendly"));
        RunUntil(() => Scene == "MainMenu");
        Assert.True(banners.defeat.activeSelf && !banners.victory.activeSelf);
        Assert.Equal(1, Save.level);
    }

    [Fact]
    public void J14_MeleeSlowsACarrierAndOneKilledInTimeDoesNotBlow()
    {
        Level("Level2");
        // A melee soldier next to the carrier slows it to speed 0.3, and killing the soldier ends
        // the slowdown.
        TNTMove carrier = Place(Find<EnemySpawn>().enemyPrefab[2], 6).GetComponent<TNTMove>();
        GameObject soldier = Place(spawner.sticmanPrefab[0], 4);
        Play(0.1f);
        Assert.True(carrier.slowing);
        Assert.Equal(0.3f, carrier.GetComponent<NavMeshAgent>().speed);
        soldier.GetComponent<HealthStats>().curHealth = 0;
        Play(0.1f);
        Assert.False(carrier.slowing);

        Engine.Frame();
        RunUntil(() => carrier.caution.activeSelf);
        // Killing the carrier after its caution shows means no blast within 8 seconds: the carrier
        // is gone, the castle stands, and the level goes on.
        carrier.GetComponent<HealthStats>().curHealth = 0;
        Play(8);
        Assert.True(carrier == null);
        Assert.False(spawner.castleDestroyed);
        Assert.Equal("Level2", Scene);
    }

    [Fact]
    public void J15_EnemyWavesStopWhenTheirCastleFalls()
    {
        // With a 6-second interval, 13 seconds hold two waves, at about 6 and 12 seconds, counted
        // across both enemy tags; once the castle is marked destroyed, another 13 seconds add
        // none.
        Level("Level2", 6);
        Play(13);
        Assert.Equal(2, Tagged("Enemy").Length + Tagged("EnemyTNT").Length);
        Find<EnemySpawn>().castleDestroyed = true;
        Play(13);
        Assert.Equal(2, Tagged("Enemy").Length + Tagged("EnemyTNT").Length);
    }

    [Fact]
    public void J16_TheLevelOneTutorialStepsThroughInOrder()
    {
        Level("Level1");
        GameObject[] steps = Find<Tutorial>().TutNum;
        // The index of the first active step object, or -1 when none is active.
        int Step() => System.Array.FindIndex(steps, s => s.activeSelf);
        // Holds the left mouse button down for one frame, the tap that moves some tutorial steps
        // on.
        void Tap() { Input.mouseButtonsDown[0] = true; Engine.Frame(); }

        Assert.Equal(0, Step());
        // At step 0 only the Spawn(0) unit is accepted, and after a tap a further Spawn(0) adds no
        // unit.
        spawner.Spawn(1);
        Assert.Empty(Tagged("Friendly"));
        spawner.Spawn(0);
        Assert.Equal((1, 1), (Step(), Tagged("Friendly").Length));
        Tap();
        spawner.Spawn(0);
        Assert.Equal((2, 1), (Step(), Tagged("Friendly").Length));
        spawner.Spawn(2);
        Engine.Frame();
        Assert.Equal(3, Step());
        Assert.True(Find<TutArrow>().tutArrow.activeSelf);
        // Two manual advances and a tap bring step 5 and hide the pointer arrow.
        Find<Tutorial>().NextTutorial();
        Find<Tutorial>().NextTutorial();
        Tap();
        Assert.Equal(5, Step());
        Assert.False(Find<TutArrow>().tutArrow.activeSelf);
        Find<StickmanCommand>().Attack();
        Tap();
        Assert.Equal(7, Step());
        // Advancing past the last step leaves no step object active.
        Find<Tutorial>().NextTutorial();
        Assert.Equal(-1, Step());
    }

    [Fact]
    public void J17_TheCameraTiltsFollowsTheTappedUnitAndPansWithinBounds()
    {
        Level("Level2");
        CameraMove cam = Find<CameraMove>();
        // Full slider puts the camera at height 5.25 with a 30-degree tilt; the tilt is checked
        // within a range because Euler angles come back as floats.
        cam.camSlider.value = 1;
        Engine.Frame();
        Assert.Equal(5.25f, cam.transform.position.y);
        Assert.InRange(cam.transform.eulerAngles.x, 29.9f, 30.1f);

        GameObject unit = Place(spawner.sticmanPrefab[0], 10);
        unit.SendMessage("OnMouseDown");
        Engine.Frame();
        Assert.InRange(cam.transform.position.x, 9.5f, 10.5f);
        // When the unit jumps 20 units in one frame, the camera moves at most one unit, so it
        // follows gradually.
        unit.transform.position = new Vector3(30, 0, 0);
        Engine.Frame();
        Assert.InRange(cam.transform.position.x, 9, 11);

        Find<ControlUnit>().controlledUnit = null;
        // Two hundred frames of a moving touch with negative Mouse X pan the camera to the right
        // until it is clamped at maxX.
        for (int i = 0; i < 200; i++)
        {
            Input.touches = new[] { new Touch { phase = TouchPhase.Moved } };
            Input.axes["Mouse X"] = -1;
            Engine.Frame();
        }
        Assert.InRange(cam.transform.position.x, cam.maxX, cam.maxX + 0.3f);
    }
}
