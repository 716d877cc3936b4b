/*
 * Tests Res.Open, which inflates gzip resources, passes plain ones through and returns null for a
 * missing name, and Sfx, which creates an AudioClip and copies samples into it.
 */
using System.IO;
using Schedule2;
using Schedule2.Game;
using Xunit;

public class Schedule2Tests
{
    static string Read(string name)
    {
        using var stream = Res.Open(name);
        return new StreamReader(stream).ReadToEnd();
    }

    [Fact]
    public void OpenInflatesGzipAndPassesOthersThrough()
    {
        Assert.Equal("gzipped text\n", Read("packed.txt.gz"));
        Assert.Equal("plain text\n", Read("plain.txt"));
        Assert.Null(Res.Open("missing.txt"));
    }

    [Fact]
    public void SetDataPutsSamplesIntoTheClip()
    {
        // Two samples on two channels make four interleaved floats, and SetData on a null clip
        // returns false.
        var clip = Sfx.Create("beep", 2, 2, 44100, false);
        Assert.True(Sfx.SetData(clip, new[] { 0.1f, -0.2f, 0.3f, -0.4f }, 0));
        Assert.Equal(("beep", 2, 2, 44100), (clip.name, clip.samples, clip.channels, clip.frequency));
        Assert.Equal(new[] { 0.1f, -0.2f, 0.3f, -0.4f }, clip.Data);
        Assert.False(Sfx.SetData(null, new[] { 0f }, 0));
    }
}
