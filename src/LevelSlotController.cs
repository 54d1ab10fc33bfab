using UnityEngine;

/// <summary>
/// One slot of the menu's level list; slot id is level id. Its button calls OnStartLevel(id).
/// </summary>
public class LevelSlotController : MonoBehaviour
{
    public int id;
    public GameObject[] likes;

    void Start()
    {
        for(int i = 0; i < PlayerPrefs.GetInt("LevelLike_" + id); i++)
        {
            likes[i].SetActive(true);
        }
    }
}
