using System;
using System.IO;
using System.Linq;
using Xunit;

// The engine stand-in is static: one scene at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of the tests: each test starts the game through the host on a fresh data folder.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string dataDir = Path.Combine(Path.GetTempPath(), "wordstack-test-" + Guid.NewGuid().ToString("N"));
    protected GameHost host;

    protected GameHost Launch()
    {
        host = GameHost.Start(dataDir);
        return host;
    }

    /// <summary>Starts the game and closes the first popup: the main menu's screen.</summary>
    protected string LaunchMain()
    {
        Launch();
        return host.Do("click MsgMenu.Actication_controller");
    }

    /// <summary>Starts the game and presses play: the first level's game screen.</summary>
    protected GameHost LaunchLevel()
    {
        LaunchMain();
        host.Do("click start/BasicButtons.Button_goNextMenu");
        return host;
    }

    /// <summary>Starts the game at a level the player reached before, and presses play.</summary>
    protected GameHost LaunchAt(int current, int last)
    {
        Launch();
        StartManager.levelNum_current = current;
        StartManager.levelNum_last = last;
        host.Do("click MsgMenu.Actication_controller");
        host.Do("click start/BasicButtons.Button_goNextMenu");
        return host;
    }

    /// <summary>The server's remote config for the next launches: remote_key -> JSON object; ' stands for ".</summary>
    protected void Remote(string json)
    {
        string file = Path.Combine(Directory.CreateDirectory(dataDir).FullName, "remote.json");
        File.WriteAllText(file, json.Replace('\'', '"'));
        Environment.SetEnvironmentVariable("REMOTE_CONFIG", file);
    }

    /// <summary>The swipe that spells the word along a straight run of tiles at rest, or null.</summary>
    protected string SwipeFor(string word)
    {
        var cells = host.BoardCells().Where(c => Math.Abs(c.transform.localPosition.x - c.endPosition.x) + Math.Abs(c.transform.localPosition.y - c.endPosition.y) < 0.01f).ToList();
        int top = host.BoardCells().Max(c => c.row);
        foreach (var start in cells.Where(c => c.letter == word[0]))
            foreach (var (dir, dr, dc) in new[] { ("right", 0, 1), ("left", 0, -1), ("up", 1, 0), ("down", -1, 0) })
                if (Enumerable.Range(0, word.Length).All(k => cells.Any(c => c.row == start.row + dr * k && c.col == start.col + dc * k && c.letter == word[k])))
                    return $"swipe {top - start.row} {start.col} {dir} {word}";
        return null;
    }

    /// <summary>Swipes the words (none: the level's words not found yet) in whatever order the board lets them be spelled; returns the last screen.</summary>
    protected string Solve(params string[] words)
    {
        var todo = (words.Length > 0 ? words : Level.Instance.stackWords.Except(Level.Instance.foundedWords)).ToList();
        string screen = null;
        int waits = 0;
        while (todo.Count > 0)
        {
            var word = todo.FirstOrDefault(w => SwipeFor(w) != null);
            if (word == null)
            {
                // Tiles still falling: a frame later, for at most three seconds.
                Assert.True(waits++ < 60, "no word of " + string.Join(" ", todo) + " on the board");
                host.Do("wait 0.05");
                continue;
            }
            screen = host.Do(SwipeFor(word));
            Assert.Contains("swiped: " + word + " (correct)", screen);
            todo.Remove(word);
        }
        return screen;
    }

    /// <summary>The screen's lines that begin so, e.g. "slots: ".</summary>
    protected static string[] Lines(string screen, string start) => screen.Split('\n').Where(l => l.StartsWith(start)).ToArray();

    protected string Log(string name)
    {
        var path = Path.Combine(dataDir, name);
        return File.Exists(path) ? File.ReadAllText(path) : "";
    }

    public void Dispose()
    {
        Environment.SetEnvironmentVariable("REMOTE_CONFIG", null);
        Environment.SetEnvironmentVariable("GAME_SERVER", null);
        try { Directory.Delete(dataDir, true); } catch (IOException) { }
    }
}
