/*
 * Drives the in-game pause panel. OnPause freezes time and the music, and NoBtn returns the panel
 * to its main buttons; MenuBtn and RestartBtn turn it into a yes/no question, and YesBtn carries
 * out the chosen action. A rewarded ad that plays to the end gives the player five more pushes
 * through PlayerController.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;

public class PauseController : MonoBehaviour
{
    public AudioSource mainTheme;
    AudioSource asrc;
    public GameObject gameLayer;
    public Text pauseText;
    public GameObject pauseBtns;
    public GameObject ynBtns;

    public PlayerController ptroller; 

    /// <summary>
    /// Records which question YesBtn is answering: true for leaving to the menu, false for
    /// restarting.
    /// </summary>
    bool onMenuLayer;

    Animator anim;

    void Start()
    {
        asrc = GetComponent<AudioSource>();
        anim = GetComponent<Animator>();
    }

    public void OnPause()
    {
        asrc.Play();
        mainTheme.Pause();
        // Setting timeScale to 0 stops physics and any coroutine that waits on scaled time until
        // PlayBtn or YesBtn sets it back to 1.
        Time.timeScale = 0;
        anim.SetBool("Pause", true);
        gameLayer.SetActive(false);
        NoBtn();
    }

    public void MenuBtn()
    {
        asrc.Play();
        pauseText.text = "exit to menu?";
        onMenuLayer = true;
        pauseBtns.SetActive(false);
        ynBtns.SetActive(true);
    }

    public void RestartBtn()
    {
        asrc.Play();
        pauseText.text = "restart level?";
        onMenuLayer = false;
        pauseBtns.SetActive(false);
        ynBtns.SetActive(true);
    }

    public void YesBtn()
    {
        asrc.Play();
        // Restored before Load because WaitForSeconds uses scaled time and would never finish at
        // 0. The timeScale also carries into the loaded scene.
        Time.timeScale = 1;
        if (onMenuLayer)
        {
            // Setting "Gift" makes the menu's first character-select entry eligible to spawn a
            // gift.
            PlayerPrefs.SetInt("Gift", 1);
            anim.SetTrigger("Load");
            StartCoroutine(Load(false));
        }
        else
        {
            anim.SetTrigger("Load");
            StartCoroutine(Load(true));
        }
    }

    public void NoBtn()
    {
        asrc.Play();
        pauseText.text = "pause";
        pauseBtns.SetActive(true);
        ynBtns.SetActive(false);
    }

    public void PlayBtn()
    {
        asrc.Play();
        mainTheme.Play();
        Time.timeScale = 1;
        anim.SetBool("Pause", false);
        gameLayer.SetActive(true);
    }

    /// <summary>
    /// restart true reloads the Game scene; false goes to the Menu scene.
    /// </summary>
    IEnumerator Load(bool restart)
    {
        yield return new WaitForSeconds(0.5f);
        if (restart)
            SceneManager.LoadScene("Game");
        else
            SceneManager.LoadScene("Menu");
    }

    /// <summary>
    /// Leaves for the menu with no confirmation step.
    /// </summary>
    public void OnMenu()
    {
        asrc.Play();
        PlayerPrefs.SetInt("Gift", 1);
        anim.SetTrigger("Load");
        StartCoroutine(Load(false));
    }

    public void OnRestart()
    {
        asrc.Play();
        anim.SetTrigger("Load");
        StartCoroutine(Load(true));
    }

    public void ShowRewardedAd()
    {
        asrc.Play();
        // Nothing happens unless the "rewardedVideo" placement is ready; the outcome comes back
        // through HandleShowResult.
        if (Advertisement.IsReady("rewardedVideo"))
        {
            ShowOptions options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
        }
    }

    void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");

                // Only a finished ad grants pushes; skipped and failed results are just logged.
                ptroller.RewardAdPushes(5);

                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");

                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");

                break;
        }
    }
}
