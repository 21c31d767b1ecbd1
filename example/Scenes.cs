// The scenes, built as their scene files would hold them: the objects and fields that their
// scripts read, named as the scripts look them up, each script's object named after the script.
// Art is a blank placeholder.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>In the order the scripts' indices imply; the last four are opened by name.</summary>
    public static readonly string[] BuildList =
    {
        "MainMenu", "LevelSelect", "FreeMode", "Level1", "Level2", "Level3", "Level4", "Level5", "Level6", "Level7",
        "Level8", "Level9", "Level10", "Store", "Loading", "ModeSelection", "BusSelection", "BusLevel",
    };

    /// <summary>The scene's buttons by the call their OnClick makes, such as "LevelSelect.PlayLevel 3".</summary>
    public static readonly Dictionary<string, Button> OnClick = new Dictionary<string, Button>();

    public static void Build(string name)
    {
        OnClick.Clear();
        switch (name)
        {
            case "MainMenu": BuildMainMenu(); break;
            case "LevelSelect": BuildLevelSelect(); break;
            case "Store": BuildStore(); break;
            case "Loading": BuildLoading(); break;
            case "ModeSelection": BuildModeSelection(); break;
            case "BusSelection": BuildBusSelection(); break;
            case "BusLevel": BuildBusLevel(); break;
            default: BuildPlay(name); break;
        }
    }

    static GameObject Obj(string name, GameObject parent = null, bool active = true)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.parent = parent.transform;
        go.SetActive(active);
        return go;
    }

    static T Add<T>(string name, GameObject parent = null, bool active = true) where T : Component => Obj(name, parent, active).AddComponent<T>();

    /// <summary>A UI panel: it shows as an image.</summary>
    static GameObject Panel(string name, GameObject parent = null, bool active = false)
    {
        var go = Obj(name, parent, active);
        go.AddComponent<Image>();
        return go;
    }

    static Text Label(string name, GameObject parent = null, string text = "")
    {
        var label = Add<Text>(name, parent);
        label.text = text;
        return label;
    }

    static GameObject Btn(string name, GameObject parent = null, bool active = true)
    {
        var go = Obj(name, parent, active);
        go.AddComponent<Button>();
        return go;
    }

    static Sprite Art(string name) => new Sprite { name = name };
}
