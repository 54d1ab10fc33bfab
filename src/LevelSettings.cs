using UnityEngine;

public class LevelSettings : MonoBehaviour
{
    // Three ascending like thresholds.
    public int[] scores;
    public float pushCount;

    void Start()
    {
        // A level prefab cannot hold scene objects, so the player is found at run time.
        FindObjectOfType<PlayerController>().GetLevelSettings(scores, pushCount);
    }
}
