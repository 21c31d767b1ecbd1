using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The dialog, its panels, buttons and texts, and the timer and loading bar that LevelManager
/// shows.
/// </summary>
[System.Serializable]
public class Game_Dialogues
{
    public GameObject Dialogue;
    public Text Dialouge_Text;
    public GameObject LevelComplete;
    public GameObject GameComplete;
    public GameObject LevelFailed;
    public GameObject Pause;
    public GameObject Instruction;
    public string LevelComplete_Text;
    public string GameComplete_Text;
    public string LevelFailed_Text;
    public string Pause_Text;
    public GameObject Next_Btn;
    public GameObject Menu_Btn;
    public GameObject Restart_Btn;
    public GameObject Resume_Btn;
    public GameObject CloseBtn;
    public GameObject Timer;
    public Text Timer_txt;
    public GameObject LoadingScreen;
    public Slider FillBar;
}
