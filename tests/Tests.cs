/*
 * Drives the game through Program.Do text commands (click, hold, touch, wait) and checks scene
 * objects, UI text and the integers saved in PlayerPrefs. Each test starts from the constructor's
 * reset: saved values are cleared and the advertisement reports ready and finishing. Menu and Play
 * chain the usual route from the start screen into level 0, and Play can also spend pushes until
 * the loss screen. Tests run one at a time because PlayerPrefs, Advertisement and Engine keep
 * static state that every test shares.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class Tests
{
    /// <summary>
    /// xUnit builds a new instance for every test, so this reset runs before each one; without it,
    /// saved coins, likes and gifts would leak from one test into the next.
    /// </summary>
    public Tests()
    {
        PlayerPrefs.DeleteAll();
        Advertisement.ready = true;
        Advertisement.result = ShowResult.Finished;
    }

    /// <summary>
    /// Concatenates what each command printed, in order, so a test can compare a refusal message.
    /// </summary>
    static string Do(params string[] lines) => string.Concat(lines.Select(Program.Do));
    /// <summary>
    /// First throws when no object has the name, so a misspelt name fails the test instead of
    /// yielding null.
    /// </summary>
    static GameObject Obj(string name) => Engine.objects.First(o => o.name == name);
    static bool Shown(string name) => Program.Shown<Transform>(name) != null;
    static string Text(string name) => Obj(name).GetComponent<Text>().text;
    static bool Interactable(string name) => Obj(name).GetComponent<Button>().interactable;

    /// <summary>
    /// Four one-second holds of the push button, used to spend pushes before waiting for the end
    /// screen.
    /// </summary>
    static readonly string[] spend = Enumerable.Repeat("hold pushBtn 1", 4).ToArray();

    static void Menu()
    {
        Program.Start();
        Do("click startBtn", "wait 1");
    }

    /// <summary>
    /// With lose set, spends four pushes and waits 3 seconds, which the tests expect to end on "You
    /// Lose!".
    /// </summary>
    static PlayerController Play(bool lose = false)
    {
        Menu();
        Do("click changeLevelBtn", "click level0", "wait 0.5");
        if (lose)
            Do(spend.Append("wait 3").ToArray());
        return Object.FindObjectOfType<PlayerController>();
    }

    [Fact]
    public void MenuOpens()
    {
        PlayerPrefs.SetInt("LevelLike_0", 2);
        PlayerPrefs.SetInt("LevelLike_2", 1);
        PlayerPrefs.SetInt("Coin", 40);
        Program.Start();
        // Likes add up across levels: 2 + 1 = 3.
        Assert.Equal(("40", "3"), (Text("coinText"), Text("likeText")));
        Do("wait 0.5");
        Assert.True(Obj("logo").GetComponent<Animator>().GetBool("Open"));
        var likes = Engine.objects.Select(o => o.GetComponent<LevelSlotController>()).Where(s => s != null);
        // Level 1 has no stored key, so GetInt falls back to 0 and its slot shows no likes.
        Assert.Equal(new[] { 2, 0, 1 }, likes.Select(s => s.likes.Count(l => l.activeSelf)));
    }

    [Fact]
    public void CarouselSwapsCharacters()
    {
        Menu();
        Do("click nextCharBtn");
        // Character 1 is locked, so choosing a level stays disabled until it is bought.
        Assert.True(Shown("character1") && !Shown("character0") && Shown("lockObject") && !Interactable("changeLevelBtn"));
        Assert.Equal("100", Text("charPricesText"));
        Assert.True(Shown("ragdoll0(Clone)") || Shown("gift0(Clone)"));
        Do("wait 0.1", "click backCharBtn");
        Assert.True(Shown("character0") && !Shown("character1") && !Shown("lockObject"));
    }

    [Fact]
    public void BuyTakesThePrice()
    {
        PlayerPrefs.SetInt("Coin", 300);
        Menu();
        // Answering no closes the note without buying.
        Do("click nextCharBtn", "wait 0.1", "click buyCharBtn", "click noBtn");
        Assert.False(Shown("note"));
        Do("click buyCharBtn", "click yesBtn");
        // 300 coins minus character 1's price of 100 leaves 200, and Char_1 = 1 marks it owned.
        Assert.Equal((200, 1), (PlayerPrefs.GetInt("Coin"), PlayerPrefs.GetInt("Char_1")));
        Assert.True(!Shown("lockObject") && !Shown("buyCharBtn") && Interactable("changeLevelBtn"));
    }

    [Fact]
    public void GiftOnReturn()
    {
        PlayerPrefs.SetInt("Gift", 1);
        Menu();
        // The gift is consumed on arrival, setting Gift back to 0.
        Assert.True(Shown("confeti") && Shown("gift0(Clone)") && PlayerPrefs.GetInt("Gift") == 0);
    }

    [Fact]
    public void LevelChoiceLoadsTheGame()
    {
        Menu();
        Do("click changeLevelBtn", "click backBtn");
        Assert.True(!Shown("levelList") && Shown("characterLayer"));
        Do("click changeLevelBtn", "click level2", "wait 0.5");
        // The chosen character and level are saved as the game loads.
        Assert.Equal((0, 2), (PlayerPrefs.GetInt("Char"), PlayerPrefs.GetInt("Level")));
        Assert.True(Shown("level2(Clone)"));
    }

    [Fact]
    public void PlayToTheFinish()
    {
        // Stored likes only grow: 1 stored and 2 earned make 2.
        PlayerPrefs.SetInt("LevelLike_0", 1);
        PlayerController p = Play();
        Do("hold pushBtn 2");
        // The bar stops at 1: muzzle.forward * 20, 45 degrees up.
        Assert.Equal(14.14f, p.playerRigid.velocity.y, 2);
        Do("hold pushBtn 1", "touch coin", "touch coin", "touch finish", "wait 1");
        // The int cast truncates the vertical speed before it is compared with 174; both touched
        // coins are counted.
        Assert.Equal((174, 2, "You Win!", 2), ((int)p.playerRigid.velocity.y, p.coins, Text("endText"), PlayerPrefs.GetInt("LevelLike_0")));
        Assert.True(Shown("like1") && !Shown("like2"));
    }

    [Fact]
    public void LoseThenRewardedAd()
    {
        PlayerController p = Play(true);
        Assert.True(Text("endText") == "You Lose!" && Shown("rewardedBtn"));
        Do("click rewardedBtn");
        // A finished ad grants 5 pushes and hides the end layer.
        Assert.True(p.currPushes == 5 && Shown("pushBtn") && !Shown("endLayer"));
        // Eight holds outlast the five granted pushes, and the second loss no longer offers the
        // ad.
        Do(spend.Concat(spend).Append("wait 3").ToArray());
        Assert.True(Shown("endLayer") && !Shown("rewardedBtn"));
    }

    [Fact]
    public void PauseMenu()
    {
        Play();
        Do("click pauseBtn", "click menuBtn", "click noBtn");
        // Refusing to leave keeps the game paused, with time stopped and the music silent.
        Assert.True(Time.timeScale == 0 && !Obj("mainTheme").GetComponent<AudioSource>().isPlaying && Shown("pauseBtns"));
        Do("click playBtn", "hold pushBtn 1", "click pauseBtn", "click restartBtn", "click yesBtn", "wait 0.5");
        // Restart reloads Game with a new player that has not shot, and time runs again.
        Assert.True(Time.timeScale == 1 && Engine.scene == "Game" && !Object.FindObjectOfType<PlayerController>().shot);
        Do("click pauseBtn", "click menuBtn", "click yesBtn", "wait 0.5");
        Assert.True(Engine.scene == "Menu" && PlayerPrefs.GetInt("Gift") == 1);
    }

    [Fact]
    public void LevelDressing()
    {
        Play();
        Assert.True(Obj("level0(Clone)").transform.eulerAngles.y % 90 == 0 && Shown("wall0"));
        Transform coin = Program.Shown<Transform>("coin");
        float z = coin.eulerAngles.z;
        Do("wait 1");
        // The coin turns 90 degrees in one second; % 360 keeps the expectation in range, e.g. z =
        // 300 gives 390 % 360 = 30.
        Assert.Equal((z + 90) % 360, coin.eulerAngles.z, 1);
    }

    [Fact]
    public void EndRunsOnceAndLowScoreGivesNoLike()
    {
        Play();
        // Finishing after four pushes with no coins still wins, but earns no like and saves none.
        Do(spend.Append("touch finish").Append("wait 3").ToArray());
        Assert.True(Text("endText") == "You Win!" && !Shown("rewardedBtn") && !Shown("like0"));
        Assert.Equal(0, PlayerPrefs.GetInt("LevelLike_0"));
    }

    [Fact]
    public void SkippedOrFailedAdGivesNoPushes()
    {
        // Both results run in one test, so the constructor's reset happens once; each Play
        // restarts the program over the same saved values.
        foreach (ShowResult result in new[] { ShowResult.Skipped, ShowResult.Failed })
        {
            Advertisement.result = result;
            PlayerController p = Play(true);
            Do("click rewardedBtn");
            // No pushes are granted and the button stays, so the ad can be tried again.
            Assert.True(p.currPushes == 0 && Shown("rewardedBtn"));
        }
    }

    [Fact]
    public void NoAdReadyGivesNoGiftNorRewardedButton()
    {
        Advertisement.ready = false;
        PlayerPrefs.SetInt("Gift", 1);
        Play(true);
        // With no ad ready, the pending gift is left at 1 and the loss offers no rewarded button.
        Assert.True(PlayerPrefs.GetInt("Gift") == 1 && Text("endText") == "You Lose!" && !Shown("rewardedBtn"));
        Do("click endMenuBtn", "wait 0.5");
        Assert.Equal("Menu", Engine.scene);
    }

    [Fact]
    public void CarouselRefusesAtTheEndsAndWithoutCoins()
    {
        PlayerPrefs.SetInt("Coin", 100);
        Menu();
        Assert.Equal("backCharBtn is not interactable\n", Do("click backCharBtn"));
        Do("click nextCharBtn", "wait 0.1");
        // Exactly 100 coins afford character 1's price of 100.
        Assert.True(Interactable("buyCharBtn"));
        Do("click nextCharBtn", "wait 0.1");
        Assert.Equal("buyCharBtn is not interactable\n", Do("click buyCharBtn"));
        Do("click nextCharBtn", "wait 0.1");
        // After three steps the carousel is at its last character, so next is refused.
        Assert.Equal("nextCharBtn is not interactable\n", Do("click nextCharBtn"));
    }
}
