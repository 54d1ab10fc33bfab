using UnityEngine;

public class RandomLevelRotation : MonoBehaviour
{
    public GameObject[] walls;
    float[] states = { 0, 90, 180, 270 };

    void Awake()
    {
        // One of four quarter turns around Y, chosen at Awake before the walls are enabled.
        transform.eulerAngles = new Vector3(0, states[Random.Range(0, states.Length)], 0);
        foreach(GameObject obj in walls)
        {
            obj.SetActive(true);
        }
    }
}
