using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TaptoPlayScript : MonoBehaviour
{

    /*-----Load Home Scene at the start------*/
    public void LoadMenuScene()
    {
        // Loads by name, so a scene called "MainMenu" must be in the build.
        SceneManager.LoadScene("MainMenu");
    }

  
}
