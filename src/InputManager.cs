/*
 * Singleton accessor that finds an InputManager in the scene on first use and caches it, logging
 * an error when there is none.
 */
using UnityEngine;
public class InputManager : MonoBehaviour
{
    private static InputManager _instance;
    public string currentInput;
    public static InputManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<InputManager>();
            }
            if (_instance == null)
                Debug.LogError("Go Sam Go");
            return _instance;
        }
    }
}
