namespace Sellerix.Storage.Tool.Tests;

public class FolderAndDeleteTests
{
    [Fact]
    public async Task Create_structure_makes_the_environment_tree_once()
    {
        using var standIn = new StandIn(new GoogleApiServer.StoredFile { Id = "project", Name = "MyProject", MimeType = StandIn.Folder });

        Assert.Equal(0, (await standIn.Run("create_structure", "-env", "qa")).ExitCode);
        Assert.Equal(0, (await standIn.Run("create_structure", "-env", "qa")).ExitCode);

        Assert.Equal("Storages", standIn.In("MyProject").Single().Name);
        Assert.Equal("qa", standIn.In("Storages").Single().Name);
        Assert.Equal("Archives qa", standIn.In("qa").Single().Name);
        Assert.Equal(4, standIn.Files.Count);
    }

    [Fact]
    public async Task Create_structure_needs_the_project_folder()
    {
        using var standIn = new StandIn { ProjectName = "Other" };

        var (exitCode, error) = await standIn.Run("create_structure", "-env", "qa");

        Assert.NotEqual(0, exitCode);
        Assert.Contains("Can't find main Project folder: Other", error);
    }

    [Fact]
    public async Task Deletedoc_deletes_the_named_document_only()
    {
        using var standIn = new StandIn(StandIn.Project("MP Storage dev-Main", "MP Storage Localization dev-Main"));

        Assert.Equal(0, (await standIn.Run("deletedoc", "-doc", "MP Storage dev-Main")).ExitCode);

        Assert.Equal(new[] { "MP Storage Localization dev-Main" }, standIn.In("dev").Select(f => f.Name));
        Assert.Equal(4, standIn.Files.Count);
    }
}
