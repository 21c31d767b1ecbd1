using UnityEngine;

/// <summary>
/// One level of LevelManager: its object, spawn point, goal, time and instruction text.
/// </summary>
[System.Serializable]
public class Level_Data
{
    public GameObject LevelObject;
    public Transform SpawnPoint;
    public int Objective;
    public bool isTimeBased;
    public float LevelTime;
    public string Instruction;
}
