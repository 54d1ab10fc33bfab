/*
 * Runs the main menu: it sums the saved per-level likes, shows coins and likes, and lets the
 * player browse characters behind an animated door, buy the ones not yet owned, then pick a level.
 * OnNextC or OnBackC closes the door and clears canPickChar, and ChangeCharacter swaps the shown
 * model while the door is closed, then opens it again. The useGift flag is shared by
 * OnChangeCharacter and ChangeCharacter, so one menu visit yields at most one gift. OnStartLevel
 * saves the chosen character and level to PlayerPrefs before scene 1 loads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;

public class MenuController : MonoBehaviour
{
    /// <summary>
    /// Index 0 is the button click, 1 plays on entering character select, 2 plays on each next or
    /// back press.
    /// </summary>
    public AudioClip[] aclips;
    AudioSource asrc;
    public GameObject[] gifts;
    public GameObject confeti;
    public GameObject[] characters;
    public GameObject[] ragdolls;
    /// <summary>
    /// True means the character is owned: it shows with no lock and can start a level.
    /// </summary>
    public bool[] lockedChar;
    /// <summary>
    /// Parallel to characters and lockedChar by index; the price is taken from the saved "Coin"
    /// total on purchase.
    /// </summary>
    public int[] charPrices;
    public Text charPricesText;
    public GameObject lockObject;
    public Transform spawner;
    public GameObject door;
    public Transform startDoor;
    public Transform endDoor;
    public GameObject characterLayer;
    public GameObject startBtn;
    public Button nextCharBtn;
    public Button backCharBtn;
    public GameObject buyCharBtn;
    public Button changeLevelBtn;
    public GameObject wheel;
    public GameObject backBtn;

    public GameObject ntsButtons;
    public GameObject notsCloseBtn;
    public Text notsText;

    public Text coinText;
    public Text likeText;

    /// <summary>
    /// Index of the shown character in characters, ragdolls, lockedChar and charPrices; it starts
    /// at 0.
    /// </summary>
    int changeCharacterId;
    /// <summary>
    /// Direction chosen by the last button press: true steps the index up, false steps it down.
    /// </summary>
    bool next;
    public bool canPickChar;

    public Animator logo;
    Animator anim;

    int likeCount;
    bool useGift;

    /// <summary>
    /// Each LevelSlotController child counts as one level, and its saved like count (0 to 3) is
    /// added to the total. For example, three levels holding 2, 3 and 0 likes give a "Like" of 5,
    /// which CoinLikeUpdate later shows.
    /// </summary>
    void Awake()
    {
        int levelCount = gameObject.GetComponentsInChildren<LevelSlotController>().Length;
        for(int i = 0; i < levelCount; i++)
        {
            likeCount += PlayerPrefs.GetInt("LevelLike_" + i);
        }

        PlayerPrefs.SetInt("Like", likeCount);
    }

    void Start()
    {
        asrc = GetComponent<AudioSource>();
        anim = GetComponent<Animator>();
        CheckCharacterButtons();
        StartCoroutine(ShowLogo());
        CoinLikeUpdate();
        UpdateLockedChar();
    }

    /// <summary>
    /// Character 0 is always marked owned; any other is owned once BuyCharacter has saved its
    /// "Char_" key as 1. Entries never go from true to false here.
    /// </summary>
    void UpdateLockedChar()
    {
        for(int i = 0; i < lockedChar.Length; i++)
        {
            if (i == 0)
                lockedChar[i] = true;
            if (PlayerPrefs.GetInt("Char_" + i, 0) > 0)
                lockedChar[i] = true;
        }
    }

    public void CoinLikeUpdate()
    {
        coinText.text = PlayerPrefs.GetInt("Coin", 0).ToString();
        likeText.text = PlayerPrefs.GetInt("Like", 0).ToString();
    }

    public void OnBuyCharacter()
    {
        asrc.PlayOneShot(aclips[0]);
        ShowNote(true, "do you want\nbuy this\ncharacter?");
    }

    /// <summary>
    /// Charges the price of the shown character, saves ownership, updates the text and hides the
    /// lock and buy button in the same way ChangeCharacter does for an owned character.
    /// </summary>
    public void BuyCharacter()
    {
        asrc.PlayOneShot(aclips[0]);
        PlayerPrefs.SetInt("Coin", PlayerPrefs.GetInt("Coin", 0) - charPrices[changeCharacterId]);
        PlayerPrefs.SetInt("Char_" + changeCharacterId, 1);
        CoinLikeUpdate();
        lockedChar[changeCharacterId] = true;
        lockObject.SetActive(false);
        buyCharBtn.SetActive(false);
        changeLevelBtn.interactable = true;
        HideNote();
    }

    public void OnChangeCharacter()
    {
        asrc.PlayOneShot(aclips[1]);
        logo.SetBool("Open", false);
        startBtn.SetActive(false);
        // The door starts moving at once; the gift check below does not wait for it.
        StartCoroutine(ShowDoor());

        // The "Gift" flag is set when the player leaves a level for the menu; it is cleared here,
        // so only the first menu entry after that can spawn a gift, and only when an ad is ready.
        if(PlayerPrefs.GetInt("Gift", 0) > 0 && !useGift && Advertisement.IsReady())
        {
            useGift = true;
            confeti.SetActive(true);
            Instantiate(gifts[Random.Range(0, gifts.Length)], spawner.position, Random.rotation);
            PlayerPrefs.SetInt("Gift", 0);
        }
    }

    public void OnChangeLevel()
    {
        asrc.PlayOneShot(aclips[0]);
        characterLayer.SetActive(false);
        backBtn.SetActive(true);
        anim.SetBool("OpenLevel", true);
    }

    public void OnBackToCharacter()
    {
        asrc.PlayOneShot(aclips[0]);
        characterLayer.SetActive(true);
        backBtn.SetActive(false);
        anim.SetBool("OpenLevel", false);
    }

    IEnumerator ShowLogo()
    {
        yield return new WaitForSeconds(0.5f);
        logo.SetBool("Open", true);
    }

    /// <summary>
    /// The door moves at 5 units per second of scaled time. MoveTowards lands exactly on the
    /// target, so the exact comparison ends the loop; only then are the wheel, the current
    /// character and its layer shown.
    /// </summary>
    IEnumerator ShowDoor()
    {
        while(door.transform.position != endDoor.position)
        {
            door.transform.position = Vector3.MoveTowards(door.transform.position, endDoor.position, Time.deltaTime * 5);
            yield return null;
        }

        wheel.SetActive(true);
        characters[changeCharacterId].SetActive(true);
        characterLayer.SetActive(true);
        door.GetComponent<Animator>().SetBool("close", false);
    }

    #region Change character row
    /// <summary>
    /// Clearing canPickChar makes further presses do nothing until something sets it true again.
    /// </summary>
    public void OnNextC()
    {
        if (canPickChar)
        {
            next = true;
            asrc.PlayOneShot(aclips[2]);
            door.GetComponent<Animator>().SetBool("close", true);
            canPickChar = false;
        }
    }

    public void OnBackC()
    {
        if (canPickChar)
        {
            next = false;
            asrc.PlayOneShot(aclips[2]);
            door.GetComponent<Animator>().SetBool("close", true);
            canPickChar = false;
        }
    }

    /// <summary>
    /// Runs while the door is closed. The outgoing character is replaced by its ragdoll, or by a
    /// gift one time in 15. The id then moves one step, and CheckCharacterButtons keeps it inside
    /// the array.
    /// </summary>
    public void ChangeCharacter()
    {
        if (next)
        {
            characters[changeCharacterId].SetActive(false);

            // The ragdoll or gift spawns for the outgoing character, because the index changes
            // only after this block.
            if (Random.Range(0, 15) == 0)
            {
                // useGift is also set by OnChangeCharacter, so a gift given there rules out one
                // here.
                if (!useGift)
                {
                    if (Advertisement.IsReady())
                    {
                        useGift = true;
                        confeti.SetActive(true);
                        Instantiate(gifts[Random.Range(0, gifts.Length)], spawner.position, Random.rotation);
                    }
                    else
                        Instantiate(ragdolls[changeCharacterId], spawner.position, Random.rotation);
                }
                else
                    Instantiate(ragdolls[changeCharacterId], spawner.position, Random.rotation);
            }
            else
                Instantiate(ragdolls[changeCharacterId], spawner.position, Random.rotation);

            changeCharacterId++;
            characters[changeCharacterId].SetActive(true);

            if (lockedChar[changeCharacterId])
            {
                lockObject.SetActive(false);
                buyCharBtn.SetActive(false);
                changeLevelBtn.interactable = true;
            }
            else
            {
                lockObject.SetActive(true);
                buyCharBtn.SetActive(true);
                // For example, 120 coins and a price of 100 make the buy button clickable; 90
                // coins leave it visible but disabled.
                if (PlayerPrefs.GetInt("Coin", 0) >= charPrices[changeCharacterId])
                    buyCharBtn.GetComponent<Button>().interactable = true;
                else
                    buyCharBtn.GetComponent<Button>().interactable = false;

                charPricesText.text = charPrices[changeCharacterId].ToString();
                changeLevelBtn.interactable = false;
            }

            // Updates the arrows for the new index, so the next press cannot step past either end.
            CheckCharacterButtons();
        }
        else
        {
            characters[changeCharacterId].SetActive(false);


            if (Random.Range(0, 15) == 0)
            {
                if (!useGift)
                {
                    if (Advertisement.IsReady())
                    {
                        useGift = true;
                        confeti.SetActive(true);
                        Instantiate(gifts[Random.Range(0, gifts.Length)], spawner.position, Random.rotation);
                    }
                    else
                        Instantiate(ragdolls[changeCharacterId], spawner.position, Random.rotation);
                }
                else
                    Instantiate(ragdolls[changeCharacterId], spawner.position, Random.rotation);
            }
            else
                Instantiate(ragdolls[changeCharacterId], spawner.position, Random.rotation);

            // Mirrors the forward branch, stepping toward index 0.
            changeCharacterId--;
            characters[changeCharacterId].SetActive(true);

            if (lockedChar[changeCharacterId])
            {
                lockObject.SetActive(false);
                buyCharBtn.SetActive(false);
                changeLevelBtn.interactable = true;
            }
            else
            {
                lockObject.SetActive(true);
                buyCharBtn.SetActive(true);
                if (PlayerPrefs.GetInt("Coin", 0) >= charPrices[changeCharacterId])
                    buyCharBtn.GetComponent<Button>().interactable = true;
                else
                    buyCharBtn.GetComponent<Button>().interactable = false;

                charPricesText.text = charPrices[changeCharacterId].ToString();
                changeLevelBtn.interactable = false;
            }

            CheckCharacterButtons();
        }
        // Opening the door ends the swap.
        door.GetComponent<Animator>().SetBool("close", false);
    }

    void CheckCharacterButtons()
    {
        // With four characters, index 3 disables next and index 0 disables back; a single
        // character disables both.
        if(changeCharacterId + 1 == characters.Length)
            nextCharBtn.interactable = false;
        else
            nextCharBtn.interactable = true;
        if (changeCharacterId - 1 < 0)
            backCharBtn.interactable = false;
        else
            backCharBtn.interactable = true;
    }
    #endregion

    /// <summary>
    /// id is the level index that PlayerController reads from "Level" to pick which level prefab to
    /// spawn.
    /// </summary>
    public void OnStartLevel(int id)
    {
        asrc.PlayOneShot(aclips[0]);
        PlayerPrefs.SetInt("Char", changeCharacterId);
        PlayerPrefs.SetInt("Level", id);
        anim.SetTrigger("Loading");
        StartCoroutine(Load());
    }

    /// <summary>
    /// The 0.5 second wait gives the "Loading" animation time to play before the scene switch.
    /// </summary>
    IEnumerator Load()
    {
        yield return new WaitForSeconds(0.5f);
        SceneManager.LoadScene(1);
    }

    /// <summary>
    /// ynBtns true shows the yes/no pair for a question; false shows a single close button.
    /// </summary>
    void ShowNote(bool ynBtns, string note)
    {
        notsText.text = note;
        anim.SetBool("Note", true);
        if (ynBtns)
        {
            ntsButtons.SetActive(true);
            notsCloseBtn.SetActive(false);
        }
        else
        {
            ntsButtons.SetActive(false);
            notsCloseBtn.SetActive(true);
        }
    }

    public void HideNote()
    {
        asrc.PlayOneShot(aclips[0]);
        anim.SetBool("Note", false);
    }
}
