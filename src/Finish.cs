using UnityEngine;

/// <summary>
/// The level's goal: the body reaching it wins.
/// </summary>
public class Finish : MonoBehaviour
{
    void OnTriggerEnter(Collider other)
    {
        FindObjectOfType<PlayerController>().End(true);
    }
}
