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

    /// <summary>Starts the game and presses play: the first level's game screen.</summary>
    protected GameHost LaunchLevel()
    {
        Launch();
        host.Do("click MsgMenu.Actication_controller");
        host.Do("click start/BasicButtons.Button_goNextMenu");
        return host;
    }

    protected string Log(string name)
    {
        var path = Path.Combine(dataDir, name);
        return File.Exists(path) ? File.ReadAllText(path) : "";
    }

    public void Dispose()
    {
        Environment.SetEnvironmentVariable("REMOTE_CONFIG", null);
        try { Directory.Delete(dataDir, true); } catch (IOException) { }
    }
}
