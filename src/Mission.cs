/*
 * Serializable data for each mission: its root object, objects to show or hide, and its levels,
 * each with the same three object slots that MissionHandler toggles.
 */
using UnityEngine;

[System.Serializable]
public class Mission
{
    public string Name;
    public GameObject MissionGame;    
    public GameObject ActiveObjects;
    public GameObject DeactiveObjects;
    
    public Level[] Levels;
}

[System.Serializable]
public class Level
{
    public string Name;
    public GameObject LevelGame;
    public GameObject ActiveObjects;
    public GameObject DeactiveObjects;
}
