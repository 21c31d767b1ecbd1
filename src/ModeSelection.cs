using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Routes the mode buttons to scenes by name, so those names must be in the build settings.
/// </summary>
public class ModeSelection : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void OnModeFreeClick()
    {
        GameManager.Instance.IsFreeMode = true;
        SceneManager.LoadScene("FreeMode");
    }
    public void OnModeChallangeClick()
    {
        GameManager.Instance.IsFreeMode = false;
        SceneManager.LoadScene("LevelSelect");
    }
}
