// The host's part: the Menu and Game scenes as the editor would hold them, and the animation clips
// that drive the scripts. Objects are named after the fields they fill; prefabs are held hidden.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Engine.Load calls this with the scene's name; any name other than Menu builds the Game.
    /// </summary>
    public static void Build(string scene)
    {
        if (scene == "Menu")
            Menu();
        else
            Game();
    }

    /// <summary>
    /// The GameObject constructor already adds the object to Engine.objects, so everything made
    /// here belongs to the loaded scene; only z is set, and a parent does not move it.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, bool shown = true, float z = 0)
    {
        var o = new GameObject(name);
        o.transform.SetParent(parent?.transform);
        o.transform.position = new Vector3(0, 0, z);
        o.SetActive(shown);
        return o;
    }

    static T Add<T>(string name, GameObject parent = null, bool shown = true) where T : Component, new()
    {
        return Make(name, parent, shown).AddComponent<T>();
    }

    static Button Click(string name, GameObject parent, Action onClick, bool shown = true)
    {
        Button b = Add<Button>(name, parent, shown);
        b.onClick = onClick;
        return b;
    }

    /// <summary>
    /// Objects are named with their index, as in gift0 or ragdoll3, and all start hidden; fill gets
    /// each object and its index.
    /// </summary>
    static GameObject[] Many(string name, int count, GameObject parent = null, Action<GameObject, int> fill = null)
    {
        return Enumerable.Range(0, count).Select(i =>
        {
            GameObject o = Make(name + i, parent, false);
            fill?.Invoke(o, i);
            return o;
        }).ToArray();
    }

    /// <summary>
    /// Several clips may share one host, each mirroring its own parameter of the same Animator onto
    /// its own panel.
    /// </summary>
    static void Clip(GameObject host, Animator anim, string param, GameObject panel)
    {
        Clip c = host.AddComponent<Clip>();
        (c.anim, c.param, c.panel) = (anim, param, panel);
    }

    static void Menu()
    {
        MenuController m = Add<MenuController>("menu");
        m.gameObject.AddComponent<AudioSource>();
        Animator anim = m.gameObject.AddComponent<Animator>();
        m.aclips = new[] { new AudioClip(), new AudioClip(), new AudioClip() };
        m.logo = Add<Animator>("logo");
        m.coinText = Add<Text>("coinText");
        m.likeText = Add<Text>("likeText");
        m.spawner = Make("spawner", z: 1).transform;
        m.confeti = Make("confeti", shown: false);
        m.wheel = Make("wheel", shown: false);
        // A single gift, marked as a gift, that spins at a speed of 90.
        m.gifts = Many("gift", 1, fill: (g, i) =>
        {
            Rotator r = g.AddComponent<Rotator>();
            (r.gift, r.speed) = (true, 90);
        });
        m.ragdolls = Many("ragdoll", 4);
        m.characters = Many("character", 4);
        // Four false entries, one per character, matching the four ragdolls, characters and
        // prices.
        m.lockedChar = new bool[4];
        m.charPrices = new[] { 0, 100, 250, 500 };
        // startDoor and door share z = -2 and endDoor sits at 0; DoorClips compares positions
        // exactly, so the door has to land on z = 0 itself, not just near it.
        m.startDoor = Make("startDoor", z: -2).transform;
        m.endDoor = Make("endDoor").transform;
        m.door = Make("door", z: -2);
        m.door.AddComponent<Animator>();
        m.door.AddComponent<DoorClips>().menu = m;
        m.lockObject = Make("lockObject", shown: false);
        // startBtn is shown at first, and backBtn waits hidden.
        m.startBtn = Click("startBtn", null, m.OnChangeCharacter).gameObject;
        m.backBtn = Click("backBtn", null, m.OnBackToCharacter, false).gameObject;

        // Its buttons are shown themselves but not in the hierarchy while the layer is hidden, so
        // click finds none of them until the layer is shown.
        m.characterLayer = Make("characterLayer", shown: false);
        m.nextCharBtn = Click("nextCharBtn", m.characterLayer, m.OnNextC);
        m.backCharBtn = Click("backCharBtn", m.characterLayer, m.OnBackC);
        // This starts hidden; the price text is its child, so the text shows only with the button.
        m.buyCharBtn = Click("buyCharBtn", m.characterLayer, m.OnBuyCharacter, false).gameObject;
        m.charPricesText = Add<Text>("charPricesText", m.buyCharBtn);
        m.changeLevelBtn = Click("changeLevelBtn", m.characterLayer, m.OnChangeLevel);

        // The note slides in while the menu's "Note" is set.
        GameObject note = Make("note", shown: false);
        // The menu's own Animator drives both the note and, below, the level list.
        Clip(m.gameObject, anim, "Note", note);
        m.notsText = Add<Text>("notsText", note);
        m.ntsButtons = Make("ntsButtons", note);
        Click("yesBtn", m.ntsButtons, m.BuyCharacter);
        Click("noBtn", m.ntsButtons, m.HideNote);
        m.notsCloseBtn = Click("notsCloseBtn", note, m.HideNote).gameObject;

        // The level list is a child of the menu, on screen while "OpenLevel" is set.
        GameObject list = Make("levelList", m.gameObject);
        // The list starts shown, as a child of the shown menu; the clip hides it on the first
        // Update while OpenLevel is unset.
        Clip(m.gameObject, anim, "OpenLevel", list);
        for (int i = 0; i < 3; i++)
        {
            // Each pass takes its own copy because the for loop shares i, so lambdas closing over
            // i would all see 3 after the loop.
            int id = i;
            LevelSlotController slot = Click("level" + i, list, () => m.OnStartLevel(id)).gameObject.AddComponent<LevelSlotController>();
            slot.id = i;
            // Each slot holds three hidden likes, like0 to like2, for LevelSlotController to show.
            slot.likes = Many("like", 3, slot.gameObject);
        }
    }

    static void Game()
    {
        PauseController pause = Add<PauseController>("pause");
        pause.gameObject.AddComponent<AudioSource>();
        Animator anim = pause.gameObject.AddComponent<Animator>();
        pause.mainTheme = Add<AudioSource>("mainTheme");
        // The theme plays from the start, so State reports mainTheme.playing as True.
        pause.mainTheme.Play();

        PlayerController p = Add<PlayerController>("camera");
        // The camera sits at (0, 5, -10), above and behind the cannon at the origin.
        p.transform.position = new Vector3(0, 5, -10);
        p.gameObject.AddComponent<AudioSource>();
        p.gameObject.AddComponent<CameraController>();
        p.aclips = new[] { new AudioClip(), new AudioClip() };
        // The player and the pause controller hold references to each other.
        p.ptroller = pause;
        pause.ptroller = p;

        p.cannon = Add<CannonController>("cannon");
        p.cannon.player = p;
        p.cannon.power = 20;
        p.cannon.muzzle = Make("muzzle", p.cannon.gameObject).transform;
        // Transform.forward turns x = 315 degrees into about (0, 0.71, 0.71), up and ahead at 45
        // degrees; with power 20 and a full bar the impulse gives a velocity of about (0, 14.14,
        // 14.14).
        p.cannon.muzzle.eulerAngles = new Vector3(315, 0, 0);
        // Hidden templates, each with a Rigidbody for the impulse and a Collider for touch; the
        // cannon copies one of them by the Char pref.
        p.cannon.bodies = Many("body", 4, fill: (b, i) =>
        {
            b.AddComponent<Rigidbody>();
            b.AddComponent<Collider>();
        });

        p.levels = Many("level", 3, fill: (l, i) =>
        {
            LevelSettings s = l.AddComponent<LevelSettings>();
            // Thresholds rise by 100 per level: level0 gets 300, 500 and 700, level2 gets 500, 700
            // and 900, and level i gets 3 + i pushes.
            s.scores = new[] { 300 + 100 * i, 500 + 100 * i, 700 + 100 * i };
            s.pushCount = 3 + i;
            l.AddComponent<RandomLevelRotation>().walls = Many("wall", 2, l);
            // The finish at z 20 and the coins at z 8 and 14 are children of a hidden level, so
            // they show only with it.
            Make("finish", l, z: 20).AddComponent<Finish>();
            foreach (int z in new[] { 8, 14 })
            {
                GameObject coin = Make("coin", l, z: z);
                coin.AddComponent<Coin>();
                coin.AddComponent<Rotator>().speed = 90;
            }
        });

        pause.gameLayer = Make("gameLayer");
        p.forceBar = Add<Image>("forceBar", pause.gameLayer);
        p.pushesText = Add<Text>("pushesText", pause.gameLayer);
        // Held, not clicked: OnPushDown on press, OnPushUp on release.
        p.pushBtn = Add<Button>("pushBtn", pause.gameLayer).gameObject;
        // pauseBtn sits under gameLayer with pushBtn, which was added with no onClick, so only
        // hold reaches pushBtn.
        Click("pauseBtn", pause.gameLayer, pause.OnPause);

        // The pause panel slides in while "Pause" is set.
        GameObject panel = Make("pausePanel", shown: false);
        Clip(pause.gameObject, anim, "Pause", panel);
        pause.pauseText = Add<Text>("pauseText", panel);
        pause.pauseBtns = Make("pauseBtns", panel);
        Click("menuBtn", pause.pauseBtns, pause.MenuBtn);
        Click("restartBtn", pause.pauseBtns, pause.RestartBtn);
        Click("playBtn", pause.pauseBtns, pause.PlayBtn);
        // Yes and no start hidden; their names repeat the menu's, but Load clears the Menu's
        // objects before Game is built.
        pause.ynBtns = Make("ynBtns", panel, false);
        Click("yesBtn", pause.ynBtns, pause.YesBtn);
        Click("noBtn", pause.ynBtns, pause.NoBtn);

        // The end screen and its likes layer start hidden, and so does rewardedBtn below.
        p.endLayer = Make("endLayer", shown: false);
        p.endText = Add<Text>("endText", p.endLayer);
        p.likesLayer = Make("likesLayer", p.endLayer, false);
        p.likes = Many("like", 3, p.likesLayer);
        // The end buttons call PauseController's OnMenu and OnRestart, not the pause panel's
        // MenuBtn and RestartBtn.
        Click("endMenuBtn", p.endLayer, pause.OnMenu);
        Click("endRestartBtn", p.endLayer, pause.OnRestart);
        p.rewardedBtn = Click("rewardedBtn", p.endLayer, pause.ShowRewardedAd, false).gameObject;
    }
}

/// <summary>A clip of the host's: the panel is on screen while the parameter is set.</summary>
public class Clip : MonoBehaviour
{
    public Animator anim;
    public string param;
    public GameObject panel;

    void Update()
    {
        // This runs on every Update, so the panel follows the parameter within a frame, and a
        // parameter set by a trigger keeps the panel shown.
        panel.SetActive(anim.GetBool(param));
    }
}

/// <summary>The door's clips, the host's: closing calls ChangeCharacter; open at endDoor, a pick.</summary>
public class DoorClips : MonoBehaviour
{
    public MenuController menu;

    void Update()
    {
        // close is tested first, and the stub Animator keeps a trigger set, so ChangeCharacter
        // runs on every Update while close reads set; a pick is allowed only while close is unset
        // and the door sits exactly at endDoor.
        if (GetComponent<Animator>().GetBool("close"))
            menu.ChangeCharacter();
        else if (transform.position == menu.endDoor.position)
            menu.canPickChar = true;
    }
}
