/*
 * Moves size out of the shared GameManager into its own spaceStored at drainRate per second. Every
 * ten seconds it pushes itself in a random direction. When Died runs, three quarters of what it
 * drained goes back to the manager.
 */
using UnityEngine;

public class Enemy : MonoBehaviour
{
    public GameObject explosionNoise = null;
    public Rigidbody body = null;

    public float spaceStored = 0.0f;
    public float drainRate = 2.0f;

    public float randMoveTimer = 0.0f;

    public void Died()
    {
        GameManager.man.spaceToAdd += spaceStored * 0.75f;
        Destroy(gameObject);
        // Destroy only takes effect at the end of the frame, so transform.position can still be
        // read here.
        GameObject exp = Instantiate(explosionNoise);
        exp.transform.position = transform.position;
        exp.transform.parent = GameManager.man.transform;
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    private void FixedUpdate()
    {
        randMoveTimer -= Time.fixedDeltaTime;
        if (randMoveTimer < 0.0f)
        {
            randMoveTimer = 10.0f;
            body.AddForce(Random.onUnitSphere * 10.0f, ForceMode.VelocityChange);
        }

        spaceStored += drainRate * Time.fixedDeltaTime;
        GameManager.man.size -= drainRate * Time.fixedDeltaTime;
    }
}
