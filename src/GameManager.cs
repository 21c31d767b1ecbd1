/// <summary>
/// Session state shared across scenes; not saved. Made on first use.
/// </summary>
public class GameManager
{
    private static GameManager instance;
    public static GameManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameManager();
            }
            return instance;
        }
    }

    public int CurrentLevel;
    // 1 when a menu picked the level.
    public int SessionStatus;
    // "Loose" when the level is lost, null while playing.
    public string GameStatus;
    public bool IsFreeMode;
    // True until the first free-mode entry shows the tutorial.
    public bool isFirstTime = true;
    public bool IsGameStart;
    // Set by the unlock-levels purchase, cleared by LevelSelect.
    public bool unlockLevel;
    // 1-based store choices.
    public int selectedShape = 1;
    public int selectedGuard = 1;
    public string leaderBoardID = "leaderboard_best_score";
}
