// A test for each feature, through the scene that the program builds.
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    readonly Player player;
    readonly GameManager man;

    public GameTests()
    {
        // Engine.Clear empties the shared static scene, resets time and reseeds Random, so each
        // test builds from the same start; these shared statics are also why tests don't run in
        // parallel.
        Engine.Clear();
        player = Scene.Build();
        man = GameManager.man;
    }

    // Holds an axis for some frames; keys go down on the first
    static void Run(int frames, string axis = "", float value = 1.0f)
    {
        Input.axes[axis] = value;
        for (int i = 0; i < frames; i++)
        {
            Engine.Frame();
            Input.keysDown.Clear();
        }
        // Axes are dropped afterwards, so a held axis never carries into the next Run.
        Input.axes.Clear();
    }

    // A still enemy from the spawner, started, in front of the player
    static Enemy Spawn()
    {
        Object.FindObjectsOfType<EnemySpawner>()[0].timeToSpawn = 0.0f;
        // Two frames, because an object cloned during one frame gets Start only at the beginning
        // of the next.
        Run(2);
        Enemy enemy = Object.FindObjectsOfType<Enemy>()[0];
        enemy.randMoveTimer = 100.0f;
        enemy.body.velocity = Vector3.zero;
        // Level with the camera's starting (0, 1.6, 0) and 6 ahead along its forward, +z.
        enemy.transform.position = new Vector3(0.0f, 1.6f, 6.0f);
        return enemy;
    }

    static string Look(Component c) => (c.transform.rotation * Vector3.forward).ToString();

    [Fact]
    public void HudShowsTheSizeAndHTogglesHelp()
    {
        Run(1);
        Assert.Equal("Axis length: 250m", man.scoreText.text);
        Assert.Equal("Reclaimed length: 0m", man.reclaimedText.text);
        man.size = 100.0f;
        Input.keysDown.Add(KeyCode.H);
        Run(2);
        Assert.Equal(151.0f, RenderSettings.fogEndDistance);
        Assert.True(man.flavourText.activeSelf);
        Input.keysDown.Add(KeyCode.H);
        Run(1);
        Assert.False(man.flavourText.activeSelf);
    }

    [Fact]
    public void WalksAlongItsFacingAndLooksToTheStops()
    {
        Run(25, "Vertical");
        Run(1, "Mouse X", 18.0f);
        Run(25, "Vertical");
        // Each 25-frame leg covers 5, or 0.2 a frame, and the 18 of Mouse X between them turns the
        // facing a quarter turn from +z to +x.
        Assert.Equal("(5.00, 1.00, 5.00)", player.transform.position.ToString());
        Run(4, "Mouse Y", 10.0f);
        // Four frames of 10 end straight up and the view is held there; the reverse ends straight
        // down.
        Assert.Equal("(0.00, 1.00, 0.00)", Look(player.cam));
        Run(4, "Mouse Y", -10.0f);
        Assert.Equal("(0.00, -1.00, 0.00)", Look(player.cam));
    }

    [Fact]
    public void JumpsUpBoostsFloatingAndBrakes()
    {
        Run(1, "Jump");
        Assert.InRange(player.body.velocity.y, 9.0f, 10.0f);
        Run(10);
        Run(1, "Jump");
        Assert.InRange(player.body.velocity.y, 30.0f, 40.0f);
        Run(1, "Brake");
        Assert.Equal("(0.00, -0.19, 0.00)", player.body.velocity.ToString());
        Run(45);
        Assert.InRange(player.body.velocity.y, -0.2f, 0.0f);
        Run(10);
        Assert.True(player.body.velocity.y < -0.5f);
    }

    [Fact]
    public void FiresOnceAlongTheViewAndBulletsSpareTheirOwnTeam()
    {
        Run(1, "Mouse X", 18.0f);
        Run(3, "Fire");
        // Assert.Single also proves that three held frames of Fire made just one bullet.
        Rigidbody bullet = Assert.Single(Object.FindObjectsOfType<Rigidbody>(), b => b != player.body);
        Assert.Equal("(60.00, 0.00, 0.00)", bullet.velocity.ToString());
        Assert.Equal("(5.10, 1.60, 0.00)", bullet.position.ToString());
        // Reversed, the bullet flies back through the player, whose health must stay at 100 while
        // the bullet is still gone five frames later.
        bullet.velocity = -bullet.velocity;
        Run(5);
        Assert.True(bullet == null);
        Assert.Equal(100.0f, player.gameObject.GetComponent<Health>().health);
    }

    [Fact]
    public void ShotEnemyDiesAndItsSpaceFlowsBack()
    {
        Enemy enemy = Spawn();
        enemy.drainRate = 0.0f;
        enemy.spaceStored = 20.0f;
        Health health = enemy.gameObject.GetComponent<Health>();
        health.health = 150.0f;
        // Copied out now so they can still be checked once the enemy and its LoopedObject are
        // destroyed.
        GameObject[] dupes = enemy.gameObject.GetComponent<LoopedObject>().dupes.ToArray();
        Run(1, "Fire");
        Run(5);
        // One shot took 100 of the 150 health, so the second shot below is the one that kills.
        Assert.Equal(50.0f, health.health);
        Run(1, "Fire");
        Run(2);
        Assert.True(enemy == null);
        Assert.All(dupes, d => Assert.True(d == null));
        Assert.Equal(15.0f, man.spaceToAdd);
        AudioObject explosion = man.gameObject.GetComponentInChildren<AudioObject>();
        Assert.Equal("(0.00, 1.60, 6.00)", explosion.transform.position.ToString());
        float size = man.size;
        Run(60);
        // 60 frames are 1.2 s, longer than the one second the stub's AudioSource plays for by
        // default.
        Assert.True(explosion == null);
        Assert.Equal(size + 6.0f, man.size, 2);
    }

    [Fact]
    public void EnemyDrainsTheSizeDownToTwenty()
    {
        Enemy enemy = Spawn();
        Run(50);
        // 50 frames are 1 s; about 2 has been drained from the starting 250, and the enemy holds
        // exactly what was lost.
        Assert.Equal(248.0f, man.size, 1);
        Assert.Equal(250.0f - man.size, enemy.spaceStored, 3);
        man.size = 20.5f;
        Run(50);
        Assert.Equal("Axis length: 20m", man.scoreText.text);
        Assert.Equal(Color.red, man.scoreText.color);
    }

    [Fact]
    public void SpawnerMakesAnEnemyAtItsPositionEachPeriod()
    {
        EnemySpawner spawner = Object.FindObjectsOfType<EnemySpawner>()[0];
        // With both at 0.99 s, the first enemy appears on frame 50, as 49 × 0.02 = 0.98 falls
        // short and 50 × 0.02 = 1.00 does not, and the next comes 50 frames later.
        spawner.spawnPeriod = 0.99f;
        spawner.timeToSpawn = 0.99f;
        for (int enemies = 1; enemies <= 2; enemies++)
        {
            Run(49);
            Assert.Equal(enemies - 1, Object.FindObjectsOfType<Enemy>().Length);
            Run(1);
            Assert.Equal(spawner.transform.position, Object.FindObjectsOfType<Enemy>()[enemies - 1].transform.position);
        }
    }

    [Fact]
    public void LoopedObjectsRepeatFollowWrapAndInflate()
    {
        LoopedObject looped = player.gameObject.GetComponent<LoopedObject>();
        LoopedObject platform = Object.FindObjectsOfType<LoopedObject>().First(l => l.inflationPos);
        platform.usePrefab = false;
        Run(5, "Vertical");
        Assert.Equal("(250.00, 1.00, 1.00)", looped.dupes[87].transform.position.ToString());
        Assert.Equal(125, platform.dupes.Count);
        Assert.All(platform.dupes.Where(d => d != platform.gameObject), d => Assert.Equal("Platform", d.name));
        Assert.Single(Object.FindObjectsOfType<LoopedObject>(), l => l.gameObject.name == "Platform");
        player.transform.position = new Vector3(100.0f, 100.0f, 100.0f);
        man.size = 125.0f;
        Run(1);
        // At size 125, the player at 100 on each axis is wrapped back by one size, to 100 - 125 =
        // -25.
        Assert.Equal("(-25.00, -25.00, -25.00)", player.transform.position.ToString());
        Assert.Equal(-0.25f, platform.transform.position.y);
    }
}
