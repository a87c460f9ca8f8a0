/*
 * Tests of the help buttons (shuffle, top help, bottom help) and the bonus-word pot, each driving
 * the game with the host's text commands and checking the printed screen, PlayerPrefs and live
 * objects. Uncover solves other level words until a chosen word lies on a straight run, and Slots
 * and Letters turn a screen or the board into values that can be compared. With the default config
 * the game starts at 250 coins and two of each help in stock, so several tests check that the
 * coins stay unchanged while the stock is used.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class HintTests : GameTest
{
    /// <summary>
    /// Looked up again on each use, so it follows the new host after a relaunch reassigns it.
    /// </summary>
    StackBoardController Board => host.Get<StackBoardController>();

    /// <summary>Finds spellable level words other than the kept one (and its prefixes), until the kept one can be spelled.</summary>
    void Uncover(string kept)
    {
        // Each pass solves the first visible word that is neither a prefix of kept nor has kept as
        // its prefix. With kept "PINK", both PIN and PINK are skipped, so the bonus word PIN stays
        // on the board. The loop stops once kept can be spelled or no word is visible. First
        // throws if every visible word is excluded.
        while (SwipeFor(kept) == null && Board.visibleWords.Count > 0)
            Solve(Board.visibleWords.Select(v => v.wordObject.stackWord).First(w => !kept.StartsWith(w) && !w.StartsWith(kept)));
    }

    /// <summary>
    /// Substring(7) drops the "slots: " prefix. The line "slots: ___ ___" gives the two entries
    /// "___" and "___", and the entries of all slot lines are flattened into one array.
    /// </summary>
    static string[] Slots(string screen) => Lines(screen, "slots: ").SelectMany(l => l.Substring(7).Split(' ')).ToArray();

    /// <summary>
    /// The sorted letters of every tile, a fingerprint that ignores positions, so a board compares
    /// equal to itself after a shuffle.
    /// </summary>
    string Letters() => string.Concat(host.BoardCells().Select(c => c.letter).OrderBy(c => c));

    [Fact]
    public void HelpButtonsAndPotAppearFromTheirLevels()
    {
        var screen = LaunchLevel().Do("show");
        // At level 1 only shuffle and top help are offered, each with a stock of 2. Bottom help
        // and the bonus-word button are absent.
        Assert.Contains("buttons: coin back shuffle(2) topHelp(2) tournamentPoints", screen);
        // Before level 2 a bonus word is no word.
        Uncover("PINK");
        Assert.Contains("swiped: PIN (wrong)", host.Do(SwipeFor("PIN")));
        Assert.Empty(host.Get<WordsPotMenu>().wordsPot_script.wordsPot.foundedWords_Level);

        Solve();
        screen = host.Do("click GameManager.Button_NextLevel");
        Assert.Contains("level: Level 2", screen);
        // From level 2 the bottom help and the bonus-word button join, the pot starting at 0%.
        Assert.Contains("shuffle(2) topHelp(2) bottomHelp(2) bonusWord(0%)", screen);
        // The pot's enable event set the flag that keeps it on.
        Assert.True(PlayerPrefsX.GetBool("EnableWordsPot"));
    }

    [Fact]
    public void ShuffleLaysOutTheUnfoundWordsAgainForOneStock()
    {
        LaunchLevel();
        string found = Board.visibleWords[0].wordObject.stackWord;
        host.Do(SwipeFor(found));
        string left = Letters();
        var screen = host.Do("click HelpButtonManager.Button_help 0");
        // One of the two shuffles in stock is used, so no coins are spent.
        Assert.Contains("shuffle(1)", screen);
        Assert.Contains("coins 250", screen);
        Assert.Equal(left, Letters());
        // The remaining tiles hold exactly the letters of the words not yet found.
        Assert.Equal(string.Concat(Level.Instance.stackWords.Where(w => w != found).SelectMany(w => w).OrderBy(c => c)), left);
        // Every remaining tile sits in the new grid, and some word can be spelled.
        Assert.All(host.BoardCells(), c => Assert.Same(c, c.gridCell.cell));
        Assert.NotEmpty(Board.visibleWords);
    }

    [Fact]
    public void TopHelpShowsALetterOfASpellableWordThatStaysAfterARestart()
    {
        LaunchLevel();
        string word = Board.visibleWords[0].wordObject.stackWord;
        // The first letter followed by underscores, e.g. "RED" gives "R__", which assumes the hint
        // goes to the first visible word.
        string hinted = word[0] + new string('_', word.Length - 1);
        var screen = host.Do("click HelpButtonManager.Button_help 1");
        Assert.Contains(hinted, Slots(screen));
        Assert.Equal(1, Slots(screen).Count(s => s != new string('_', s.Length)));
        Assert.Contains("topHelp(1)", screen);

        // A fresh start on the same data folder. The special-package pop-up is closed only when it
        // shows, then play resumes the level with its hint and the reduced stock.
        host = GameHost.Start(dataDir);
        if (host.Do("wait 1").Contains("== specialPackage"))
            host.Do("click Close/BasicButtons.Button_goBackMenu");
        screen = host.Do("click start/BasicButtons.Button_goNextMenu");
        Assert.Contains(hinted, Slots(screen));
        Assert.Contains("topHelp(1)", screen);
    }

    [Fact]
    public void BottomHelpHighlightsOneMoreTileOfASpellableWord()
    {
        // Level 2 is the first level with bottom help.
        LaunchAt(2, 2);
        var cells = Board.visibleWords[0].visibleCells;
        host.Do("click HelpButtonManager.Button_help 2");
        var screen = host.Do("click HelpButtonManager.Button_help 2");
        // Ordering the guided tiles by their index in the word's visible cells shows that the two
        // presses marked its first two tiles, in order.
        Assert.Equal(cells.Take(2), host.BoardCells().Where(c => c.StackGuide).OrderBy(cells.IndexOf));
        // Both presses came from the stock of 2, so the button now shows its price and the coins
        // are still 250.
        Assert.Contains("bottomHelp($40)", screen);
        Assert.Contains("coins 250", screen);
        // A shuffle lays the tiles out afresh, unmarked.
        host.Do("click HelpButtonManager.Button_help 0");
        Assert.DoesNotContain(host.BoardCells(), c => c.StackGuide);
    }

    [Fact]
    public void HelpUsesStockFirstThenCoinsAndOpensTheShopWhenShort()
    {
        // One shuffle in stock, then 100 coins each, and no top help in stock at 60 coins each.
        Remote("{'helpButton': {'shuffle_Count': 1, 'shuffle_Coin': 100, 'topHelp_Count': 0, 'topHelp_Coin': 60}}");
        LaunchLevel();
        Assert.Contains("coins 250", host.Do("click HelpButtonManager.Button_help 0"));
        // After the stock is used, each shuffle costs 100: 250, then 150, then 50.
        Assert.Contains("coins 150", host.Do("click HelpButtonManager.Button_help 0"));
        Assert.Contains("coins 50", host.Do("click HelpButtonManager.Button_help 0"));

        // 50 coins: a shuffle at 100 opens the shop (then its video offer), leaving board and coins as they were.
        var board = host.BoardCells().Select(c => (c.letter, c.row, c.col)).ToList();
        Assert.Contains("== shop ==  coins 50", host.Do("click HelpButtonManager.Button_help 0"));
        host.Do("click ButtonManager.BackMenu");
        // The first back leaves the shop for the video offer and the second returns to the game,
        // whose buttons now show prices.
        Assert.Matches(@"== game ==  coins 50\n.* shuffle\(\$100\) topHelp\(\$60\)", host.Do("click ButtonManager.BackMenu"));
        Assert.Equal(board, host.BoardCells().Select(c => (c.letter, c.row, c.col)));

        // The top help at 60 goes to the shop too, and no letter is shown.
        Assert.Contains("== shop ==  coins 50", host.Do("click HelpButtonManager.Button_help 1"));
        host.Do("click ButtonManager.BackMenu");
        // The top help spent nothing and revealed no letter, so every slot is still all
        // underscores.
        Assert.All(Slots(host.Do("click ButtonManager.BackMenu")), s => Assert.Matches("^_+$", s));
    }

    [Fact]
    public void BonusWordsFillThePotWhichPaysAndStartsTheNextLoop()
    {
        Launch();
        // Pot enabled with four bonus words already counted, so the next bonus word completes the
        // loop.
        PlayerPrefsX.SetBool("EnableWordsPot", true);
        PlayerPrefs.SetInt("foundedCount_current", 4);
        host.Do("click MsgMenu.Actication_controller");
        host.Do("click start/BasicButtons.Button_goNextMenu");
        Uncover("PINK");

        // The letters fly to the pot button.
        host.Settle = 0;
        Assert.Contains("sounds: game_podWord", host.Do(SwipeFor("PIN")));
        var flying = GameObject.FindGameObjectWithTag("wordspot").transform.GetComponentsInChildren<AnimatedLetterPrefab>();
        Assert.Equal("PIN", string.Concat(flying.Select(l => l.letterText.text)));
        host.Settle = 2.5f;
        var screen = host.Do("wait 2.5");
        // The loop paid 25 coins (250 to 275), raised loopNum to 1 and reset the count to 0.
        Assert.Contains("coins 275", screen);
        Assert.Contains("sounds: game_podCoinPop", screen);
        Assert.Equal((1, 0), (PlayerPrefs.GetInt("loopNum_current"), PlayerPrefs.GetInt("foundedCount_current")));
        Assert.Contains("WordsPotMenu: PIN | +25", host.Do("click WordsPotMenu.Button_WordPot"));

        // Again it is a duplicate; a new one fills the new loop.
        screen = host.Do(SwipeFor("PIN"));
        Assert.Contains("game_duplicated", screen);
        Assert.Contains("WordsPotMenu: PIN | +25", screen);
        // INK is the first word of the new loop: one of five shows as 20%.
        Assert.Contains("bonusWord(20%)", host.Do(SwipeFor("INK")));
        host.Do("click WordsPotMenu.Button_WordPot");
        Assert.Contains("WordsPotMenu: PIN | INK | +25", host.Do("click WordsPotMenu.Button_WordPot"));

        // The level's list is cleared at its end.
        host.Do(SwipeFor("PINK"));
        Solve();
        Assert.Contains("== gameEnd ==", host.Do("show"));
        // By the end screen the level's bonus-word list is empty again.
        Assert.Empty(host.Get<WordsPotMenu>().wordsPot_script.wordsPot.foundedWords_Level);
    }
}
