/*
 * Holds the world's axis length behind the static man. Enemies shrink size, and spaceToAdd feeds
 * it back slowly. Each fixed step clamps size to at least 20, copies it into spaceSize and
 * refreshes both labels. Update sets the fog end distance from spaceSize.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so other scripts can use it from their Start onward.
    /// </summary>
    public static GameManager man = null;

    public GameObject modelDupePrefab = null;

    public float size = 250.0f;
    public Vector3 spaceSize; // Actual numbers
    public Vector3 previousSpaceSize;
    public GameObject flavourText= null;

    public Text scoreText = null;
    public Text reclaimedText = null;

    public float spaceToAdd = 0.0f;

    private void Awake()
    {
        man = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        SetSize(size);
    }

    public void SetSize(float size)
    {
        spaceSize = new Vector3(size, size, size);
    }

    private void FixedUpdate()
    {
        float seedRate = 5.0f;
        if (spaceToAdd > 0.0f)
        {
            // At 5 per second, a spaceToAdd of 10 takes two seconds to move into size, and the
            // last step can leave spaceToAdd a little below zero.
            spaceToAdd -= seedRate * Time.fixedDeltaTime;
            size += Time.fixedDeltaTime * seedRate;
        }

        size = Mathf.Max(size, 20.0f);

        scoreText.text = "Axis length: " + ((int)size) + "m";
        reclaimedText.text = "Reclaimed length: " + ((int)spaceToAdd) + "m";

        // Turns the label red while size sits at the floor of 20 set just above.
        if (Mathf.Approximately(size, 20.0f))
        {
            scoreText.color = Color.red;
        }
        else
        {
            scoreText.color = Color.black;
        }

        SetSize(size);
    }

    // Update is called once per frame
    void Update()
    {
        RenderSettings.fogEndDistance = Mathf.Min(spaceSize.x * 1.5f + 1.0f, spaceSize.y * 1.5f + 1.0f, spaceSize.z * 1.5f + 1.0f);

        if (Input.GetKeyDown(KeyCode.H))
        {
            flavourText.SetActive(!flavourText.activeSelf);
        }
    }
}
