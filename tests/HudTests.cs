/*
 * Checks the in-game HUD against weapon, health and ad state, and the timing of its panels and
 * animations. Each test loads the gameplay scene through Play, changes a value or calls a UI
 * method, then runs frames with Engine before reading texts, images, scales or active flags.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HudTests
{
    static PlayerWeapons Weapons { get { return Play.Get<PlayerWeapons>("Player"); } }

    [Fact]
    public void WeaponHudShowsAmmoIconAndGrenadesAndClearsThemUnarmed()
    {
        Play.Gameplay();
        Engine.Frame(0.02f);
        // Right after loading nothing is held yet, so there is no ammo text and no gun icon.
        Assert.Equal("", Play.Text("AmmoText"));
        Assert.Null(Play.Get<Image>("GunIcon").overrideSprite);
        Assert.True(Play.Active("GrenadeBtn"));
        Assert.Equal("2", Play.Text("GrenadeText"));
        Engine.Run(2.1f);
        Assert.Equal("0/60", Play.Text("AmmoText"));
        Assert.Equal("M1911Icon", Play.Get<Image>("GunIcon").overrideSprite.name);
        // MoveNext runs SelectWeapon only up to its first yield, outside the engine's coroutine
        // loop. That is enough for the next frame to show slot 1 with no ammo text or icon.
        Weapons.SelectWeapon(1, false, false).MoveNext();
        Engine.Frame(0.02f);
        Assert.Equal("", Play.Text("AmmoText"));
        Assert.Null(Play.Get<Image>("GunIcon").overrideSprite);
        Weapons.SelectWeapon(2, false, false).MoveNext();
        Engine.Frame(0.02f);
        Assert.Equal("0/60", Play.Text("AmmoText"));
        Assert.Equal("M1911Icon", Play.Get<Image>("GunIcon").overrideSprite.name);
    }

    [Fact]
    public void AmmoTextTakesTheNewReserveAfterAReloadOrAGift()
    {
        Play.Level(0);
        Weapons.CurrentWeaponBehaviorComponent.bulletsLeft = 12;
        Weapons.CurrentWeaponBehaviorComponent.ammo = 48;
        Engine.Frame(0.02f);
        // The text is clip, a slash, then reserve: 12 and 48 give 12/48. A change of the reserve
        // alone is picked up on the next frame.
        Assert.Equal("12/48", Play.Text("AmmoText"));
        Weapons.CurrentWeaponBehaviorComponent.ammo = 53;
        Engine.Frame(0.02f);
        Assert.Equal("12/53", Play.Text("AmmoText"));
    }

    [Fact]
    public void BoughtWeaponsAreGivenAfterThreeSecondsWithAnEmptyClip()
    {
        Play.Fresh();
        PlayerPrefs.SetInt("MP5", 1);
        PlayerPrefs.SetInt("Grenades", 1);
        Play.Load("CounterGameplay");
        // At 2.9 seconds the bought MP5 is not yet given; by 3.1 it is, with an empty clip and 60
        // in reserve.
        Engine.Run(2.9f);
        WeaponBehavior mp5 = Weapons.weaponOrder[4].GetComponent<WeaponBehavior>();
        Assert.False(mp5.haveWeapon);
        Engine.Run(0.2f);
        Assert.True(mp5.haveWeapon);
        Assert.Equal(0, mp5.bulletsLeft);
        Assert.Equal(60, mp5.ammo);
        Assert.False(Weapons.weaponOrder[5].GetComponent<WeaponBehavior>().haveWeapon);
        Assert.Equal(60, Weapons.GrenadeWeaponBehaviorComponent.ammo);
    }

    [Fact]
    public void AmmoVideoButtonShowsWhenLowAndEachVideoGivesFiveMore()
    {
        Play.Level(0);
        Assert.True(Play.Active("AmmoVideoBtn"));
        Play.Click("AmmoVideoBtn");
        Assert.Equal(65, Weapons.CurrentWeaponBehaviorComponent.ammo);
        Assert.Equal("5Bullet++ ", Play.Text("AlertPopupText"));
        Engine.Frame(0.02f);
        Play.Click("AmmoVideoBtn");
        Engine.Frame(0.02f);
        Play.Click("AmmoVideoBtn");
        // Each video gives five more than the one before: 60 + 5 = 65, then + 10 = 75, then + 15 =
        // 90.
        Assert.Equal(90, Weapons.CurrentWeaponBehaviorComponent.ammo);

        Weapons.CurrentWeaponBehaviorComponent.bulletsLeft = 3;
        Engine.Frame(0.02f);
        // Three bullets in the clip hide the button.
        Assert.False(Play.Active("AmmoVideoBtn"));
        Weapons.CurrentWeaponBehaviorComponent.bulletsLeft = 2;
        Play.Get<AdsManagerManual.AdsManager>("AdsManager").videoReady = false;
        Engine.Frame(0.02f);
        // With no video ready, the button stays hidden even at two bullets.
        Assert.False(Play.Active("AmmoVideoBtn"));
    }

    [Fact]
    public void InitialPanelShowsItsCloseButtonLateAndStartsTheGame()
    {
        Play.Gameplay();
        InitialPanelUiHandler panel = Play.Get<InitialPanelUiHandler>("InitialPanel");
        panel.SetInitialPanel("Hold the gate");
        panel.gameObject.SetActive(true);
        Assert.Equal("Hold the gate", Play.Text("InitialDescription"));
        // The close button is still hidden at 1.9 seconds and shown by 2.1.
        Engine.Run(1.9f);
        Assert.False(Play.Active("InitialCloseBtn"));
        Engine.Run(0.2f);
        Play.Click("InitialCloseBtn");
        Assert.False(Play.Active("InitialPanel"));
        Assert.True(Play.Active("ConditionsPanel"));
    }

    [Fact]
    public void GameplayHudShowsPanelsPopupsHealthAndTaskText()
    {
        Play.Gameplay();
        UiController hud = Play.Get<UiController>("UiController");
        hud.SetGameUi(true);
        Assert.True(Play.Active("ConditionsPanel"));
        hud.ShowHeadShotEffect();
        Assert.Equal("Head Shot", Play.Text("HeadShotPopupText"));
        // UpdateHealth takes a fraction, which becomes the bar's fill.
        hud.UpdateHealth(0.4f);
        Assert.Equal(0.4f, Play.Get<Image>("HealthBar").fillAmount);
        hud.SetTaskUI("Hold");
        Assert.Equal("Hold", Play.Text("TaskText"));
        hud.LevelUp();
        Assert.True(Play.Active("LevelUpPanel"));
        hud.Testing();
        Engine.Frame(0.02f);
        Assert.Equal("MainMenu", Engine.sceneName);
    }

    [Fact]
    public void PopupsScaleInAndShrinkAwayAndPanelsSlide()
    {
        Play.Gameplay();
        Play.Get<UiController>("UiController").ShowHeadShotEffect();
        GameObject popup = Play.Find("HeadShotPopup(Clone)");
        Assert.Equal(Vector3.zero, popup.transform.localScale);
        // Either colour passes, so the test does not rest on which one Random picks.
        Assert.Contains(Play.Get<Text>("HeadShotPopupText").color, new[] { Color.red, Color.yellow });
        Engine.Run(0.3f);
        Assert.Equal(Vector3.one, popup.transform.localScale);
        Engine.Run(1f);
        // After another second the OnScreenItem component is removed, and the popup is back at
        // zero scale.
        Assert.Null(popup.GetComponent<OnScreenItem>());
        Assert.Equal(Vector3.zero, popup.transform.localScale);

        Play.Get<UiController>("UiController").LevelUp();
        UiAnimationHandler banner = Play.Get<UiAnimationHandler>("LevelUpBanner");
        // The banner starts 300 below its place, slides in within 1.6 seconds and hides
        // LevelUpStar.
        Assert.Equal(new Vector3(0, -300, 0), banner.transform.localPosition);
        Engine.Run(1.6f);
        Assert.Equal(Vector3.zero, banner.transform.localPosition);
        Assert.False(Play.Active("LevelUpStar"));
        banner.StartCoroutine(banner.PlayReverseAnim(0.1f));
        Engine.Run(1.2f);
        Assert.Equal(new Vector3(0, -300, 0), banner.transform.localPosition);
    }

    [Fact]
    public void SlowMotionHandsItsTimeScaleToTheBulletEffect()
    {
        Play.Gameplay();
        Play.Get<SlomoCamera>("Camera").GoSpeedy();
        Assert.Equal(0.5f, Time.timeScale);
    }

    [Fact]
    public void BulletEffectIsRemovedAfterItsTime()
    {
        Play.Gameplay();
        GameObject effect = Object.Instantiate(Play.Find("BulletEffect"), Vector3.zero, Quaternion.identity);
        Engine.Run(0.4f);
        // This relies on Object's bool conversion, which turns false once the object is destroyed.
        // The copy outlives 0.4 seconds and is gone by 0.6.
        Assert.True(effect);
        Engine.Run(0.2f);
        Assert.False(effect);
    }

    [Fact]
    public void EnemiesAreTrackedByIndicatorsUntilTheyDie()
    {
        Play.Level(0);
        Ralnetia.OffScreenIndicator indicator = Play.Get<Ralnetia.OffScreenIndicator>("OffScreenIndicator");
        Assert.Equal(2, indicator.targets.Count);
        // Taken before the kill, since Play.Find no longer finds Enemy1 after it dies.
        Transform enemy = Play.Find("Enemy1").transform;
        Play.Kill("Enemy1", "Body");
        Assert.DoesNotContain(enemy, indicator.targets);
        Assert.Single(indicator.targets);
    }
}
