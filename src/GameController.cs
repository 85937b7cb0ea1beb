/*
 * Runs one gameplay round from StartGame until it is won or failed. After StartGame, Update pushes
 * the player's hit points to the health bar each frame and fails the round when they reach 0. Each
 * kill reported to EnemyDied is routed one of two ways. For a task-by-task level it goes to
 * TaskAccomplished, which advances through levelMeta.levelTaskByTask. For any other level it
 * raises counters that are checked against the level's kill conditions. The round state is shared
 * through GameManager.instance.gameState, which LevelWon checks so the round ends only once.
 */
using UnityEngine;

/// <summary>
/// Runs the level's goals: counts kills against the conditions of a LevelWithConditions level, or
/// walks through the tasks of a LevelTaskByTask level, and ends the round when they are met or the
/// player's hit points run out.
/// </summary>
public class GameController : MonoBehaviour
{
    public static GameController instance;

    public LevelMeta levelMeta;
    public UiController uiController;
    public GameplayController gameplayController;
    public GunDataManager gunDataManager;
    public FPSPlayer player;

    /// <summary>
    /// These counters and the task position are never reset in this class, so they hold for the
    /// life of the component.
    /// </summary>
    int kills;
    int headShotKills;
    int specificGunKills;
    int grenadeKills;
    int nextMovePoint;

    int currentTask;
    int taskProgress;

    bool isGameRunning;

    void Awake()
    {
        instance = this;
    }

    void Update()
    {
        // Nothing happens until StartGame has set isGameRunning.
        if (!isGameRunning)
        {
            return;
        }

        gameplayController.SetPlayerHealth(player.hitPoints);
        if (player.hitPoints <= 0)
        {
            // Clearing the flag first means LevelFailed is raised only once, even though hit
            // points stay at 0 on later frames.
            isGameRunning = false;
            GameManager.instance.gameState = GameState.Failed;
            gameplayController.LevelFailed();
        }
    }

    public void StartGame()
    {
        GameManager.instance.gameState = GameState.Gameplay;
        isGameRunning = true;
        uiController.SetGameUi(true);

        // Only task-by-task levels show a first task. Condition levels wait for EnemyDied.
        if (levelMeta.levelType == LevelMeta.LevelType.LevelTaskByTask)
        {
            BeginTask();
        }
    }

    public void SetPlayer(GameObject point)
    {
        player.transform.position = point.transform.position;
        player.transform.rotation = point.transform.rotation;
    }

    public void SetPlayerGun(int index)
    {
        WeaponBehavior weapon = player.GetComponent<PlayerWeapons>().weaponOrder[index].GetComponent<WeaponBehavior>();
        gunDataManager.setWeapon(index, weapon.maxAmmo);
    }

    public void EnemyDied(string hitPoint, bool isGrenadeKill, bool isHeadShot)
    {
        if (isHeadShot)
        {
            uiController.ShowHeadShotEffect();
        }

        if (levelMeta.levelType == LevelMeta.LevelType.LevelTaskByTask)
        {
            // Every kill is offered as KillEnemies, and head shots and grenade kills are offered
            // as well. A call that does not match the current task is ignored. If one call
            // completes a task, the next call is checked against the following task, so a single
            // head-shot kill can finish a kill task and also count toward a head-shot task that
            // comes right after it.
            TaskAccomplished(LevelMeta.TypeOfTask.KillEnemies, 1);
            if (isHeadShot)
            {
                TaskAccomplished(LevelMeta.TypeOfTask.KillEnemyWithHeadShot, 1);
            }
            if (isGrenadeKill)
            {
                TaskAccomplished(LevelMeta.TypeOfTask.KillEnemyWithGrenade, 1);
            }
            return;
        }

        kills++;
        if (isHeadShot)
        {
            headShotKills++;
        }
        if (isGrenadeKill)
        {
            grenadeKills++;
        }
        // The specific-gun kill compares the player's current weapon slot index with
        // levelMeta.specificGunIndex.
        if (player.GetComponent<PlayerWeapons>().currentWeapon == levelMeta.specificGunIndex)
        {
            specificGunKills++;
        }

        // Each entry of KillCountIndexWise is the kill count after which the player is moved to
        // the MovementsPoints entry of the same index.
        if (levelMeta.PointToPointMove && nextMovePoint < levelMeta.KillCountIndexWise.Length && kills >= levelMeta.KillCountIndexWise[nextMovePoint])
        {
            SetPlayer(levelMeta.MovementsPoints[nextMovePoint]);
            nextMovePoint++;
        }

        // Every enabled condition must hold together. For example, with totalEnemies 2 and a
        // head-shot count of 1, two kills with no head shot do not win.
        if (kills >= levelMeta.totalEnemies
            && (!levelMeta.HeadShotStatus || headShotKills >= levelMeta.headShotEnemiesCount)
            && (!levelMeta.SpecificGunStatus || specificGunKills >= levelMeta.specificGunKillCount)
            && (!levelMeta.GrenadeStatus || grenadeKills >= levelMeta.grenadeKillCount))
        {
            LevelWon();
        }
    }

    public void TaskAccomplished(LevelMeta.TypeOfTask task, int amount)
    {
        // Calls made after the last task, or on a level that is not task by task, are ignored.
        if (levelMeta.levelType != LevelMeta.LevelType.LevelTaskByTask || currentTask >= levelMeta.levelTaskByTask.Count)
        {
            return;
        }

        LevelMeta.LevelTaskByTask levelTask = levelMeta.levelTaskByTask[currentTask];
        if (levelTask.taskType != task)
        {
            return;
        }

        // An incremental task finishes when progress reaches taskAmount. With an amount of 2, the
        // first kill shows "Kill the terrorists 1/2" and returns. A task that is not incremental
        // finishes on the first matching call, whatever the amount.
        if (levelTask.isIncremental)
        {
            taskProgress += amount;
            uiController.SetTaskUI(levelTask.taskNumber + " " + taskProgress + "/" + levelTask.taskAmount);
            if (taskProgress < levelTask.taskAmount)
            {
                return;
            }
        }

        if (levelTask.objectsToDisable)
        {
            levelTask.objectsToDisable.SetActive(false);
        }
        currentTask++;
        // Progress restarts at 0, so the next task does not inherit leftover counts.
        taskProgress = 0;

        if (currentTask < levelMeta.levelTaskByTask.Count)
        {
            BeginTask();
        }
        else
        {
            LevelWon();
        }
    }

    void BeginTask()
    {
        LevelMeta.LevelTaskByTask levelTask = levelMeta.levelTaskByTask[currentTask];
        if (levelTask.objectsToEnable)
        {
            levelTask.objectsToEnable.SetActive(true);
        }
        uiController.SetTaskUI(levelTask.taskNumber);
    }

    void LevelWon()
    {
        // This guard keeps a round that already failed, or was already won, from being completed
        // again.
        if (GameManager.instance.gameState == GameState.Completed || GameManager.instance.gameState == GameState.Failed)
        {
            return;
        }
        isGameRunning = false;
        GameManager.instance.gameState = GameState.Completed;
        gameplayController.LevelCompleted();
    }
}
