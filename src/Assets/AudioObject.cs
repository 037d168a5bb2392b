using UnityEngine;

public class AudioObject : MonoBehaviour
{
    public AudioSource audioSoure = null;

    float coolDown = 0.1f;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // The 0.1 s grace lets the source start playing before isPlaying can destroy the object.
        if (!audioSoure.isPlaying && coolDown < 0.0f)
        {
            Destroy(gameObject);
        }
        coolDown -= Time.deltaTime;
    }
}
