/*
 * Checks that an NguiTextBinding with the path "Version", on a child of an object holding an
 * NguiRootContext, copies each new VersionValue of the context's block into the sibling UILabel.
 */
using UnityEngine;
using Xunit;

public class BindingTests
{
    [Fact]
    public void AboutGameVersionReachesTheBoundLabel()
    {
        var block = new AboutGameBlock();
        var root = new GameObject("AboutGame");
        root.AddComponent<NguiRootContext>().SetContext(block);
        var child = new GameObject("Version");
        child.transform.parent = root.transform;
        var label = child.AddComponent<UILabel>();
        var binding = child.AddComponent<NguiTextBinding>();
        binding.Path = "Version";
        binding.Start();

        block.VersionValue = "Version: 1.0.7";
        Assert.Equal("Version: 1.0.7", label.text);

        // A second change shows that the label follows every update, not just the value present
        // when Start ran.
        block.VersionValue = "Version: 1.0.8";
        Assert.Equal("Version: 1.0.8", label.text);
    }
}
