/*
 * Runs the example program on scripted input. Five one-frame Space presses start the player, and
 * 100 more frames reach frame 105 at (2,2). The crash chord and 200 frames then quit before the
 * last line is read.
 */
using System;
using System.IO;
using Xunit;

public class ExampleTests
{
    [Fact]
    public void PlaysTheLevelFromItsInputAndEndsWhenTheGameQuits()
    {
        LevelTest.Reset();
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        Console.SetIn(new StringReader("1 Space\n1 Space\n1 Space\n1 Space\n1 Space\n100\n1 C R A S H\n200\nnever read\n"));

        typeof(Level).Assembly.EntryPoint.Invoke(null, new object[] { new string[0] });

        Assert.Contains("frame 105: player (2.00, 2.00) West, charge 3, dead False, camera (2.00, 1.00), target on, time scale 1\n", output.ToString());
        Assert.Contains("time scale 0.05\nThe game quit.\n", output.ToString());
    }
}
