/*
 * Play-mode tests for one run of the driving game, each arranging PlayerPrefs, starting a run
 * through the shared GameTest helpers and then asserting on the car, the Data singleton, the scene
 * UI and the captured log in Out. Most tests call StartRun, and the first: true form gets a guided
 * run with no traffic or pickups. Timing rests on Wait and PlayerLoop.Frame, and many waits sit
 * just past a threshold (3.1 s for the countdown, 1.6 s for the game-over panel), so changing a
 * game timer means changing these numbers. The three static helpers read live scene state and are
 * only valid while a run's car and UI exist.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RunTests : GameTest
{
    /// <summary>
    /// Re-read on every access, so it always follows the current Car, which is replaced or set to
    /// null by restarts and by going home.
    /// </summary>
    static CarController Controller => Car.GetComponent<CarController>();
    /// <summary>
    /// Lives as the UI shows them: the number of heart images still enabled, which the tests
    /// compare with Data.CarHP.
    /// </summary>
    static int Hearts => Scene.UI.Bloods.Count(b => b.enabled);
    /// <summary>
    /// The i-th pooled traffic car under EnemyBottle; the tests scan indices 0 to 6.
    /// </summary>
    static GameObject Enemy(int i) => Scene.Get("EnemyBottle").transform.GetChild(i).gameObject;

    [Fact]
    public void PlayStartsARunWithTheChosenCarsStatsAndACountdown()
    {
        PlayerPrefs.SetString("LockCar", "CAAAAC1");
        PlayerPrefs.SetInt("CarNo", 5);
        Launch();
        OpenGarage();
        Click("PlayButton");
        // The first road segment sits at the origin, which is the frame the z values in later
        // tests are counted from.
        Assert.Equal(Vector3.zero, Data.Instance.RoadOnPath[0].transform.position);
        Assert.Equal("Car6(Clone)", Car.name);
        Assert.Equal(8f, Car.transform.position.z, 0);
        Assert.Equal(3, Data.CarHP);
        Assert.Equal(3, Hearts);
        // The chosen car's stats feed the run: acceleration 2 * 1.5 + 2 = 5 and deceleration 2 + 4
        // = 6.
        Assert.Equal(2 * 1.5f + 2, Data.Accelerated);
        Assert.Equal(2 + 4, Data.Decelerated);
        // Both menu panels have to be hidden once play starts.
        Assert.False(Shown("Main_Panel") || Shown("ReadyPanel"));
        Assert.Contains("主角的名字是Car6(Clone)", Out);
        Assert.Equal("3", Text("CountNumber"));
        Wait(1);
        Assert.Equal("2", Text("CountNumber"));
        // The extra 0.05 s leaves room for frame steps, so the second tick lands safely past the
        // boundary.
        Wait(1.05f);
        Assert.Equal("1", Text("CountNumber"));
        // Control stays locked until the countdown runs out, about 3 s after Play.
        Assert.False(Data.AllowCtlCar);
        Wait(1.05f);
        Assert.True(Data.AllowCtlCar);
        Assert.False(Scene.UI.CountNumber.enabled);
    }

    [Fact]
    public void TheKeyboardSpeedsUpToTheLimitSteersAndScoresTheDistance()
    {
        StartRun(first: true);
        // Seven seconds of W reach the 35 cap, which the speed label shows as about 140, so the
        // label is roughly CarSpeed * 4 (15 reads "60").
        Key(KeyCode.W, 7);
        Assert.Equal(35f, Data.CarSpeed, 0);
        Assert.InRange(int.Parse(Text("Game_Speed")), 138, 141);
        Assert.True(Scene.UI.SpeedColors[4].activeSelf);
        Assert.Equal(Scene.UI.Color_5, Scene.UI.SpeedSlider.color);
        Wait(5);
        // With the key released, speed falls back to the 15 cruise value instead of stopping.
        Assert.Equal(15f, Data.CarSpeed);
        Assert.Equal("60", Text("Game_Speed"));
        Assert.True(Scene.UI.SpeedColors[0].activeSelf);
        // Score is the integer distance past the start z of 8, halved; for example z = 108.9 gives
        // (int)100.9 = 100 and then 100 / 2 = 50.
        Assert.Equal(((int)(Car.transform.position.z - 8) / 2).ToString(), Text("Game_Score"));

        // 0.3 s of A moves the car about 3 units left, and 0.3 s of D brings it back to the
        // centre.
        Key(KeyCode.A, 0.3f);
        Assert.Equal(-3f, Car.transform.position.x, 0);
        Key(KeyCode.D, 0.3f);
        Assert.Equal(0f, Car.transform.position.x, 0);
    }

    [Fact]
    public void OnAPhoneATouchSpeedsUpAndTheTiltSteers()
    {
        StartRun(first: true, android: true);
        // The first, short touch and tilt only move the guide from step 1 to step 2; step 3 waits
        // for a longer press.
        Input.Tilt(-0.12f);
        Input.Touch(540, 300);
        Wait(0.5f);
        Input.Lift(540, 300);
        Input.Tilt(0);
        Wait(1);
        Assert.True(Shown("Guide_2"));
        Assert.False(Shown("Guide_3"));
        Input.Touch(540, 300);
        Wait(2);
        Assert.True(Data.CarSpeed > 20);
        Input.Lift(540, 300);
        Input.Tilt(0.25f);
        Wait(0.2f);
        // Sideways velocity is tilt * 6 * 10, so a tilt of 0.25 gives 15.
        Assert.Equal(0.25f * 6 * 10, Car.GetComponent<Rigidbody>().velocity.x, 3);
        // The earlier -0.12 tilt for 0.5 s moved the car by -0.12 * 60 * 0.5 = -3.6 from the 3
        // that this expected value is built on, giving -0.6.
        Assert.Equal(-0.12f * 6 * 10 * 0.5f + 3, Car.transform.position.x, 1);
        Assert.True(Shown("Guide_3"));
    }

    [Fact]
    public void RoadSegmentsArePlacedAheadAndTheOldestRecycledWithATunnelEvery25()
    {
        PlayerPrefs.SetInt("T1", 1);
        StartRun();
        // Green light clears traffic during the long drive, so only road placement is being
        // tested.
        Click("GreenLightButton");
        Key(KeyCode.W, 20);
        int road = Data.RoadNumber;
        Assert.True(road >= 3);
        // Only two segments stay live: the current one, and the next one placed at RoadNumber *
        // 100.
        Assert.Equal(2, Data.Instance.RoadOnPath.Count);
        Assert.Equal(road * 100, Data.Instance.RoadOnPath[1].transform.position.z);
        // The expected log line is written while segments are placed.
        Assert.Contains("十分之一的概率", Out);

        // Jumping the counter makes the next segment number 25, the tunnel segment.
        Data.RoadNumber = 24;
        float z = Car.transform.position.z;
        while (Data.RoadNumber == 24) PlayerLoop.Frame();
        // The tunnel sits at 25 * 100 = 2500 and the following road at 2600.
        Assert.Equal(2500, Scene.Get("Tunel").transform.position.z);
        Assert.True(Shown("Tunel") && Shown("SpeedUpUI"));
        Assert.Equal(2600, Data.Instance.RoadOnPath.Last().transform.position.z);
        // Inside the tunnel both speeds rise by 2 (35 to 37 and 15 to 17).
        Assert.Equal(37, Data.LimitedMaxSpeed);
        Assert.Equal(17, Data.NormalSpeed);
        // Moving the car to 2640 pushes the counter past 26, so the oldest segment is recycled to
        // 2700.
        Car.transform.position = new Vector3(0, 0, 2640);
        while (Data.RoadNumber == 26) PlayerLoop.Frame();
        Assert.Equal(new[] { 2600f, 2700f }, Data.Instance.RoadOnPath.Select(r => r.transform.position.z));
        // The speed-up banner is gone within 5.7 s.
        Wait(5.7f);
        Assert.False(Shown("SpeedUpUI"));
    }

    [Fact]
    public void TheFirstRunHasNoTrafficAndNoPickups()
    {
        StartRun(first: true);
        Wait(20);
        // Twenty seconds of a first run must leave every one of the seven enemy slots inactive and
        // both pickup containers empty.
        Assert.DoesNotContain(Enumerable.Range(0, 7), i => Enemy(i).activeSelf);
        Assert.Equal(0, Scene.Get("ToolBottle").transform.childCount + Scene.Get("ToolsBottle").transform.childCount);
    }

    [Fact]
    public void TrafficAppearsAheadInItsLaneAndSwervesWhenMet()
    {
        StartRun();
        Wait(4.9f);
        while (!Enumerable.Range(0, 7).Any(i => Enemy(i).activeSelf)) PlayerLoop.Frame();
        // The first car appears between 9.6 s and 13.7 s into the run, counted with the countdown.
        Assert.InRange(Time.time, 5 + 4.6f, 9 + 4.7f);
        GameObject enemy = Enumerable.Range(0, 7).Select(Enemy).Single(e => e.activeSelf);
        float lane = enemy.transform.position.x;
        // Lanes are 2.7 either side of centre, and cars spawn 50 units ahead of the player.
        Assert.Equal(2.7f, System.Math.Abs(lane), 3);
        Assert.Equal(50f, enemy.transform.position.z - Car.transform.position.z, 0);
        while (enemy.GetComponent<EnemyCar>().Go) PlayerLoop.Frame();
        Assert.True((lane > 0 ? enemy.GetComponent<EnemyCar>().Light_L : enemy.GetComponent<EnemyCar>().Light_R).activeSelf);
        Wait(2.1f);
        Assert.True(System.Math.Sign(enemy.transform.position.x) == -System.Math.Sign(lane));
    }

    [Fact]
    public void UnderGreenLightTrafficKeepsItsLaneAndAnOvertakeScores()
    {
        PlayerPrefs.SetInt("T1", 2);
        StartRun();
        Click("GreenLightButton");
        // Using green light spends one item, taking T1 from 2 to 1, and the label shows the new
        // count.
        Assert.Equal(1, Pref("T1"));
        Assert.Equal("1", Text("Tool_1"));
        Assert.True(Controller.GreenLight);
        Wait(9);
        GameObject enemy = Enumerable.Range(0, 7).Select(Enemy).Single(e => e.activeSelf);
        float lane = enemy.transform.position.x;
        while (!Shown("AddScore")) PlayerLoop.Frame();
        // Under green light the passed car keeps its exact x, is hidden about 0.5 s after the
        // score popup and the popup about 1 s later.
        Assert.Equal(lane, enemy.transform.position.x);
        Assert.True(enemy.activeSelf);
        Wait(0.5f);
        Assert.False(enemy.activeSelf);
        Wait(1);
        Assert.False(Shown("AddScore"));
    }

    [Fact]
    public void CoinsMagnetsAndSpeedZones()
    {
        StartRun();
        // Ahead places a pickup in front of the car at the given x and distance; each coin adds
        // one to G, giving 501 and then 502.
        Ahead(Data.Instance.GoldList[0], 0, 10);
        Wait(1);
        Assert.Equal(501, Pref("G"));
        Assert.Equal("501", Text("Game_GoldNumber"));

        Ahead(Data.Instance.Tools[4], 0, 5);
        Wait(0.5f);
        // The magnet shows the Sphere child and the Citie icon, and pulls in a coin 5 units off to
        // the side.
        Assert.True(Car.transform.Find("Sphere").gameObject.activeSelf);
        Assert.True(Shown("Citie"));
        GameObject coin = Ahead(Data.Instance.GoldList[1], 5, 5);
        Wait(0.5f);
        Assert.False(coin.activeSelf);
        Assert.Equal(502, Pref("G"));

        Ahead(Data.Instance.Tools[1], 0, 10);
        while (!Controller.SpeedUp) PlayerLoop.Frame();
        // One extra frame so the boost value is set: 45, ten above the usual cap, then decaying.
        PlayerLoop.Frame();
        Assert.Equal(45f, Data.CarSpeed);
        Wait(1);
        Assert.True(Data.CarSpeed < 45);
        Ahead(Data.Instance.Tools[0], 0, 10);
        Input.PressKey(KeyCode.W);
        Wait(0.5f);
        // This pickup holds speed at 15 even with W held.
        Assert.Equal(15f, Data.CarSpeed);
        Wait(7);
        Assert.False(Shown("Citie"));
    }

    [Fact]
    public void TheShieldUsesOneItemAndLetsTheCarThroughTrafficForItsTime()
    {
        PlayerPrefs.SetInt("T2", 1);
        StartRun();
        Click("ShieldButton");
        Assert.Equal(0, Pref("T2"));
        Assert.Equal(LayerMask.NameToLayer("Protect"), Car.layer);
        Assert.True(Controller.Protect.activeSelf);
        GameObject enemy = Enemy(0);
        enemy.transform.position = Car.transform.position + new Vector3(0, 0, 3);
        enemy.SetActive(true);
        Wait(1);
        Assert.True(Controller.Allive);
        // After 1 s the shield gauge is near 0.05, which means it fills over about 20 s; it is
        // back to 1 once the shield ends at 20 s.
        Assert.InRange(Scene.Get("ShieldFill").GetComponent<Image>().fillAmount, 0.04f, 0.06f);
        Wait(19);
        // The car goes back to layer 0 so traffic can hit it again.
        Assert.Equal(0, Car.layer);
        Assert.False(Controller.Protect.activeSelf);
        Assert.Equal(1f, Scene.Get("ShieldFill").GetComponent<Image>().fillAmount);
    }

    [Fact]
    public void ItemButtonsDoNothingWithoutItems()
    {
        StartRun();
        // With no items in prefs both buttons change nothing.
        Click("GreenLightButton");
        Click("ShieldButton");
        Assert.False(Controller.GreenLight);
        Assert.Equal(0, Car.layer);
    }

    [Fact]
    public void OnTheFirstRunAWallCrashGivesTheLifeBackAndTheCarRespawns()
    {
        StartRun(first: true);
        // One second of D reaches the right wall; on a first run a life is lost (HP 1) and the car
        // returns to x 0 within 2 s.
        Key(KeyCode.D, 1);
        Assert.False(Controller.Allive);
        Assert.False(Data.AllowCtlCar);
        Assert.True(Shown("WarmingUI"));
        Assert.Equal(1, Data.CarHP);
        Assert.Equal(1, Hearts);
        Wait(2);
        Assert.True(Controller.Allive && Data.AllowCtlCar);
        Assert.Equal(0f, Car.transform.position.x);
        Assert.False(Shown("WarmingUI"));
    }

    [Fact]
    public void ACrashIntoTrafficCostsALifeThenTheCarRespawns()
    {
        // The same car prefs as the first test give three lives, so one crash leaves two.
        PlayerPrefs.SetString("LockCar", "CAAAAC1");
        PlayerPrefs.SetInt("CarNo", 5);
        StartRun();
        GameObject enemy = Enemy(2);
        enemy.transform.position = Car.transform.position + new Vector3(0, 0, 4);
        enemy.SetActive(true);
        Wait(0.5f);
        Assert.False(Controller.Allive);
        Assert.Equal(2, Data.CarHP);
        Assert.Equal(2, Hearts);
        Assert.Equal("0", Text("Game_Speed"));
        // No freeze flags remain after the crash, so the wreck moves freely until it respawns.
        Assert.Equal(RigidbodyConstraints.None, Car.GetComponent<Rigidbody>().constraints & RigidbodyConstraints.FreezeAll);
        Wait(2);
        Assert.True(Controller.Allive);
        Assert.False(enemy.activeSelf);
    }

    /// <summary>A run after the first, driven into the right wall with its only life.</summary>
    void CrashOut(float drive = 4)
    {
        StartRun();
        // Four seconds covers the countdown, so the car is driving when it is steered into the
        // wall.
        Wait(drive);
        Assert.True(Controller.Allive);
        Key(KeyCode.D, 1);
        Assert.Equal(0, Data.CarHP);
        // 1.6 s is enough for the game-over panel to appear.
        Wait(1.6f);
    }

    [Fact]
    public void WithNoLifeLeftTheBestScoreIsSavedAndTheGameOverPanelShows()
    {
        PlayerPrefs.SetInt("H", 5);
        CrashOut();
        Assert.Equal("FailBg", Camera.main.GetComponent<AudioSource>().clip.name);
        int score = int.Parse(Text("Game_Score"));
        // The prefs start H at 5, below any real run's score, so the new score must replace it.
        Assert.True(score > 5);
        Assert.Equal(score, Pref("H"));
        Assert.True(Shown("GameOverPanel"));
        Assert.Equal(score.ToString(), Text("EndScore_Gamevoer"));
        Assert.Equal(score.ToString(), Text("BestScore_Gamevoer"));
        // With no repair cards the button uses its NotHave sprite and hides the count.
        Assert.Equal("NotHave", Sprite("RepairButton"));
        Assert.False(Shown("RepairCount"));
    }

    [Fact]
    public void ALowerScoreLeavesTheBestScore()
    {
        PlayerPrefs.SetInt("H", 1000);
        CrashOut();
        Assert.Equal(1000, Pref("H"));
        Assert.Equal("1000", Text("BestScore_Gamevoer"));
    }

    [Fact]
    public void ARepairCardBringsTheCarBackWithOneLife()
    {
        PlayerPrefs.SetInt("R", 2);
        CrashOut();
        Assert.Equal("Have", Sprite("RepairButton"));
        Assert.Equal("2", Text("RepairCount"));
        Click("RepairButton");
        // Wait for the respawn; the card is spent (R 2 to 1) and the run resumes with one life.
        Wait(0.7f);
        Assert.Equal(1, Pref("R"));
        Assert.Equal(1, Data.CarHP);
        Assert.Equal(1, Hearts);
        Assert.False(Shown("GameOverPanel"));
        Assert.True(Controller.Allive && Data.AllowCtlCar && Shown("PauseButton"));
    }

    [Fact]
    public void WithoutACardTheRepairButtonPlaysAVideoForOne()
    {
        CrashOut();
        Click("RepairButton");
        // With no cards the rewarded-video request is logged, R stays 0 and the life is still
        // granted.
        Assert.Contains("[activity] showRewardedVideoAd_JALBEVIA()", Out);
        Wait(0.7f);
        Assert.Equal(0, Pref("R"));
        Assert.Equal(1, Data.CarHP);
        Assert.True(Controller.Allive);
        Assert.Contains("\"btn_name\":\"fail_AddRepair_success\"", Out);
    }

    [Fact]
    public void GameOverRestartsGoesHomeOrToTheShop()
    {
        PlayerPrefs.SetInt("R", 1);
        CrashOut();
        // Clicking repair here stands in for pressing restart while R is still 1; the count is
        // checked after the restart.
        Click("RepairButton");
        Click("GameOverRestart");
        Assert.Equal("3", Text("CountNumber"));
        Assert.Equal(8f, Car.transform.position.z, 0);
        Assert.Contains("\"btn_name\":\"fail_restart\"", Out);

        Wait(3.1f);
        Assert.Equal(1, Pref("R"));
        Key(KeyCode.D, 1);
        Wait(1.6f);
        Click("RepairButton");
        Click("GameOverHome");
        Assert.True(Shown("Main_Panel"));
        // Going home destroys the car and clears every road segment.
        Assert.Null(Car);
        Assert.Empty(Data.Instance.RoadOnPath);
        Wait(0.7f);
        Assert.Equal(1, Pref("R"));

        OpenGarage();
        Click("PlayButton");
        Wait(3.1f);
        Key(KeyCode.D, 1);
        Wait(1.6f);
        Click("GameOverShop");
        Assert.True(Shown("ReadyPanel") && Shown("ItemsContent"));
        Assert.Null(Car);
    }

    [Fact]
    public void AfterFiftySecondsOfDrivingTheGameOverShowsAnInterstitial()
    {
        PlayerPrefs.SetInt("T1", 1);
        StartRun();
        Click("GreenLightButton");
        Wait(47);
        // Counts the interstitial calls in the log before the crash; the game over must add
        // exactly one and reset the play-time counter.
        int shown = Out.Split("showInterstitialAd_JALBEVIA").Length;
        Key(KeyCode.D, 1);
        Wait(2.1f);
        Assert.True(Shown("GameOverPanel"));
        Assert.Equal(shown + 1, Out.Split("showInterstitialAd_JALBEVIA").Length);
        Assert.Equal(0, Nativebridge.PlayTimeSinceAd);
    }

    [Fact]
    public void PauseStopsTimeUntilContinue()
    {
        StartRun();
        Click("PauseButton");
        Assert.True(Shown("PausePanel"));
        // Pause freezes timeScale, so the car does not move during the 2 s wait.
        Assert.Equal(0, Time.timeScale);
        Vector3 at = Car.transform.position;
        Wait(2);
        Assert.Equal(at, Car.transform.position);
        Click("ContinueButton");
        Assert.False(Shown("PausePanel"));
        Wait(1);
        Assert.True(Car.transform.position.z > at.z + 10);

        // P pauses as well, and pausing is logged.
        Key(KeyCode.P, 0);
        Assert.Equal(0, Time.timeScale);
        Assert.Contains("\"btn_name\":\"gaming_suspend\"", Out);
    }

    [Fact]
    public void FromThePausePanelRestartOrGoHome()
    {
        StartRun();
        Wait(3);
        Click("PauseButton");
        Click("RestartButton");
        // Restart and Home from the pause panel both set timeScale back to 1.
        Assert.Equal(1, Time.timeScale);
        Assert.Equal("3", Text("CountNumber"));
        Wait(3.1f);
        Click("PauseButton");
        Click("HomeButton");
        Assert.Equal(1, Time.timeScale);
        Assert.True(Shown("Main_Panel"));
        Assert.Null(Car);
    }

    [Fact]
    public void TheFirstRunGuideGoesStepByStepThenShowsThePauseButton()
    {
        StartRun(first: true);
        Assert.True(Shown("Guide_1"));
        Assert.False(Shown("PauseButton"));
        Key(KeyCode.A, 0.1f);
        Wait(1);
        Assert.True(Shown("Guide_2"));
        Key(KeyCode.W, 0.1f);
        Wait(2.1f);
        Assert.True(Shown("Guide_3"));
        Wait(3);
        Assert.True(Shown("Guide_4"));
        // First stays 0 through the guide and becomes 1 when the pause button appears after step
        // 4; a restart then shows the button straight away.
        Assert.Equal(0, Pref("First"));
        Wait(2);
        Assert.True(Shown("PauseButton"));
        Assert.Equal(1, Pref("First"));

        Click("PauseButton");
        Click("RestartButton");
        Wait(3.1f);
        Assert.True(Shown("PauseButton"));
    }

    [Fact]
    public void TheCameraFollowsAndTheRoadScrolls()
    {
        StartRun();
        Wait(2);
        // The camera trails 5 to 12 units behind the car.
        Assert.InRange(Camera.main.transform.position.z, Car.transform.position.z - 12, Car.transform.position.z - 5);
        Material road = Data.Instance.RoadOnPath[0].transform.Find("Surface").GetComponent<Renderer>().material;
        float y = road.mainTextureOffset.y;
        Wait(1);
        // The road texture offset moves by 0.2 each second.
        Assert.Equal(y + 0.2f, road.mainTextureOffset.y, 3);
    }
}
