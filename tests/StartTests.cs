/*
 * Feeds a typed command script through Console.In to Program.Main in play mode. It checks the race
 * output, a call's printed result and the errors for an unknown command, object and method, all
 * with exit code 0.
 */
using System;
using System.IO;
using Xunit;

public class StartTests : SceneTest
{
    [Fact]
    public void PlaySceneRunsFromTypedCommands()
    {
        TextReader input = Console.In;
        Console.SetIn(new StringReader("wait 3.1\ncall race PrepareRace\ncall race EndRoutePreview\ncall race EndCountdown\n"
            + "call player SetItem Missile\ncall player UseItem\nwait 0.2\ncall player HasItem\ncall race EndRace\nwait 2.1\n"
            + "jump\ncall nobody Run\ncall race Fly\n"));
        int exitCode = Program.Main(new[] { "play", "SINGLE", "0", "1" });
        Console.SetIn(input);

        Assert.Equal(0, exitCode);
        Assert.Contains("RaceManager - Participants Recruited: 5", Output);
        Assert.Contains("********** StartRace", Output);
        // Carriage returns are removed so the check holds whichever line ending the console
        // writes.
        Assert.Contains("> call player HasItem\nFalse", Output.Replace("\r", ""));
        Assert.Contains("Replayer 1 - Swoon", Output);
        Assert.Contains("********** CloseRace", Output);
        Assert.Contains("unknown command: jump", Output);
        Assert.Contains("unknown object: nobody", Output);
        Assert.Contains("unknown method: race Fly", Output);
    }
}
