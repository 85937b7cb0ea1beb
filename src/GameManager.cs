using UnityEngine;
using lansaLor;

/// <summary>
/// Holds the round's state and the level being played.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager instance;
    public GameState gameState;

    Level currentLevel;

    void Awake()
    {
        instance = this;
    }

    public void setCurrentLevel(Level level)
    {
        currentLevel = level;
    }
}
