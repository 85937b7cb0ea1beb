/*
 * Runs the gameplay scene and checks what a player would meet: the objective, the starting gun,
 * enemy patrol and attack, level goals, task order, rewards, failure, pause and the buttons that
 * leave a level. Most tests start from Play.Level, which has already closed the objective and
 * waited for the starting gun. A few use Play.Gameplay to look at the state before that. The tests
 * move time forward with Engine.Run and Engine.Frame, so each timed check brackets the moment
 * something happens. Results are read from GameManager's state, PlayerPrefs, named objects and
 * output captured by Play.Output.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameplayTests
{
    /// <summary>
    /// Looked up by name on every use rather than kept, since each test loads its scene anew.
    /// </summary>
    static FPSPlayer Player { get { return Play.Get<FPSPlayer>("Player"); } }

    static GameState State { get { return GameManager.instance.gameState; } }

    [Fact]
    public void ObjectivePanelShowsTheLevelAndClosingStartsTheGame()
    {
        Play.Gameplay(1);
        Assert.Equal("Find the knife, then kill two terrorists.", Play.Text("ObjectiveText"));
        Assert.Equal("150", Play.Text("ObjectiveReward"));
        // Forced to Paused first, so the Gameplay asserted next can only come from the close
        // button.
        GameManager.instance.gameState = GameState.Paused;
        Play.Click("ObjectiveCloseBtn");
        Assert.Equal(GameState.Gameplay, State);
        Assert.True(Play.Active("TaskPanel"));
        Assert.False(Play.Active("ConditionsPanel"));
        // The panel is checked only 0.6 seconds after the click, so it may take that long to go
        // away.
        Engine.Run(0.6f);
        Assert.False(Play.Active("ObjectivePanel"));
    }

    [Fact]
    public void LevelPlacesThePlayerAndHandsOverTheStartingGun()
    {
        Play.Gameplay();
        PlayerWeapons weapons = Play.Get<PlayerWeapons>("Player");
        Assert.Equal(Vector3.zero, Player.transform.position);
        // The starting gun arrives between 1.5 and 2.1 seconds: slot 0 is still held at 1.5 s and
        // slot 2 by 2.1 s, with an empty clip and 60 in reserve. This is why Play.Level waits 2.1
        // seconds.
        Engine.Run(1.5f);
        Assert.Equal(0, weapons.currentWeapon);
        Engine.Run(0.6f);
        Assert.Equal(2, weapons.currentWeapon);
        Assert.Equal(0, weapons.CurrentWeaponBehaviorComponent.bulletsLeft);
        Assert.Equal(60, weapons.CurrentWeaponBehaviorComponent.ammo);
    }

    /// <summary>
    /// Each row gives a gun choice, a specific-gun choice and the slots LevelMeta must report for
    /// them, for example FragGrenade3 in slot 12 and Sniper in slot 7.
    /// </summary>
    [Theory]
    [InlineData(LevelMeta.TotalGuns.Bow, LevelMeta.SpecificGunName.Katana, 8, 9)]
    [InlineData(LevelMeta.TotalGuns.Shield, LevelMeta.SpecificGunName.FlashLight, 13, 14)]
    [InlineData(LevelMeta.TotalGuns.FragGrenade3, LevelMeta.SpecificGunName.Sniper, 12, 7)]
    public void GunSlotsFollowTheWeaponOrderNotTheEnum(LevelMeta.TotalGuns gun, LevelMeta.SpecificGunName specific, int slot, int specificSlot)
    {
        Play.Fresh();
        GameObject level = new GameObject("Level");
        // Kept inactive while the fields are set, so LevelMeta's start-up code, which Unity defers
        // for inactive objects, sees these values when it runs on activation below.
        level.SetActive(false);
        LevelMeta meta = level.AddComponent<LevelMeta>();
        meta.totalGuns = gun;
        meta.isSpecificGunKill = true;
        meta.specificGunName = specific;
        level.SetActive(true);
        Assert.Equal(slot, meta.gunIndex);
        Assert.Equal(specificSlot, meta.specificGunIndex);
    }

    [Fact]
    public void EnemiesPatrolAndOnceHitShootThePlayer()
    {
        Play.Level(0);
        Vector3 idle = Play.Find("Enemy2").transform.position;
        Engine.Run(2f);
        Assert.True(Play.Find("Enemy1").transform.position.x > 0.5f);
        Assert.Equal(idle, Play.Find("Enemy2").transform.position);
        TerroristAI walker = Play.Get<TerroristAI>("Enemy1");
        walker.Stop();
        // One frame lets Stop take hold before the resting position is recorded.
        Engine.Frame(0.02f);
        Vector3 stopped = walker.transform.position;
        Engine.Run(1f);
        Assert.Equal(stopped, walker.transform.position);

        // A body hit on the idle Enemy2 alerts it and starts one of its three hit reactions.
        Play.Get<TerroristAI>("Enemy2").ApplyDamage(10f, Vector3.zero, "Body");
        Assert.True(Play.Get<TerroristAI>("Enemy2").isAlerted);
        AnimatorStateInfo reaction = Play.Get<Animator>("Enemy2").GetCurrentAnimatorStateInfo(0);
        Assert.True(reaction.IsName("Hitted_1") || reaction.IsName("Hitted_2") || reaction.IsName("Hitted_3"));
        Engine.Run(8f);
        Assert.True(Player.hitPoints < 100f);
        // The loss must be a whole number of 3.5-point shots, to three decimals. For example, 93
        // hit points left means 7 lost, which is two shots, and 7 % 3.5 is 0.
        Assert.Equal(0, (100f - Player.hitPoints) % 3.5f, 3);
    }

    [Fact]
    public void WalkerWrapsToItsFirstWaypoint()
    {
        Play.Level(0);
        TerroristAI walker = Play.Get<TerroristAI>("Enemy1");
        Engine.Run(5f);
        Assert.Equal(1, walker.indexOfPosition);
        Assert.True(walker.agent.remainingDistance < 0.5f);
        // Two seconds after reaching waypoint 1, the index has gone back to 0 rather than on, and
        // the destination is the first waypoint at (0, 0, 15).
        Engine.Run(2f);
        Assert.Equal(0, walker.indexOfPosition);
        Assert.Equal(new Vector3(0, 0, 15), walker.agent.destination);
    }

    [Fact]
    public void FollowerShootsOnlyWithinShootingDistance()
    {
        Play.Level(0);
        TerroristAI follower = Play.Get<TerroristAI>("Enemy1");
        follower.setAlert();
        Engine.Run(0.5f);
        // Half a second after setAlert, StateID is already above 1, yet no hit point is lost.
        Assert.Equal(100f, Player.hitPoints);
        Assert.True(follower.StateID > 1f);
        Engine.Run(6f);
        Assert.True(Vector3.Distance(follower.transform.position, Player.transform.position) < follower.ShootingDistance + 1f);
        Assert.True(Player.hitPoints < 100f);
    }

    [Fact]
    public void CoverBlocksTheShot()
    {
        Play.Level(0);
        // A sphere of radius 1.5 at (4, 0.5, 4) serves as cover between Enemy2 and the player.
        GameObject cover = new GameObject("Cover");
        cover.transform.position = new Vector3(4, 0.5f, 4);
        cover.AddComponent<SphereCollider>().radius = 1.5f;
        TerroristAI enemy = Play.Get<TerroristAI>("Enemy2");
        enemy.PlayerTarget = Player.transform;
        enemy.isAlerted = true;
        Engine.Run(2f);
        // Target and alert were set directly, without setAlert or a hit. Enemy2 reacts (StateID
        // above 0), yet the player keeps all 100 hit points.
        Assert.True(enemy.StateID > 0f);
        Assert.Equal(100f, Player.hitPoints);
    }

    [Fact]
    public void EnemiesStandDownOnceTheLevelIsLost()
    {
        Play.Level(0);
        Play.Get<TerroristAI>("Enemy2").setAlert();
        // 99 damage leaves one hit point, so the first shot from the alerted Enemy2 ends the
        // level.
        Player.ApplyDamage(99f, null, false);
        Engine.Run(10f);
        Assert.Equal(GameState.Failed, State);
        Assert.False(Play.Get<TerroristAI>("Enemy2").isAlerted);
        // Hit points are sampled after the failure and must stay put for two more seconds, so no
        // enemy keeps shooting.
        float hitPoints = Player.hitPoints;
        Engine.Run(2f);
        Assert.Equal(hitPoints, Player.hitPoints);
    }

    [Fact]
    public void DeadEnemyLeavesAThrownRagdollThatIsRemoved()
    {
        Play.Level(0);
        string log = Play.Output(() => Play.Kill("Enemy1", "Head"));
        Assert.Contains("Send hit point tag: Head", log);
        Assert.Null(Play.Find("Enemy1"));
        GameObject body = Play.Find("DeadBody(Clone)");
        // The shot direction Play.Kill passes, (0, 0, 1), comes out as a velocity of (0, 0, 25) on
        // the body's first rigidbody.
        Assert.Equal(new Vector3(0, 0, 25), body.GetComponentsInChildren<Rigidbody>()[0].velocity);
        Assert.Equal("DeathScream", body.GetComponent<AudioSource>().played.Single().name);
        Assert.True(Play.Active("HeadShotPopup(Clone)"));
        Engine.Run(3f);
        Assert.Null(Play.Find("DeadBody(Clone)"));
    }

    [Fact]
    public void ConditionsLevelIsWonWhenEveryGoalIsMet()
    {
        Play.Level(0);
        // A body kill alone keeps the level running; completion comes only with the head shot
        // below.
        Play.Kill("Enemy2", "Body");
        Assert.Equal(GameState.Gameplay, State);
        Play.Kill("Enemy1", "Head");
        Assert.Equal(GameState.Completed, State);
        Assert.True(Play.Active("CompletePanel"));
    }

    [Fact]
    public void ConditionsLevelWaitsForTheHeadShot()
    {
        Play.Level(0);
        Play.Kill("Enemy2", "Body");
        // Both enemies are dead but neither by a head shot, so the goals stay unmet.
        Play.Kill("Enemy1", "Body");
        Assert.Equal(GameState.Gameplay, State);
        Assert.False(Play.Active("CompletePanel"));
    }

    [Fact]
    public void SpecificGunGrenadeAndPointToPointGoals()
    {
        Play.Level(2);
        Play.Kill("Enemy1", "Body");
        // On level 2 the first kill moves the player to (0, 0, 8).
        Assert.Equal(new Vector3(0, 0, 8), Player.transform.position);
        Play.Kill("Enemy2", "Body");
        Assert.Equal(GameState.Gameplay, State);
        // Both enemies dead is not enough here; the direct EnemyDied call with its first flag true
        // is what completes the level.
        GameController.instance.EnemyDied("Body", true, false);
        Assert.Equal(GameState.Completed, State);
    }

    [Fact]
    public void SpecificGunKillsCountOnlyWithThatGunHeld()
    {
        // Unlike Play.Level, this skips the 2.1 second wait, so slot 0 is still held when the
        // kills below are reported, and none of them completes the level.
        Play.Gameplay(2);
        Play.Click("ObjectiveCloseBtn");
        GameController.instance.EnemyDied("Body", true, false);
        Play.Kill("Enemy1", "Body");
        Play.Kill("Enemy2", "Body");
        Assert.Equal(GameState.Gameplay, State);
    }

    [Fact]
    public void TaskLevelRunsItsTasksInOrder()
    {
        Play.Level(1);
        Assert.Equal("Find the knife", Play.Text("TaskText"));
        Assert.True(Play.Active("KnifePickup"));
        Play.Get<TaskHandler>("KnifePickup").TaskCompleted();
        Assert.False(Play.Active("KnifePickup"));
        Assert.Equal("Kill the terrorists", Play.Text("TaskText"));
        Play.Kill("Enemy1", "Body");
        // The kill task counts up to two, and the Barrier stays until the last kill.
        Assert.Equal("Kill the terrorists 1/2", Play.Text("TaskText"));
        Assert.True(Play.Active("Barrier"));
        Play.Kill("Enemy2", "Head");
        Assert.False(Play.Active("Barrier"));
        Assert.Equal(GameState.Completed, State);
    }

    [Fact]
    public void TasksOutOfOrderOrReportedTwiceDoNotCount()
    {
        Play.Level(1);
        // Killed before the knife task is done, so this kill is never counted.
        Play.Kill("Enemy1", "Body");
        Assert.Equal("Find the knife", Play.Text("TaskText"));
        TaskHandler knife = Play.Get<TaskHandler>("KnifePickup");
        knife.TaskCompleted();
        knife.TaskCompleted();
        // The knife is reported three times, twice by the handler and once directly, yet the task
        // moves on only once.
        GameController.instance.TaskAccomplished(LevelMeta.TypeOfTask.FindAKnife, 1);
        Assert.Equal("Kill the terrorists", Play.Text("TaskText"));
        Play.Kill("Enemy2", "Body");
        Assert.Equal("Kill the terrorists 1/2", Play.Text("TaskText"));
        Assert.Equal(GameState.Gameplay, State);
    }

    [Fact]
    public void CompletingTheFurthestLevelUnlocksTheNextAndPays()
    {
        // TotalLevels 1 with level 0 selected makes this the furthest unlocked level.
        Play.Level(0, 1);
        string log = Play.Output(() =>
        {
            Play.Kill("Enemy2", "Body");
            Play.Kill("Enemy1", "Head");
            Engine.Run(0.6f);
        });
        // The count goes from 1 to 2. Since Fresh cleared the cash, 100 is this level's reward
        // alone.
        Assert.Equal(2, PlayerPrefs.GetInt("TotalLevels"));
        Assert.Equal(100, PlayerPrefs.GetInt("TotalCash"));
        Assert.Equal("100", Play.Text("CompleteReward"));
        Assert.Contains("UpdateAnalytics Level_Completed_0", log);
        Assert.Contains("OnLevelCompleted", log);
    }

    /// <summary>
    /// Level 0 of three is a replay and level 2 of three is the newest unlocked; in both rows,
    /// TotalLevels must stay 3.
    /// </summary>
    [Theory]
    [InlineData(0, 3)]
    [InlineData(2, 3)]
    public void ReplayOrLastLevelUnlocksNothingMore(int level, int totalLevels)
    {
        Play.Level(level, totalLevels);
        Play.Get<GameplayController>("GameplayController").LevelCompleted();
        Assert.Equal(3, PlayerPrefs.GetInt("TotalLevels"));
    }

    [Fact]
    public void NoHitPointsLeftFailsTheLevelOnce()
    {
        Play.Level(0);
        string log = Play.Output(() =>
        {
            Player.ApplyDamage(150f, null, false);
            Engine.Run(1f);
        });
        // Hit points stop at 0 instead of going to -50.
        Assert.Equal(0f, Player.hitPoints);
        Assert.Equal(GameState.Failed, State);
        Assert.True(Play.Active("FailedPanel"));
        Assert.Equal("50", Play.Text("FailedReward"));
        // Exactly one Level Failed line appears over the second after death, so the failure is not
        // reported again on later frames.
        Assert.Single(log.Split('\n'), l => l.Trim() == "Level Failed");
        Assert.Contains("UpdateAnalytics Level_Failed_0", log);
        Assert.Contains("OnLevelFailed", log);
    }

    [Fact]
    public void HealthBarFollowsHitPoints()
    {
        Play.Level(0);
        Player.ApplyDamage(25f, null, false);
        Engine.Frame(0.02f);
        // After one frame, 75 of 100 hit points show as a fill of 0.75.
        Assert.Equal(0.75f, Play.Get<Image>("HealthBar").fillAmount);
    }

    [Fact]
    public void PauseFreezesTimeAndSavesSensitivity()
    {
        Play.Level(0);
        Play.Click("PauseBtn");
        Assert.Equal("3.0", Play.Text("SensText"));
        Assert.Equal(GameState.Paused, State);
        // Time is not frozen on the click itself but by 0.6 seconds later.
        Assert.Equal(1f, Time.timeScale);
        Engine.Run(0.6f);
        Assert.Equal(0f, Time.timeScale);
        // A slider change is saved under SensAim and passed to the player's mouse look at once.
        Play.Get<LevelPause>("PausePanel").updateSliderValue(5f);
        Assert.Equal(5f, PlayerPrefs.GetFloat("SensAim"));
        Assert.Equal(5f, Play.Get<SmoothMouseLook>("Player").sensitivity);
        Play.Click("ResumeBtn");
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(GameState.Gameplay, State);
        Assert.False(Play.Active("PausePanel"));

        // Resuming after 0.2 seconds, before the freeze would come, must leave time running a
        // second later.
        Play.Click("PauseBtn");
        Engine.Run(0.2f);
        Play.Click("ResumeBtn");
        Engine.Run(1f);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void AfterALevelHomeReplayAndContinueLoadTheirScenes()
    {
        Play.Level(0);
        Play.Kill("Enemy2", "Body");
        Play.Kill("Enemy1", "Head");
        Assert.Contains("OnHome", Play.Output(() => Play.Click("CompleteHomeBtn")));
        Engine.Frame(0.02f);
        Assert.Equal("MainMenu", Engine.sceneName);

        Play.Level(0);
        Play.Click("CompleteReplayBtn");
        Engine.Frame(0.02f);
        Assert.Equal("CounterGameplay", Engine.sceneName);
        Assert.Equal("Kill both terrorists, one with a head shot.", Play.Text("ObjectiveText"));

        // Play.Find also returns inactive objects, so Continue is pressed in the replayed scene
        // without finishing it, and it loads level 1.
        Play.Click("ContinueBtn");
        Engine.Frame(0.02f);
        Assert.Equal("Find the knife, then kill two terrorists.", Play.Text("ObjectiveText"));
    }

    [Fact]
    public void ContinueWrapsToTheFirstLevelAtTotalLevels()
    {
        // Continuing from level 1 when TotalLevels is 2 wraps SelectedLevel to 0 instead of 2.
        Play.Level(1, 2);
        Play.Click("ContinueBtn");
        Assert.Equal(0, PlayerPrefs.GetInt("SelectedLevel"));
    }
}
