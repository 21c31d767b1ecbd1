/*
 * Builds the four bus-game scenes: Loading, ModeSelection, BusSelection and BusLevel. Scenes.Build
 * clears OnClick before calling one of them. Each method makes objects with the shared Obj, Add,
 * Panel, Label and Btn helpers and hands them to the scene's scripts through public fields, so
 * every object a script reads exists before the first frame. No button here is entered in OnClick,
 * so Host.Tap never refuses a tap in these scenes for a hidden or non-interactable button.
 */
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static void BuildLoading()
    {
        var loader = Add<AssetsLoadingScript>("AssetsLoadingScript");
        loader.Instructions = new[] { "Drag the guard to keep the balloon safe", "Collect coins on the way", "Buy new shapes in the store" };
        loader.ShowText = Label("ShowText");
        loader.FillBar = Add<Image>("FillBar");
        // The bar starts empty at fill 0.
        loader.FillBar.fillAmount = 0;
        // The tap-to-play script sits on an active button object of its own name, and no loader
        // field set here refers to it.
        Btn("TaptoPlayScript").AddComponent<TaptoPlayScript>();
    }

    static void BuildModeSelection()
    {
        Add<ModeSelection>("ModeSelection");
        Btn("FreeModeBtn");
        Btn("ChallengeBtn");
    }

    static void BuildBusSelection()
    {
        var cam = Obj("Main Camera");
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        var bs = Add<BusSelection>("BusSelection");
        bs.buses = new GameObject[5];
        bs.specs = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            bs.buses[i] = Obj("Bus" + (i + 1));
            // Buses stand 20 units apart along x, so Bus3 (i = 2) sits at x 40.
            bs.buses[i].transform.position = new Vector3(i * 20, 0, 0);
            bs.buses[i].AddComponent<SpriteRenderer>().sprite = Art("bus" + (i + 1));
            // Only the first spec panel starts shown, because Panel's active flag is true just for
            // i == 0.
            bs.specs[i] = Panel("Specs" + (i + 1), null, i == 0);
        }
        // Prices line up with the bus index, and the first bus costs 0.
        bs.prices = new[] { 0, 500, 1000, 2000, 5000 };
        bs.cameraOffset = new Vector3(0, 3, 0);
        bs.lockImage = Panel("lockImage");
        bs.buyButton = Btn("buyButton", null, false);
        bs.totalEarning = Label("totalEarning");
        bs.price = Label("price");
        bs.leftButton = Btn("leftButton");
        bs.RightButton = Btn("RightButton");
        bs.PlayBtn = Btn("PlayBtn", null, false);
        Btn("BackBtn");
        bs.loading = Panel("loading");
        // The slider is a child of the loading panel, which Panel creates inactive, so the slider
        // stays hidden until that panel is shown.
        bs.FillBar = Add<Slider>("FillBar", bs.loading);
    }

    static void BuildBusLevel()
    {
        var lm = Add<LevelManager>("LevelManager");
        lm.usingBusSelection = true;
        lm.PlayerMain = Obj("PlayerMain");
        for (int i = 1; i <= 5; i++) Obj("Vehicle" + i, lm.PlayerMain).AddComponent<SpriteRenderer>().sprite = Art("bus" + i);
        lm.Levels = new Level_Data[2];
        for (int i = 0; i < 2; i++)
        {
            var level = Obj("Level" + (i + 1), null, false);
            var spawn = Obj("SpawnPoint", level);
            spawn.transform.position = new Vector3(10 * (i + 1), -5 * (i + 1), 0);
            // Objective is 1 for Level1 and 2 for Level2, matching the one and two passengers in
            // the instructions below. The spawn points sit at (10, -5) and (20, -10).
            lm.Levels[i] = new Level_Data { LevelObject = level, SpawnPoint = spawn.transform, Objective = i + 1 };
        }
        // Only the first level is timed, for 20 seconds, which is the "00:20" that the hidden
        // Timer label starts with.
        lm.Levels[0].isTimeBased = true;
        lm.Levels[0].LevelTime = 20;
        lm.Levels[0].Instruction = "Pick up the passenger in 20 seconds";
        lm.Levels[1].Instruction = "Drop both passengers at the station";

        var dialogue = Panel("Dialogue");
        var loading = Panel("LoadingScreen");
        var timer = Label("Timer", null, "00:20");
        timer.gameObject.SetActive(false);
        lm.Game_Elements = new Game_Dialogues
        {
            Dialogue = dialogue,
            Dialouge_Text = Label("Dialouge_Text", dialogue),
            LevelComplete = Panel("LevelComplete", dialogue),
            GameComplete = Panel("GameComplete", dialogue),
            LevelFailed = Panel("LevelFailed", dialogue),
            Pause = Panel("Pause", dialogue),
            Instruction = Panel("Instruction", dialogue),
            LevelComplete_Text = "Level Complete",
            GameComplete_Text = "All levels done!",
            LevelFailed_Text = "Level Failed",
            Pause_Text = "Paused",
            Next_Btn = Btn("Next_Btn", dialogue, false),
            Menu_Btn = Btn("Menu_Btn", dialogue, false),
            Restart_Btn = Btn("Restart_Btn", dialogue, false),
            Resume_Btn = Btn("Resume_Btn", dialogue, false),
            CloseBtn = Btn("CloseBtn", dialogue, false),
            Timer = timer.gameObject,
            Timer_txt = timer,
            LoadingScreen = loading,
            FillBar = Add<Slider>("FillBar", loading),
        };
        Btn("PauseBtn");

        var fx = Add<AudioSource>("FX");
        lm.SFX_Elements = new SFX_Objects
        {
            Background_SFX = Add<AudioSource>("Background_SFX").gameObject,
            CoundDownSFX = Add<AudioSource>("CoundDownSFX", null, false).gameObject,
            FXAudioSource = fx,
            LevelCompleteSFX = new AudioClip { name = "LevelComplete" },
            LevelFailedSFX = new AudioClip { name = "LevelFailed" },
        };
        Add<InputManager>("InputManager");
    }
}
