/*
 * Damages a Health on targetTeam when it hits one, and removes itself on hitting any object with a
 * Health or when liveTimer runs out.
 */
using UnityEngine;

public class Projectile : MonoBehaviour
{
    public Health.HealthTeam targetTeam;
    public float damage = 100.0f;
    public float liveTimer = 0.0f;

    private void OnCollisionEnter(Collision col)
    {
        Health health = col.gameObject.GetComponentInChildren<Health>();
        if (health != null)
        {
            if (health.team == targetTeam)
            {
                health.Damage(damage);
            }
            Destroy(gameObject);
        }
    }

    private void FixedUpdate()
    {
        // A liveTimer of zero or less means the projectile never expires.
        if (liveTimer > 0.0f)
        {
            liveTimer -= Time.fixedDeltaTime;
            if (liveTimer < 0.0f)
            {
                Destroy(gameObject);
            }
        }
    }
}
