/*
 * Tests of what the player sees: the background packs and their colours, the language switch with
 * its right-to-left text and separate progress, the tournament dialogs and end-of-tournament
 * reward, toasts, sounds, congratulation letters, encouragement toasts and the title. Tournament
 * builds the remote config that sets a tournament's start and length, and ReachLevelTwo leaves the
 * player on the main menu with level 2 open. Relaunches on the same data folder check what each
 * choice keeps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class LooksTests : GameTest
{
    /// <summary>
    /// The "s" format writes DateTime.Now as a sortable local time with no offset.
    /// </summary>
    static string Tournament(DateTime start, int minutes) =>
        "{\"tournament\": {\"durationInMinutes\": " + minutes + ", \"startDateTime\": \"" + start.ToString("s") + "\"}}";

    /// <summary>Level 1 solved, level 2 open: back on the main menu.</summary>
    void ReachLevelTwo()
    {
        LaunchLevel();
        Solve();
        host.Do("click GameManager.Button_NextLevel");
        host.Do("click ButtonManager.BackMenu");
    }

    [Fact]
    public void BackgroundMenuListsPacksInRemoteOrderAndAnOpenChoiceRecolorsFadesAndIsKept()
    {
        // The server moves Night to the second slot (opened at level 2) and Forest to the last.
        var remote = "{\"background\": {\"isBackgroundListRemote\": true, \"backgroundRemoteList\": [{\"name\": \"Night\", \"order\": 2}, {\"name\": \"Forest\", \"order\": 5}]}}";
        Remote(remote);
        ReachLevelTwo();
        var screen = host.Do("click background/BasicButtons.Button_goNextMenu");
        Assert.Contains("Background: Sunrise | Night | Ocean (Level 4) / Desert (Level 6) | Forest (Level 8)\nshown: Sunrise | buttons #F28C38 text #3B2417", screen);
        // The third pack opens at level 4, so choosing it at level 2 leaves Sunrise shown.
        Assert.Contains("shown: Sunrise |", host.Do("click Pack0_2/BackgroundPack.Button_SelectBackground"));

        host.Settle = 0.1f;
        // A short settle catches the fade, with both backgrounds shown.
        Assert.Contains("shown: Night Sunrise (fading)", host.Do("click Pack0_1/BackgroundPack.Button_SelectBackground"));
        host.Settle = 2.5f;
        Assert.Contains("shown: Night | buttons #5C4AA8 text #F2F0FF", host.Do("wait 1"));
        host.Do("click ButtonManager.BackMenu");
        host.Do("click start/BasicButtons.Button_goNextMenu");
        var night = Resources.Load<BackgroundList>("BackgroundList").backgroundList.First(b => b.Name == "Night").info;
        // The board tiles take the chosen pack's normal letter colour from the BackgroundList
        // resource.
        Assert.All(host.BoardCells(), c => Assert.Equal(night.stackLetter_normal, c.background.color));

        // The next start shows it at once, its colour on the title too.
        host = GameHost.Start(dataDir);
        var shown = host.Get<BackgroundManager>().background_parent;
        // Only the kept pack is built under the background parent, with no fade from the default
        // pack.
        Assert.Equal(new[] { "Night" }, Enumerable.Range(0, shown.childCount).Select(i => shown.GetChild(i).name));
        // The title colour is the pack's button colour as an RGB hex string.
        Assert.Equal(ColorUtility.ToHtmlStringRGB(night.btnGameColor), GameNamePack.gameNameColor);
    }

    [Fact]
    public void LanguageMenuShowsEachReachedLevelAndSwitchesTextsDirectionAndProgress()
    {
        ReachLevelTwo();
        host.Do("click setting/BasicButtons.Button_goNextMenu");
        // Each language lists its own furthest level: English 2, Persian 1.
        Assert.Contains("Language: English | 2 | Persian | 1", host.Do("click language/BasicButtons.Button_goNextMenu"));
        host.Do("click Persian/LanguageBtn.Button_SelectLanguage");
        // Right to left: texts shown reversed, the level number before the word.
        var screen = host.Do("click ButtonManager.BackMenu");
        Assert.Contains("daily: هنازور یامعم", screen);
        Assert.Contains("title: هملک / نیچ", screen);
        // Persian progress is kept apart, so it opens at level 1.
        Assert.Contains("level: 1 هلحرم | اه‌گنر", host.Do("click start/BasicButtons.Button_goNextMenu"));
        host.Do("click ButtonManager.BackMenu");
        host.Do("click setting/BasicButtons.Button_goNextMenu");
        Assert.Contains("Language: یسیلگنا | 2 | یسراف | 1", host.Do("click language/BasicButtons.Button_goNextMenu"));
        host.Do("click English/LanguageBtn.Button_SelectLanguage");
        screen = host.Do("click ButtonManager.BackMenu");
        Assert.Contains("daily: Daily puzzle", screen);
        Assert.Contains("title: WORD / STACK", screen);
        // Switching back resumes English at level 2.
        Assert.Contains("level: Level 2 | Animals", host.Do("click start/BasicButtons.Button_goNextMenu"));
    }

    [Fact]
    public void TournamentStartDialogShowsTitleLevelAndCountdown()
    {
        Remote(Tournament(DateTime.Now.AddMinutes(-30), 90));
        LaunchMain();
        var screen = host.Do("click tournamentMain/BasicButtons.Button_goNextMenu");
        // Started 30 minutes ago for 90, so about an hour is left. The pattern accepts 01:00:00 as
        // well as 00:59:ss, depending on when the clock is read.
        Assert.Matches(@"TournamentStart: Level 1 \| Weekly tournament \| (00:59:\d\d|01:00:00) \| Solve levels to earn points", screen);
        Assert.Contains("level: Level 1 | Colors", host.Do("click StartLevel/TournamentStartDialogManager.OnStartLevelBtn"));
    }

    [Fact]
    public void EndedTournamentRewardsItsPointsOnceAtStart()
    {
        // Points count while the tournament runs: one a found word.
        var start = DateTime.Now.AddMinutes(-10);
        Remote(Tournament(start, 60));
        LaunchLevel();
        // Solving the level's four words earns four points while the tournament runs.
        Solve();

        // The same start with a 5-minute length puts the tournament's end five minutes in the past
        // at the next start.
        Remote(Tournament(start, 5));
        host = GameHost.Start(dataDir);
        // Four points: only Sara (6) is ahead of the seven players; rank 2 earns 200 coins.
        Assert.Contains("== tournamentReward ==  coins 250\nbuttons: coin\nTournamentReward: Your rank: 2 of 7 | Collect | Weekly tournament | Finished", host.Do("show"));
        // The standings by rank: the player ahead of Reza, who has as many points.
        Assert.Contains("== tournament ==  coins 450\nbuttons: back\nTournament: Weekly tournament | 1. Sara 6 | 2. You 4 | 3. Reza 4 | 4. Mina 3 | 5. Ali 2 | 6. Nima 1 | 7. Lea 0\n",
            host.Do("click TournamentRewardDialogManager.OnCollectBtn"));

        host = GameHost.Start(dataDir);
        // The reward is shown only once.
        Assert.DoesNotContain("tournamentReward", host.Do("show"));
    }

    [Fact]
    public void EndedTournamentWithoutAnAwardedRankShowsNoRewardAndTheStartDialogSaysFinished()
    {
        Remote(Tournament(DateTime.Now.AddDays(-2), 60));
        Launch();
        // Started two days ago for an hour, with no points earned. The second start is the one
        // checked.
        host = GameHost.Start(dataDir);
        var screen = host.Do("show");
        Assert.DoesNotContain("tournamentReward", screen);
        if (screen.Contains("== specialPackage"))
            host.Do("click Close/BasicButtons.Button_goBackMenu");
        Assert.Contains("TournamentStart: Level 1 | Weekly tournament | Finished |", host.Do("click tournamentMain/BasicButtons.Button_goNextMenu"));
    }

    [Fact]
    public void ToastShowsItsTextWithThePlaceholderFilledForFiveSeconds()
    {
        Remote("{\"dailyGame\": {\"lockLevel\": 5}}");
        LaunchMain();
        // The toast fills in the remote lockLevel of 5.
        Assert.Contains("toast: Daily puzzle opens at level 5\n", host.Do("click DailyGameBtn.Button_StartDaily"));
        Assert.Contains("toast: Daily puzzle opens at level 5\n", host.Do("wait 2.3"));
        // The extra 0.4 s carries the toast past five seconds after the click, and it is gone.
        Assert.DoesNotContain("toast:", host.Do("wait 0.4"));
    }

    [Fact]
    public void LevelFeedbackPlaysSoundsAndLaysOutTheCongratulationLetters()
    {
        LaunchMain();
        Assert.Contains("sounds: game_subjectPresent\n", host.Do("click start/BasicButtons.Button_goNextMenu"));
        // Two letters are never a word of the level.
        var row = string.Concat(host.BoardCells().Where(c => c.row == 0).OrderBy(c => c.col).Take(2).Select(c => c.letter));
        var played = AudioManager.instance.itemsPlayed;
        int before = played.Count;
        Assert.Contains("sounds: game_wordWrong\n", host.Do($"swipe {host.BoardCells().Max(c => c.row)} 0 right {row}"));
        // A rising select sound for each tile, then the word's.
        var heard = played.Skip(before).ToList();
        Assert.Equal(3, heard.Count);
        // Two consecutive select sounds, e.g. select3 then select4, inside the select1 to select10
        // range, followed by the word's sound.
        Assert.True(heard[0] >= AudioManager.ItemEnum.game_select1 && heard[0] + 1 == heard[1] && heard[1] <= AudioManager.ItemEnum.game_select10);
        Assert.Equal(AudioManager.ItemEnum.game_wordWrong, heard[2]);
        var screen = Solve();
        Assert.Contains("sounds: game_wordRight changeLevel\n", screen);
        // Centred on x = 0, as far apart as the scene's first two slots.
        Assert.Contains("congrat: G@-180 R@-90 E@0 A@90 T@180\n", screen);
    }

    [Fact]
    public void EncouragementToastsShowTheTextsShuffledWithoutRepeats()
    {
        LaunchLevel();
        var manager = host.Get<ImageToastManager>();
        var shown = new List<string>();
        // Reports a found word every 0.1 s for up to 300 tries. When a toast appears, its text is
        // recorded and 3 s are run so that it can hide before the next try.
        for (int i = 0; i < 300 && shown.Count < 12; i++)
        {
            manager.OnNewWordFounded("RED");
            host.Run(0.1f);
            if (manager.toastObject.activeSelf)
            {
                shown.Add(manager.toastObject.GetComponent<RTLTMPro.RTLTextMeshPro>().text);
                host.Run(3f);
            }
        }
        Assert.Equal(12, shown.Count);
        // Each round of three shows every text once.
        var texts = new[] { "Amazing!", "Keep going!", "Well done!" };
        for (int round = 0; round < 4; round++)
            Assert.Equal(texts, shown.Skip(round * 3).Take(3).OrderBy(t => t, StringComparer.Ordinal));
    }

    [Fact]
    public void TitleIsLaidOutWordPerRowAndRightToLeftInPersian()
    {
        Launch();
        Assert.Contains("title: WORD / STACK\n", host.Do("show"));
        host.Do("click MsgMenu.Actication_controller");
        host.Do("click setting/BasicButtons.Button_goNextMenu");
        host.Do("click language/BasicButtons.Button_goNextMenu");
        host.Do("click Persian/LanguageBtn.Button_SelectLanguage");
        host = GameHost.Start(dataDir);
        // After switching to Persian, the next start opens with a pop-up that this click closes.
        host.Do("click Close/BasicButtons.Button_goBackMenu");
        // Shown reversed, as the host prints right-to-left text: "کلمه" above "چین".
        Assert.Contains("title: هملک / نیچ\n", host.Do("show"));
    }
}
