using UnityEngine;
using UnityEngine.Events;

public class Health : MonoBehaviour
{
    public enum HealthTeam
    {
        Player = 0,
        Enemy = 1,
    }

    public float health = 100.0f;
    public HealthTeam team = HealthTeam.Enemy;

    public UnityEvent onZero;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void Damage(float amount)
    {
        health -= amount;
        // onZero fires on every hit that leaves health at or below zero, not only the first.
        if (health <= 0.0f)
        {
            onZero.Invoke();
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
