/*
 * Checks level-wide behaviour in Level2, which the constructor enters from the main menu: the
 * graphics settings that follow the frame length, the single start-of-level analytics line, the
 * tyre rotation, where units head to and the castle's ruin swap.
 */
using System;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Rendering.PostProcessing;
using Xunit;

public class LevelTests : GameTest
{
    public LevelTests()
    {
        Load("MainMenu");
        Load("Level2");
    }

    [Theory]
    [InlineData(0.05f, 1280, false)]
    [InlineData(0.02f, 1920, true)]
    public void J18_GraphicsFollowTheFrameRate(float frameLength, int width, bool postProcessing)
    {
        // Frames of 0.05 seconds (20 per second) must give a width of 1280 with post-processing
        // off, and frames of 0.02 seconds (50 per second) must give 1920 with it on.
        Play(2, frameLength);
        Assert.Equal(width, Screen.width);
        Assert.Equal(postProcessing, Find<PostProcessActivate>().GetComponent<PostProcessLayer>().enabled);
    }

    [Fact]
    public void J19_LevelStartFiresOnce()
    {
        Play(1);
        // Exactly one such printed line after a second, so the start event is not repeated each
        // frame.
        Assert.Equal(1, Count("Analytics: startLevel Level2"));
    }

    [Fact]
    public void J20_TyresTurnUnitsTakeTheirPlacesAndACastleTurnsToRuin()
    {
        Play(0.5f);
        // Half a second turns the tyre 45 to 48 degrees, roughly 90 to 96 degrees per second.
        Assert.InRange(Find<TireRotate>().transform.eulerAngles.y, 45, 48);

        Find<StickmanSpawner>().curMana = 100;
        Find<StickmanSpawner>().Spawn(0);
        GameObject enemy = UnityEngine.Object.Instantiate(Find<EnemySpawn>().enemyPrefab[0], new Vector3(31, 0, 0), Quaternion.identity);
        Play(0.1f);
        Vector3 mine = GameObject.FindGameObjectWithTag("Friendly").GetComponent<NavMeshAgent>().destination;
        Vector3 theirs = enemy.GetComponent<NavMeshAgent>().destination;
        // The friendly unit heads for a spot just behind x 0, and the enemy placed at 31 heads for
        // a spot between x 24 and 27.
        Assert.InRange(mine.x, -4, -1);
        Assert.InRange(theirs.x, 24, 27);
        Assert.InRange(mine.z, -2, 3);

        Castle castle = GameObject.FindGameObjectWithTag("EnemyCastle").GetComponent<Castle>();
        Assert.True(castle.normalCastle.activeSelf && !castle.destructCastle.activeSelf);
        castle.Destruct();
        Assert.True(castle.destructCastle.activeSelf && !castle.normalCastle.activeSelf);
    }
}
