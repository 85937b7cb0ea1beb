/// <summary>
/// The state of a gameplay round, read by the enemies and set by the pause and end panels.
/// </summary>
public enum GameState
{
    Gameplay, Paused, Completed, Failed,
}
