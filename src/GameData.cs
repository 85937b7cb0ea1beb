/*
 * Keeps one persistent holder of the mission table and looks up missions and their levels by
 * zero-based index.
 */
using UnityEngine;

public class GameData : MonoBehaviour
{
    public static GameData Instance = null;
    public lansaLor.Mission[] Missions;


    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            // A later copy destroys its own object, so Instance keeps pointing at the first one.
            Destroy(gameObject);
        }
        DontDestroyOnLoad(this);
    }

    public lansaLor.Level getSelectedLevel(int _missionNumber, int _levelNumber)
    {
        return Missions[_missionNumber].Levels[_levelNumber];
    }

    public lansaLor.Mission getSelectedMission(int _missionNumber)
    {
        return Missions[_missionNumber];
    }

}
