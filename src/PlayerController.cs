/*
 * Plays a level: it spawns the level prefab saved by the menu, launches the player from the
 * cannon, then spends pushes whose strength comes from a bar filled while the button is held. End
 * decides the win or loss screen and saves likes earned. A lost run can be continued once through
 * a rewarded ad that resets the push count.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;

public class PlayerController : MonoBehaviour
{
    public AudioSource asrs;
    public AudioClip[] aclips;
    public GameObject playerBody;
    public Image forceBar;
    public CannonController cannon;
    public Rigidbody playerRigid;
    public Text pushesText;
    public Text endText;
    public GameObject pushBtn;
    public GameObject endLayer;
    public GameObject[] likes;
    public GameObject[] levels;
    public GameObject likesLayer;

    public int[] likePoints;
    public int coins;

    /// <summary>
    /// Pushes left; it is set by GetLevelSettings and by RewardAdPushes.
    /// </summary>
    public float currPushes;

    public PauseController ptroller; 
    public GameObject rewardedBtn;

    int level;

    bool push;
    bool finish;

    public bool shot;

    public GameObject prfeab;

    int countLikes;
    /// <summary>
    /// Set once an ad reward has been granted, so the ad offer shows once per run.
    /// </summary>
    bool rew;

    void Start()
    {
        asrs = GetComponent<AudioSource>();
        level = PlayerPrefs.GetInt("Level");
        Instantiate(levels[level]);
    }

    public void GetLevelSettings(int[] scores, float pushCount)
    {
        currPushes = pushCount;
        likePoints = scores;
    }

    void OnPushBody(float f)
    {
        // f is the bar fill from 0 to 1. For example, f = 0.5 gives an impulse of 40 forward and
        // 80 up.
        playerRigid.AddForce((transform.forward * 80 + Vector3.up * 160) * f, ForceMode.Impulse);
    }

    public void End(bool win)
    {
        // finish makes End run once, so a LoseDelay that fires after a win is ignored.
        if (!finish)
        {
            endLayer.SetActive(true);
            if (win)
            {
                likesLayer.SetActive(true);
                endText.text = "You Win!";

                // Coins weigh 200 and unused pushes 100; for example, 3 coins and 2 pushes left
                // score 800.
                int score = (int)((coins * 200) + (currPushes * 100));
                // likePoints is read as three thresholds checked in order; the first one missed
                // stops the loop.
                for(int i = 0; i < 3; i++)
                {
                    if(score >= likePoints[i])
                    {
                        // The saved count only rises. For example, a stored 1 with all three
                        // thresholds met skips i = 0, then goes to 2 and then 3.
                        if(PlayerPrefs.GetInt("LevelLike_" + level) <= i)
                            PlayerPrefs.SetInt("LevelLike_" + level, PlayerPrefs.GetInt("LevelLike_" + level) + 1);
                        countLikes++;
                    }
                    else
                        break;
                }
                StartCoroutine(PlayLikesAnimation());
            }
            else
            {
                endText.text = "You Lose!";
                // The rewarded button appears only on a loss with no pushes left, no reward used
                // yet and an ad ready.
                if (!rew && currPushes <= 0 && Advertisement.IsReady())
                {
                    rewardedBtn.SetActive(true);
                }
            }
            ptroller.gameLayer.SetActive(false);
            finish = true;
        }
    }

    IEnumerator PlayLikesAnimation()
    {
        for(int i = 0; i < countLikes; i++)
        {
            likes[i].SetActive(true);
            yield return new WaitForSeconds(0.3f);
        }
    }

    public void RewardAdPushes(int count)
    {
        endLayer.SetActive(false);
        rewardedBtn.SetActive(false);
        ptroller.gameLayer.SetActive(true);
        // Clearing finish lets End run again for the continued attempt.
        finish = false;
        pushBtn.SetActive(true);
        currPushes = count;
        rew = true;
        UpdateCountPushes();
    }

    public void OnPushDown()
    {
        push = true;
        StartCoroutine(ForceUpper());
    }

    public void OnPushUp()
    {
        // Before the cannon has fired, releasing the button fires it; after that, each release
        // spends a push.
        if (shot)
        {
            if (currPushes > 0)
            {
                OnPushBody(forceBar.fillAmount);
                asrs.PlayOneShot(aclips[1]);
                currPushes--;
                // After the last push the run ends as a loss in three seconds, unless End has
                // already run.
                if (currPushes == 0)
                {
                    pushBtn.SetActive(false);
                    StartCoroutine(LoseDelay());
                }
            }
        }
        else
        {
            cannon.OnShoot(forceBar.fillAmount);
        }
        UpdateCountPushes();

        push = false;
        // The bar is reset on every release, so each charge starts again from empty.
        forceBar.fillAmount = 0;
    }

    IEnumerator ForceUpper()
    {
        while (push)
        {
            // The fill rises by 1 per second of scaled time and stops at 1, so a full charge takes
            // one second.
            forceBar.fillAmount = Mathf.MoveTowards(forceBar.fillAmount, 1, Time.deltaTime);
            yield return null;
        }
    }

    IEnumerator LoseDelay()
    {
        yield return new WaitForSeconds(3);
        End(false);
    }

    /// <summary>
    /// Switches the pushed body to the one given and hands its transform to CameraController.
    /// </summary>
    public void GetBody(Rigidbody _r, GameObject _go)
    {
        playerBody = _go;
        playerRigid = _r;
        GetComponent<CameraController>().GetBody(_r.transform);
    }

    void UpdateCountPushes()
    {
        pushesText.text = currPushes.ToString();
    }
}
