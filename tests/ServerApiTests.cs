/*
 * Checks by reflection that the string Key constants, on types nested two levels under Protocol2,
 * include the sign-in key and never repeat.
 */
using System.Linq;
using Xunit;

public class ServerApiTests
{
    [Fact]
    public void ProtocolKeysOfTheSignInAreDistinct()
    {
        var keys = typeof(Braredex.Vikings.Server.API.Protocol2).GetNestedTypes().SelectMany(t => t.GetNestedTypes())
            .Select(t => t.GetField("Key")).Where(f => f != null).Select(f => (string)f.GetValue(null)).ToList();
        Assert.Contains("scl.atn", keys);
        Assert.Equal(keys.Count, keys.Distinct().Count());
    }
}
