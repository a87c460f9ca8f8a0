/*
 * Tests of the level flow: finding words, finishing a level and opening the next, saving and
 * resuming progress, the rate dialog, a sentence level, wrong and duplicate swipes, and back and
 * escape navigation. Board cuts the grid out of a screen so that boards can be compared, Relaunch
 * restarts on the same data folder and TournamentPoints reads the player's points. The tests rely
 * on the level sheet: level 1 holds RED, BLUE, PINK and GREEN, level 2 CAT, DOG, LION and BEAR,
 * and level 3 is a sentence with three blanks.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests : GameTest
{
    /// <summary>
    /// Skips to the first "board:" line and keeps it together with the lines indented by two spaces
    /// after it, so the whole grid block compares as one string.
    /// </summary>
    static string Board(string screen) => string.Join("\n", screen.Split('\n').SkipWhile(l => !l.StartsWith("board:")).TakeWhile(l => l.StartsWith("board:") || l.StartsWith("  ")));

    /// <summary>A new start on the same data folder, its pop-ups closed, back in the game.</summary>
    string Relaunch()
    {
        // The Close click is unconditional, so this second start must show that pop-up.
        Launch();
        host.Do("click MsgMenu.Actication_controller");
        host.Do("click Close/BasicButtons.Button_goBackMenu");
        return host.Do("click start/BasicButtons.Button_goNextMenu");
    }

    /// <summary>
    /// Points are read from the tournament data source held by the board's add-points event.
    /// </summary>
    int TournamentPoints() => host.Get<StackBoardController>().addTournamentPointsEvent.tournamentDataSource.myPoints;

    [Fact]
    public void CompleteLevelThenNextLevelStartsClean()
    {
        LaunchLevel();
        // The first level-1 word that can already be spelled along a straight run of settled
        // tiles.
        string word = new[] { "RED", "BLUE", "PINK", "GREEN" }.First(w => SwipeFor(w) != null);
        int points = TournamentPoints();
        var screen = host.Do(SwipeFor(word));
        // The word left the board, its slot shows it and a tournament point was raised.
        Assert.Contains(" " + word + " (correct)", screen);
        Assert.Contains(Lines(screen, "slots: "), l => l.Split(' ').Contains(word));
        Assert.Equal(points + 1, TournamentPoints());
        Assert.Equal(string.Concat(new[] { "RED", "BLUE", "PINK", "GREEN" }.Where(w => w != word).SelectMany(w => w).OrderBy(c => c)),
            string.Concat(host.BoardCells().Select(c => c.letter).OrderBy(c => c)));
        // No tile sits above an empty cell: the tiles have fallen into the gap the word left.
        Assert.DoesNotContain(host.BoardCells(), c => c.gridCell.Bottom != null && c.gridCell.Bottom.cell == null);

        // Each next word is found while the letters of the one before still fly: a point each all the same.
        host.Get<StackBoardController>().animatedLetterPrefab.flightTime = 1.5f;
        host.Settle = 0;
        Solve(new[] { "RED", "BLUE", "PINK", "GREEN" }.Where(w => w != word).ToArray());
        // Four seconds lets every flight finish before the points and the end screen are checked.
        screen = host.Do("wait 4");
        Assert.Equal(points + 4, TournamentPoints());
        host.Settle = 2.5f;
        Assert.Contains("== gameEnd ==", screen);
        Assert.EndsWith("| Level 2", Lines(screen, "AfterGame: ").Single());
        Assert.Equal(2, StartManager.levelNum_last);
        // Finishing the level deletes its saved found words and top-board guides.
        Assert.False(PlayerPrefs.HasKey("enLevel_foundedWords"));
        Assert.False(PlayerPrefs.HasKey("enLevel_TopBoard_guides"));

        screen = host.Do("click GameManager.Button_NextLevel");
        Assert.Contains("level: Level 2 | Animals", screen);
        // The slots of level 2 only, none shown, no tile left from level 1.
        Assert.Equal(new[] { "slots: ___ ___", "slots: ____", "slots: ____" }, Lines(screen, "slots: "));
        // The letters of CAT, DOG, LION and BEAR, 14 in all, sorted.
        Assert.Equal("AABCDEGILNOORT", string.Concat(host.BoardCells().Select(c => c.letter).OrderBy(c => c)));
    }

    [Fact]
    public void RateUsComesFirstOnceAfterARateLevelAndTakesStars()
    {
        // Level 2 is followed by the rate dialog.
        LaunchAt(2, 2);
        Solve("CAT", "DOG", "LION", "BEAR");
        var screen = host.Do("click GameManager.Button_NextLevel");
        Assert.Contains("== rateUs ==", screen);
        screen = host.Do("click RateUs.Button_Rate");
        Assert.Contains("== rateUs ==", screen);
        // Rating without choosing stars only shows a toast and keeps the dialog open.
        Assert.Contains("toast: Select the stars", screen);
        Assert.Contains("★★★★☆", host.Do("click RateUs.Button_Star 4"));
        screen = host.Do("click RateUs.Button_Rate");
        Assert.Contains("toast: Thanks for rating", screen);
        Assert.Contains("analytics: GameAnalytics: design RateUs:4", screen);
        Assert.Contains("analytics: Firebase: RateUs_4", screen);
        Assert.Contains("level: Level 3 | Park", screen);
        // Once rated, the dialog is no longer available, so it comes only once.
        Assert.False(host.Get<RateUs>().RateUs_Availability(true));
    }

    [Fact]
    public void LastLevelIsRaisedOnlyWhenPassed()
    {
        // Current level 1, furthest level 3. Passing level 1 advances only the current level.
        LaunchAt(1, 3);
        var screen = Solve("RED", "BLUE", "PINK", "GREEN");
        Assert.Equal(2, StartManager.levelNum_current);
        Assert.Equal(3, StartManager.levelNum_last);
        // No gift bar: the end screen goes straight to the button.
        Assert.Equal("AfterGame: G | R | E | A | T | Level 2", Lines(screen, "AfterGame: ").Single());
    }

    [Fact]
    public void ResumeKeepsFoundWordsBoardAndHints()
    {
        LaunchLevel();
        string word = new[] { "RED", "BLUE", "PINK", "GREEN" }.First(w => SwipeFor(w) != null);
        var found = host.Do(SwipeFor(word));
        var before = host.Do("click HelpButtonManager.Button_help 1");
        // Counts the letters shown in all slot lines. The top help adds exactly one to the count
        // after the found word.
        int Shown(string screen) => Lines(screen, "slots: ").Sum(l => l.Substring(7).Count(char.IsLetter));
        Assert.Equal(Shown(found) + 1, Shown(before));

        var after = Relaunch();
        Assert.Equal(Lines(before, "slots: "), Lines(after, "slots: "));
        // After a restart the slots and the board match the screen taken before it.
        Assert.Equal(Board(before), Board(after));

        // Finished, the level's saves go: the next level shows none of them.
        Solve(new[] { "RED", "BLUE", "PINK", "GREEN" }.Where(w => w != word).ToArray());
        var next = host.Do("click GameManager.Button_NextLevel");
        // Each slot line of the next level shows only underscores and spaces.
        Assert.All(Lines(next, "slots: "), l => Assert.Matches("^slots: [_ ]+$", l));
    }

    [Fact]
    public void LevelPastTheSheetResumesLikeAnyOther()
    {
        // Four levels in the sheet: the fifth is the first one again.
        LaunchAt(5, 5);
        string word = new[] { "RED", "BLUE", "PINK", "GREEN" }.First(w => SwipeFor(w) != null);
        var found = Solve(word);
        // Level 5 shows the name and words of level 1.
        Assert.Contains("level: Level 1 | Colors", found);
        Assert.Contains(Lines(found, "slots: "), l => l.Split(' ').Contains(word));
        var after = Relaunch();
        Assert.Equal(Lines(found, "slots: "), Lines(after, "slots: "));
        Assert.Equal(Board(found), Board(after));
    }

    [Fact]
    public void SentenceLevelFillsItsBlanks()
    {
        var screen = LaunchAt(3, 3).Do("show");
        // A sentence level prints one slot line with its blanks inside the text.
        Assert.Equal(new[] { "slots: The ___ and the ___ ran to the ____" }, Lines(screen, "slots: "));
        string word = new[] { "DOG", "CAT", "TREE" }.First(w => SwipeFor(w) != null);
        screen = Solve(word);
        var filled = new[] { "___", "___", "____" };
        // The found word fills the blank at its own index in DOG, CAT, TREE order, e.g. CAT fills
        // the second blank.
        filled[Array.IndexOf(new[] { "DOG", "CAT", "TREE" }, word)] = word;
        Assert.Equal(new[] { $"slots: The {filled[0]} and the {filled[1]} ran to the {filled[2]}" }, Lines(screen, "slots: "));
    }

    [Fact]
    public void WrongTapAndDuplicateChangeNothing()
    {
        LaunchAt(3, 3);
        host.Settle = 1f;
        var board = Board(host.Do("show"));
        // The grid block's line count minus 2 is the swipe index of the bottom row, counted from
        // the top.
        int bottom = board.Split('\n').Length - 2;
        // Two tiles of the bottom row spell no word of the level nor of the pot.
        string two = board.Split('\n').Last().Substring(8).Replace(" ", "").Substring(0, 2);
        var pot = host.Get<StackBoardController>().wordsPotHolder.wordsPot;
        int points = TournamentPoints();

        // A swipe with no word reads as a single letter and plays no sound.
        var screen = host.Do($"swipe {bottom} 0 right");
        Assert.Contains("(one letter)", screen);
        Assert.DoesNotContain("sounds:", screen);

        screen = host.Do($"swipe {bottom} 0 right {two}");
        Assert.Contains("swiped: " + two + " (wrong)", screen);
        Assert.Contains("sounds: game_wordWrong", screen);
        Assert.Equal(board, Board(screen));
        Assert.Equal(new[] { "slots: The ___ and the ___ ran to the ____" }, Lines(screen, "slots: "));

        // A word of the pot counts once; swiped again it is a duplicate.
        pot.words[two] = true;
        Assert.Contains("(correct)", host.Do($"swipe {bottom} 0 right {two}"));
        screen = host.Do($"swipe {bottom} 0 right {two}");
        Assert.Contains("(wrong)", screen);
        Assert.Contains("sounds: game_duplicated", screen);
        Assert.Equal(board, Board(screen));
        Assert.Equal(new[] { two }, pot.foundedWords_Level);
        Assert.Equal(points + 1, TournamentPoints());
    }

    [Fact]
    public void WrongWordsRaiseTheInstagramTutorial()
    {
        LaunchAt(3, 3);
        host.Settle = 1f;
        int bottom = Board(host.Do("show")).Split('\n').Length - 2;
        for (int i = 0; i < 2; i++)
            Assert.DoesNotContain("instaStory", host.Do($"swipe {bottom} 0 right XX"));
        // The third wrong word in a row shows the story button.
        Assert.Contains(" instaStory", host.Do($"swipe {bottom} 0 right XX"));
    }

    [Fact]
    public void BackAndEscapeFollowTheMenus()
    {
        LaunchLevel();
        Assert.Contains("== main ==", host.Do("click ButtonManager.BackMenu"));
        host.Do("click start/BasicButtons.Button_goNextMenu");
        Assert.Contains("== main ==", host.Do("key Escape"));
        host.Do("click start/BasicButtons.Button_goNextMenu");
        Solve("RED", "BLUE", "PINK", "GREEN");
        // The end screen has no way back.
        Assert.Contains("== gameEnd ==", host.Do("key Escape"));
        // Escape on the end screen neither leaves it nor quits.
        Assert.False(Engine.QuitRequested);
        host.Do("click ButtonManager.BackMenu");
        Assert.Contains("== gameEnd ==", host.Do("show"));
        host.Do("click GameManager.Button_NextLevel");
        Assert.Contains("== main ==", host.Do("key Escape"));
        host.Do("key Escape");
        // Escape from the main menu requests quitting.
        Assert.True(Engine.QuitRequested);
    }
}
