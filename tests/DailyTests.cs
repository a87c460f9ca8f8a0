using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

public class DailyTests : GameTest
{
    /// <summary>Starts the game with the server's daily settings and closes the first popup: the main menu.</summary>
    string LaunchMain(string dailyGame)
    {
        Remote("{\"dailyGame\": " + dailyGame + "}");
        return LaunchMain();
    }

    /// <summary>The main menu left for the settings and opened again: the daily button is enabled anew.</summary>
    string ReopenMain()
    {
        host.Do("click setting/BasicButtons.Button_goNextMenu");
        return host.Do("click back/ButtonManager.BackMenu");
    }

    /// <summary>A round finished a while ago: the main menu opened again shows the cooldown.</summary>
    string FinishedRoundAgo(TimeSpan ago)
    {
        PlayerPrefs.SetInt("stage_current", 2);
        PlayerPrefs.SetString("lastDailyGame", (DateTime.Now - ago).ToString(CultureInfo.InvariantCulture));
        return ReopenMain();
    }

    [Fact]
    public void DailyRoundPlaysApartFromTheLevelAndEndsOnTheReward()
    {
        LaunchMain("{\"lockLevel\": 1}");
        host.Do("click start/BasicButtons.Button_goNextMenu");
        var level = Solve(Level.Instance.stackWords.First(w => SwipeFor(w) != null));
        var screen = host.Do("click back/ButtonManager.BackMenu");
        Assert.Contains("daily: Daily puzzle", screen);

        // The first round is the picture kind (the saved alternation flips on each new round), its number hidden.
        screen = host.Do("click DailyGameBtn.Button_StartDaily");
        Assert.Contains("level:  | In the picture", screen);
        Assert.Contains("picture: 0", screen);
        Assert.All(Lines(screen, "slots: "), l => Assert.Matches("^slots: [_ ]+$", l));
        Assert.Contains("analytics: Firebase: DailyGame_Start", screen);

        screen = Solve();
        Assert.Contains("== gameEnd ==", screen);
        Assert.Contains("AfterGame: G | R | E | A | T | Daily reward", screen);
        Assert.Equal(1, StartManager.levelNum_current);

        screen = host.Do("click GameManager.Button_NextLevel");
        Assert.Contains("== luckyWheel ==", screen);
        Assert.Equal(1, PlayerPrefs.GetInt("stage_current"));
        screen = host.Do("click back/ButtonManager.BackMenu");
        Assert.Contains("daily: Daily reward", screen);
        Assert.Contains("== luckyWheel ==", host.Do("click DailyGameBtn.Button_StartDaily"));

        // One spin grants one slice and ends the round: the button shows the countdown.
        var help = host.Get<HelpButtonManager>();
        int Stock() => PlayerPrefs.GetInt("coin", 250) + help.helpShuffle_count + help.helpTop_count + help.helpBottom_count;
        int stock = Stock();
        screen = host.Do("click LuckyWheel.Button_Spin");
        Assert.Matches(@"LuckyWheel: Lucky wheel \| Spin \| ((50|100) coins|1 (shuffle|letter hint|word hint))\n", screen);
        Assert.True(Stock() > stock);
        // The round's end is read back the same under another culture of the device.
        var culture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        screen = host.Do("click back/ButtonManager.BackMenu");
        CultureInfo.CurrentCulture = culture;
        Assert.Matches(@"daily: 50 \| 23:59:\d\d\n", screen);

        // The W key opens the wheel again: nothing more to win.
        stock = Stock();
        host.Do("key W");
        screen = host.Do("click LuckyWheel.Button_Spin");
        Assert.Contains("LuckyWheel: Lucky wheel | Spin\n", screen);
        Assert.Equal(stock, Stock());

        // The normal level is where it was, with its found word.
        host.Do("click back/ButtonManager.BackMenu");
        screen = host.Do("click start/BasicButtons.Button_goNextMenu");
        Assert.Contains("level: Level 1 | Colors", screen);
        Assert.Equal(Lines(level, "slots: "), Lines(screen, "slots: "));
    }

    [Fact]
    public void CooldownOffersTheUnlockAndCoinsStartANewRoundAtOnce()
    {
        LaunchMain("{\"lockLevel\": 1}");
        var screen = FinishedRoundAgo(TimeSpan.FromHours(1));
        Assert.Matches(@"daily: 50 \| 22:59:\d\d\n", screen);

        screen = host.Do("click DailyGameBtn.Button_StartDaily");
        Assert.Contains("== dailyUnlockWithCoin ==  coins 250", screen);
        Assert.Contains("DailyUnlock: Unlock now for 50 coins", screen);

        screen = host.Do("click DailyUnlockWithCoinDialogManager.YesBtn");
        // The kind alternates: the launch began a picture round, this one is plain, its counter moved to level 2.
        Assert.Contains("== game ==  coins 200", screen);
        Assert.Contains("level:  | Sports", screen);
        Assert.Contains("analytics: Firebase: DailyGame_StartWithCoin", screen);
        Assert.Equal(0, PlayerPrefs.GetInt("stage_current"));
    }

    [Fact]
    public void PlainOnlySettingPlaysNoPicture()
    {
        LaunchMain("{\"lockLevel\": 1, \"dailyWithOrWithoutPicSelection\": 0}");
        var screen = host.Do("click DailyGameBtn.Button_StartDaily");
        Assert.Contains("level:  | Weather", screen);
        Assert.DoesNotContain("picture:", screen);
    }

    [Fact]
    public void CooldownWithoutEnoughCoinsShowsOnlyTheCountdown()
    {
        LaunchMain("{\"lockLevel\": 1, \"dailyUnlockWithCoin\": 300}");
        var screen = FinishedRoundAgo(TimeSpan.FromHours(23));
        Assert.Matches(@"daily: 00:59:\d\d\n", screen);

        screen = host.Do("click DailyGameBtn.Button_StartDaily");
        Assert.Contains("== main ==  coins 250", screen);
        Assert.DoesNotContain("analytics:", screen);
    }

    [Fact]
    public void NewerRemoteVersionMakesTheButtonOpenTheUpdateUrl()
    {
        var screen = LaunchMain("{\"lockLevel\": 1, \"version\": 2}");
        Assert.Contains("daily: Update the game", screen);
        screen = host.Do("click DailyGameBtn.Button_StartDaily");
        Assert.Contains("urls: https://example.com/update", screen);
        Assert.Contains("== main ==", screen);
    }

    [Fact]
    public void BelowLockLevelOnlyTheToastAndBelowShowLevelNoButton()
    {
        // The server's settings arrive after the main menu's button came up.
        var screen = LaunchMain("{\"showLevel\": 2, \"version\": 2}");
        Assert.Contains("daily: Update the game", screen);
        screen = host.Do("click DailyGameBtn.Button_StartDaily");
        Assert.Contains("toast: Daily puzzle opens at level 2", screen);
        Assert.Contains("== main ==", screen);
        Assert.DoesNotContain("urls:", screen);

        screen = ReopenMain();
        Assert.Contains("== main ==", screen);
        Assert.DoesNotContain("startDaily", screen);
        Assert.DoesNotContain("daily:", screen);
    }
}
