/*
 * Drives Level.Main with three console lines and checks the state printed after the first, the
 * line format printed after the second and the velocity printed after the third.
 */
using System;
using System.IO;
using Xunit;

public class ExampleTests : SceneTest
{
    [Fact]
    public void ExamplePlaysEachLineAndAnswersABadOneWithTheFormat()
    {
        var output = new StringWriter();
        Console.SetOut(output);
        Console.SetIn(new StringReader("Horizontal=1 40\nJump\nJump 5\n"));
        Level.Main();
        Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
        string[] lines = output.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries);
        Assert.StartsWith("scene 0 | man (2.28, 0.30, 0.00) v (3.00, 0.00)", lines[0]);
        Assert.StartsWith("each line:", lines[1]);
        Assert.Contains("v (1.50, 5.22)", lines[2]);
    }
}
