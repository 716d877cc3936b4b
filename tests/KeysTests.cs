/*
 * Checks that Keys.Parse reads a key name in any case and returns the fallback for an unknown name
 * or an empty one.
 */
using DORVIREX.PrivonorCommon;
using UnityEngine;
using Xunit;

public class KeysTests
{
    [Fact]
    public void ParseIgnoresCaseAndFallsBack()
    {
        Assert.Equal(KeyCode.F5, Keys.Parse("f5", KeyCode.N));
        Assert.Equal(KeyCode.N, Keys.Parse("Enter", KeyCode.N));
        Assert.Equal(KeyCode.N, Keys.Parse("", KeyCode.N));
    }
}
