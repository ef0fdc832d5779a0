using Extensions;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Sellerix.Storage.Tool.Tests;

public class ToolTests
{
    [Fact]
    public async Task A_config_file_that_does_not_exist_is_refused()
    {
        var (exitCode, error) = await StandIn.Main("-cfgl", "/no/such.json", "-p_name", "P", "-p_sn", "S", "deletedoc", "-doc", "X");

        Assert.Equal(1, exitCode);
        Assert.Contains("The config file does not exist. File path: /no/such.json", error);
    }

    [Fact]
    public void String_helpers()
    {
        Assert.Equal("cba", "abc".Reverse());
        Assert.True("".IsNoE());
        Assert.Equal("sTORAGE", "STORAGE".FirstLetterLowerCase());
        Assert.Equal("Storage", "storage".FirstLetterUpperCase());
        Assert.Equal("  ", "  ".ToLowerFirst());
        Assert.Equal("qa", "Qa".ToLowerFirst());
    }
}
