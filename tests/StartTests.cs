/*
 * Checks a fresh start: the first launch opens the pushReward screen with 250 coins, and after it
 * is dismissed, Play opens Level 1 with every slot hidden and a board made from the level's
 * letters. A second test loads level 1 straight from a LevelHolder and checks its name, words and
 * type.
 */
using System.Linq;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void FirstStartOpensMainMenuThenPlayShowsLevelOne()
    {
        var screen = Launch().Do("show");
        Assert.Contains("== pushReward ==  coins 250", screen);

        host.Do("click MsgMenu.Actication_controller");
        screen = host.Do("click start/BasicButtons.Button_goNextMenu");
        Assert.Contains("== game ==", screen);
        Assert.Contains("level: Level 1 | Colors", screen);
        // Every slot is still hidden.
        var slots = Lines(screen, "slots: ");
        Assert.NotEmpty(slots);
        Assert.All(slots, l => Assert.Matches("^slots: [_ ]+$", l));
        // The board holds exactly the letters of the level's words.
        var board = string.Concat(host.BoardCells().Select(c => c.letter).OrderBy(c => c));
        var words = string.Concat(string.Concat(Level.Instance.stackWords).OrderBy(c => c));
        Assert.Equal(words, board);
    }

    [Fact]
    public void LevelHolderLoadsLevelOneFromTheSheet()
    {
        Launch();
        // Falls back to a fresh instance when no LevelHolder asset loads.
        var holder = UnityEngine.Resources.Load<LevelHolder>("LevelHolder") ?? UnityEngine.ScriptableObject.CreateInstance<LevelHolder>();
        holder.SetCurrentLevel(1, LevelType.normal);
        Assert.Equal("Colors", holder.currentLevel.levelName);
        Assert.Equal(new[] { "RED", "BLUE", "GREEN", "PINK" }, holder.currentLevel.stackWords);
        Assert.False(holder.currentLevel.sentenceType);
    }
}
