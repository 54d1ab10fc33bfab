/*
 * Turns the level to a random one of four right-angle headings about the vertical axis, then
 * activates its walls.
 */
using UnityEngine;

public class RandomLevelRotation : MonoBehaviour
{
    public GameObject[] walls;
    float[] angles = { 0, 90, 180, 270 };

    void Awake()
    {
        transform.eulerAngles = new Vector3(0, angles[Random.Range(0, angles.Length)], 0);
        foreach(GameObject obj in walls)
        {
            obj.SetActive(true);
        }
    }
}
