// The scene, built in code as Unity's editor would hold it.
using UnityEngine;
using UnityEngine.UI;

public static class Scene
{
    // At its parent's place and as large
    static GameObject Child(GameObject parent, string name)
    {
        GameObject g = new GameObject(name);
        g.transform.position = parent.transform.position;
        g.transform.localScale = parent.transform.localScale;
        // The parent is set last, and its setter keeps the world position just given, so the
        // child's local position comes out zero.
        g.transform.parent = parent.transform;
        return g;
    }

    // Blank art
    static void Art(GameObject g)
    {
        g.AddComponent<Renderer>();
        g.AddComponent<MeshFilter>();
    }

    static LoopedObject Looped(GameObject g, Rigidbody body)
    {
        LoopedObject looped = g.AddComponent<LoopedObject>();
        looped.body = body;
        // These take the first Renderer and MeshFilter on the object or its children, which is why
        // each caller in Build runs Art before Looped.
        looped.rend = g.GetComponentInChildren<Renderer>();
        looped.filt = g.GetComponentInChildren<MeshFilter>();
        return looped;
    }

    static Rigidbody Body(GameObject g, float scale, float height, bool gravity, float drag)
    {
        // The transform's scale is also the collider's box: scale wide and deep, height tall, so
        // the player's body is 1 by 2 by 1.
        g.transform.localScale = new Vector3(scale, height, scale);
        g.AddComponent<Collider>();
        Rigidbody body = g.AddComponent<Rigidbody>();
        body.useGravity = gravity;
        body.drag = drag;
        return body;
    }

    public static Player Build()
    {
        GameObject managerObject = new GameObject("GameManager");
        GameManager manager = managerObject.AddComponent<GameManager>();
        manager.scoreText = Child(managerObject, "Score").AddComponent<Text>();
        manager.reclaimedText = Child(managerObject, "Reclaimed").AddComponent<Text>();
        manager.flavourText = Child(managerObject, "Flavour");
        manager.flavourText.AddComponent<Text>().text = "Shoot the enemies to win back the space they drain.";
        manager.flavourText.SetActive(false);
        manager.modelDupePrefab = Engine.Prefab("Dupe");
        Art(Child(manager.modelDupePrefab, "Model"));

        GameObject explosion = Engine.Prefab("Explosion");
        AudioSource bang = explosion.AddComponent<AudioSource>();
        bang.playOnAwake = true;
        explosion.AddComponent<AudioObject>().audioSoure = bang;

        GameObject bullet = Engine.Prefab("Bullet");
        // With no gravity and zero drag, the bullet's velocity stays the same from one physics
        // step to the next.
        Body(bullet, 0.2f, 0.2f, false, 0.0f);
        Projectile projectile = bullet.AddComponent<Projectile>();
        projectile.targetTeam = Health.HealthTeam.Enemy;
        projectile.liveTimer = 3.0f;

        GameObject enemyObject = Engine.Prefab("Enemy");
        Enemy enemy = enemyObject.AddComponent<Enemy>();
        // Drag 1 multiplies the enemy's velocity by 1 - 1 × 0.02 = 0.98 each physics step, and
        // without gravity it does not fall.
        enemy.body = Body(enemyObject, 2.0f, 2.0f, false, 1.0f);
        enemy.explosionNoise = explosion;
        enemyObject.AddComponent<Health>().onZero.AddListener(enemy.Died);
        Art(Child(enemyObject, "Model"));
        Looped(enemyObject, enemy.body);

        GameObject playerObject = new GameObject("Player");
        // At height 1 with a 2-high body, the player's bottom is at 0, the top of the platform
        // (centre -0.5, height 1).
        playerObject.transform.position = new Vector3(0.0f, 1.0f, 0.0f);
        Player player = playerObject.AddComponent<Player>();
        player.body = Body(playerObject, 1.0f, 2.0f, true, 0.0f);
        playerObject.AddComponent<Health>().team = Health.HealthTeam.Player;
        Art(Child(playerObject, "Model"));
        Looped(playerObject, player.body);
        player.cam = Child(playerObject, "Camera").AddComponent<Camera>();
        // Given after parenting, this world position becomes the local (0, 0.6, 0): eye height 1.6
        // over a body centred at 1.
        player.cam.transform.position = new Vector3(0.0f, 1.6f, 0.0f);
        player.shootNoise = playerObject.AddComponent<AudioSource>();
        player.boostNoise = playerObject.AddComponent<AudioSource>();
        player.bulletPrefab = bullet;

        GameObject platform = new GameObject("Platform");
        platform.transform.position = new Vector3(0.0f, -0.5f, 0.0f);
        platform.transform.localScale = new Vector3(20.0f, 1.0f, 20.0f);
        // A Collider with no Rigidbody is fixed ground, since the physics step pushes bodies out
        // of it; here it is a 20 by 1 by 20 slab.
        platform.AddComponent<Collider>();
        Art(platform);
        Looped(platform, null).inflationPos = true;

        GameObject spawner = new GameObject("EnemySpawner");
        spawner.transform.position = new Vector3(0.0f, 3.0f, 15.0f);
        spawner.AddComponent<EnemySpawner>().enemyToSpawn = enemyObject;
        return player;
    }
}
