/*
 * On any trigger entry, adds one coin to the player and hides itself.
 */
using UnityEngine;

public class Coin : MonoBehaviour
{
    void OnTriggerEnter(Collider other)
    {
        FindObjectOfType<PlayerController>().coins++;
        gameObject.SetActive(false);
    }
}
