using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    static string Day(int back) => DateTime.Now.AddDays(-back).ToString("yyyy-MM-dd");
    static bool Enabled(string button) => Scene.Get(button).GetComponent<Button>().enabled;

    [Fact]
    public void LaunchSeedsANewPlayerStartsTheAdsAndOffersTodaysSignIn()
    {
        Assert.Equal(500, Pref("G"));
        Assert.Equal("CAAAAAA", PlayerPrefs.GetString("LockCar"));
        Assert.Contains("[activity] showInterstitialAd_JALBEVIA()", Out);
        Assert.Contains("[activity] showBannerAd_JALBEVIA(True)", Out);
        Assert.True(Shown("SignPanel"));
        Assert.Equal("NowSigned", Sprite("Sign1"));
        Assert.False(Enabled("Sign2"));
    }

    [Fact]
    public void SignInClaimsTodayOnceAndTheStreakGoesOnTheNextDay()
    {
        Click("Sign1");
        Assert.Equal(550, Pref("G"));
        Assert.Equal("COIN+50", Text("TipText"));
        Assert.Equal(2, Pref("SignTime"));
        Assert.Equal(Day(0), PlayerPrefs.GetString("LastS"));
        Assert.False(Enabled("Sign1"));

        Launch();
        Assert.False(Shown("SignPanel"));

        PlayerPrefs.SetString("LastS", Day(1));
        Launch();
        Assert.True(Shown("SignPanel"));
        Assert.Equal("HasSigned", Sprite("Sign1"));
        Assert.False(Enabled("Sign1"));
        Assert.Equal("NowSigned", Sprite("Sign2"));
        Assert.False(Enabled("Sign3"));
        Click("Sign2");
        Assert.Equal(650, Pref("G"));
        Assert.Equal(3, Pref("SignTime"));
    }

    [Fact]
    public void ABrokenStreakStartsAgainAndTheSeventhClaimWrapsToTheLastButton()
    {
        PlayerPrefs.SetString("LastS", Day(2));
        PlayerPrefs.SetInt("SignTime", 4);
        Launch();
        Assert.Equal(1, Pref("SignTime"));
        Assert.Equal("NowSigned", Sprite("Sign1"));

        PlayerPrefs.SetString("LastS", Day(1));
        PlayerPrefs.SetInt("SignTime", 6);
        Launch();
        Click("Sign6");
        Assert.Equal(0, Pref("SignTime"));

        PlayerPrefs.SetString("LastS", Day(1));
        Launch();
        Assert.Equal("NowSigned", Sprite("Sign7"));
        Assert.False(Enabled("Sign6"));
        Click("Sign7");
        Assert.Equal(1, Pref("SignTime"));
    }

    [Fact]
    public void OptionsSlideInAndFlipTheControlMode()
    {
        Wait(1);
        Click("Main_OptionButton");
        Wait(0.6f);
        Assert.Equal(Scene.UI.GameCanvas.transform.position, Scene.Get("Option_Panel").transform.position);
        Assert.True(Shown("CtlPro"));
        Assert.Equal(10, Data.SpeedX);

        Click("CtlPro");
        Assert.Equal(1, Pref("zhuanwan"));
        Assert.Equal(14, Data.SpeedX);
        Assert.True(Shown("CtlNormal"));
        Assert.False(Shown("CtlPro"));
        Click("CtlNormal");
        Assert.Equal(0, Pref("zhuanwan"));

        Click("CloseOption");
        Assert.False(Shown("Option_Panel"));
        Wait(0.7f);
        Assert.Equal(Scene.Get("Main_PlayerButton_m1").transform.position, Scene.Get("Main_PlayerButton").transform.position);
    }

    [Fact]
    public void MusicAndSoundTogglesMuteTheirSourcesAndAreSaved()
    {
        Wait(1);
        Click("Main_OptionButton");
        Click("MusicImage1");
        Click("SoundImage1");
        Assert.Equal(0, Pref("Mic"));
        Assert.Equal(0, Pref("Sound"));
        Assert.True(Camera.main.GetComponent<AudioSource>().mute);
        Assert.True(Scene.Audio.GetComponent<AudioSource>().mute);
        Assert.True(CarAudio.Instance.Audio.mute && CarAudio.Instance.A2.mute);
        Assert.Equal("MusicOff", Sprite("MusicImage2"));
        Assert.Equal("SoundOff", Sprite("SoundImage1"));

        Launch();
        Assert.True(Camera.main.GetComponent<AudioSource>().mute);
        Assert.True(CarAudio.Instance.A2.mute);
        Wait(1);
        Click("Main_OptionButton");
        Click("MusicImage1");
        Assert.Equal(1, Pref("Mic"));
        Assert.False(Camera.main.GetComponent<AudioSource>().mute);
        Assert.Equal("MusicOn", Sprite("MusicImage1"));
    }

    [Fact]
    public void GarageSwipesThroughTheCarsBothWaysWithWrapAround()
    {
        OpenGarage();
        Assert.True(Shown("ReadyPanel") && Shown("CarsContent") && Shown("PlayButton"));

        Swipe(-200);
        Assert.Equal(1, Data.CarNo);
        Assert.True(Shown("BuyButton"));
        Assert.False(Shown("PlayButton"));
        Assert.Equal("0/1", Text("VedioCount"));
        Assert.Equal(2f / 3, Scene.Garage.Slider_Accaleration.fillAmount, 3);
        Wait(0.6f);
        Assert.Equal(51.5f, Scene.Garage.CarF.transform.eulerAngles.y, 1);

        Swipe(200);
        Swipe(200);
        Assert.Equal(6, Data.CarNo);
        Assert.Equal("0/3", Text("VedioCount"));
        Assert.Equal(1f, Scene.Garage.Slider_Life.fillAmount, 3);
        Swipe(-200);
        Assert.Equal(0, Data.CarNo);
        Assert.True(Shown("PlayButton"));
    }

    [Fact]
    public void ShortSwipesAndSwipesOffTheCarChangeNothing()
    {
        OpenGarage();
        Swipe(-150);
        Swipe(-300, 100, 200);
        Assert.Equal(0, Data.CarNo);
    }

    [Fact]
    public void EachWatchedVideoCountsAndTheNeededCountUnlocksTheCar()
    {
        OpenGarage();
        for (int i = 0; i < 3; i++) Swipe(200);
        Assert.Equal(4, Data.CarNo);
        Click("BuyButton");
        Assert.Equal("0000100", PlayerPrefs.GetString("LCC"));
        Assert.Equal("1/2", Text("VedioCount"));
        Assert.True(Shown("BuyButton"));
        Click("BuyButton");
        Assert.Equal("CAAA2AA", PlayerPrefs.GetString("LockCar"));
        Assert.True(Shown("PlayButton"));
        Assert.False(Shown("VedioUI"));
        Assert.Contains("[activity] postMessage_JALBEVIA(Video_Event, {\"EventName\":\"ClickVedio_UnLockCar\",\"Page\":\"shop\",\"CarNo\":\"5\"})", Out);
        Assert.Contains("{\"EventName\":\"WatchVedio_UnlockCar_Success\",\"Page\":\"shop\",\"CarNo\":\"5\"}", Out);
    }

    [Fact]
    public void ItemsCostCoinsAndTooFewCoinsOfferAVideoFor300()
    {
        OpenGarage();
        Click("ItemsButton_Little");
        Assert.True(Shown("ItemsContent"));
        Click("BuyRepair");
        Click("BuyGreenLight");
        Click("BuyShield");
        Assert.Equal(500 - 200 - 100 - 150, Pref("G"));
        Assert.Equal(1, Pref("R"));
        Assert.Equal(1, Pref("T1"));
        Assert.Equal(1, Pref("T2"));
        Assert.Equal("1", Text("Tool_2_Shop"));

        Click("BuyGreenLight");
        Assert.Equal(50, Pref("G"));
        Assert.Equal(1, Pref("T1"));
        Assert.True(Shown("MoneyUI"));
        Click("MoneyVideo");
        Assert.Equal(350, Pref("G"));
        Assert.False(Shown("MoneyUI"));
        Assert.Equal("COIN+300", Text("TipText"));
        Assert.Contains("\"btn_name\":\"WatchVedio_AddMoney_Success\"", Out);
    }

    [Fact]
    public void AVideoFromTheMenuGives300Coins()
    {
        Wait(1);
        Click("AddCoinsVideo");
        Assert.Equal(800, Pref("G"));
        Assert.Equal("800", Text("GoldNumberText"));
        Assert.Equal("COIN+300", Text("TipText"));
    }

    [Fact]
    public void ReportedButtonsReachTheActivityAsJson()
    {
        Wait(1);
        Click("Main_PlayerButton");
        Assert.Contains("[activity] postMessage_JALBEVIA(Button_Event, {\"page\":\"menu\",\"btn_name\":\"menu_startgame\",\"btn_type\":\"0\"})", Out);
    }

    [Fact]
    public void MenuEffectsSlidePulseSpinAndHide()
    {
        Transform play = Scene.Get("Main_PlayerButton").transform, halo = Scene.Get("Halo").transform;
        Wait(0.5f);
        Assert.True(Scene.Get("AddCoinsVideo").transform.localScale.x > 1.08f);
        Wait(0.5f);
        Assert.InRange(Scene.Get("AddCoinsVideo").transform.localScale.x, 1f, 1.02f);
        Assert.Equal(Scene.Get("Main_PlayerButton_m1").transform.position, play.position);
        float angle = halo.eulerAngles.y;
        Wait(0.2f);
        Assert.Equal(angle + 2.5f, halo.eulerAngles.y, 2);

        Key(KeyCode.Space, 0.7f);
        Assert.Equal(Scene.Get("Main_PlayerButton_m2").transform.position, play.position);
        Key(KeyCode.S, 0.7f);
        Assert.Equal(Scene.Get("Main_PlayerButton_m1").transform.position, play.position);

        Click("AddCoinsVideo");
        Wait(1.6f);
        Assert.False(Shown("Tip"));
    }

    [Fact]
    public void ATallScreenMovesTheTopOfTheHudDown()
    {
        Vector2 gold = Scene.Get("GoldImage").GetComponent<RectTransform>().anchoredPosition;
        Assert.Equal(-165f, gold.x);
        Screen.SetResolution(1080, 2340, true);
        Launch();
        Assert.Equal(new Vector2(-164.735f, -120f), Scene.Get("GoldImage").GetComponent<RectTransform>().anchoredPosition);
        Assert.Equal(-240f, Scene.Get("SpeedImage").GetComponent<RectTransform>().anchoredPosition.y);
    }
}
