using GoogleApiServer;

namespace Sellerix.Storage.Tool.Tests;

public class CopyDocumentTests
{
    private static readonly string[] DevSheets = { "MP Storage dev-Main", "MP Storage Localization dev-Main" };

    [Fact]
    public async Task Copies_both_sheets_links_them_and_archives_the_old_copies()
    {
        using var standIn = new StandIn(StandIn.Project(DevSheets));

        Assert.Equal(0, (await standIn.Run("copydoc", "-envfrom", "dev", "-envto", "qa")).ExitCode);

        var storage = standIn.In("qa").Single(f => f.Name == "MP Storage qa-Main");
        var localization = standIn.In("qa").Single(f => f.Name == "MP Storage Localization qa-Main");
        Assert.Equal("MP Storage dev-Main", storage.Cells["Data!A1"]);
        Assert.Contains("https://docs.google.com/spreadsheets/d/" + localization.Id, storage.Cells["LocalizationConfig!B1"]);

        Assert.Equal(0, (await standIn.Run("copydoc", "-envfrom", "dev", "-envto", "qa")).ExitCode);

        var archived = standIn.In("Archives qa");
        Assert.Equal(2, archived.Count);
        Assert.All(archived, f => Assert.StartsWith("Old-MP Storage ", f.Name));
        Assert.Contains(archived, f => f.Cells.GetValueOrDefault("LocalizationConfig!B1") == storage.Cells["LocalizationConfig!B1"]);
        Assert.Equal(2, standIn.Files.Count(f => f.Name.EndsWith("qa-Main") && !f.Name.StartsWith("Old-")));
    }

    [Fact]
    public async Task The_type_option_chooses_the_sheets_and_refuses_other_values()
    {
        using var standIn = new StandIn(StandIn.Project(DevSheets));

        Assert.Equal(1, (await standIn.Run("copydoc", "-envfrom", "dev", "-envto", "qa", "-type", "sheet")).ExitCode);
        Assert.DoesNotContain(standIn.Files, f => f.Name == "qa");

        Assert.Equal(0, (await standIn.Run("copydoc", "-envfrom", "dev", "-envto", "qa", "-type", "loc")).ExitCode);
        Assert.Equal(new[] { "Archives qa", "MP Storage Localization qa-Main" }, standIn.In("qa").Select(f => f.Name).Order());
    }

    [Fact]
    public async Task A_branch_names_the_sheets_read_and_written()
    {
        using var standIn = new StandIn(StandIn.Project("MP Storage dev-feature", "MP Storage Localization dev-feature"));

        Assert.Equal(0, (await standIn.Run("-branch", "feature", "copydoc", "-envfrom", "dev", "-envto", "qa")).ExitCode);

        Assert.Equal(new[] { "Archives qa", "MP Storage Localization qa-feature", "MP Storage qa-feature" },
            standIn.In("qa").Select(f => f.Name).Order());
    }

    [Fact]
    public async Task Sheets_past_the_first_result_page_are_found_and_deleted()
    {
        var others = Enumerable.Range(0, 100).Select(i => new StoredFile { Id = "other " + i, Name = "Other " + i, MimeType = StandIn.Sheet });
        using var standIn = new StandIn(others.Concat(StandIn.Project(DevSheets)).ToArray());

        Assert.Equal(0, (await standIn.Run("copydoc", "-envfrom", "dev", "-envto", "qa")).ExitCode);
        Assert.Equal(0, (await standIn.Run("deletedoc", "-doc", "MP Storage Localization dev-Main")).ExitCode);

        Assert.Equal(new[] { "Archives qa", "MP Storage Localization qa-Main", "MP Storage qa-Main" }, standIn.In("qa").Select(f => f.Name).Order());
        Assert.Equal(new[] { "MP Storage dev-Main" }, standIn.In("dev").Select(f => f.Name));
    }

    [Fact]
    public async Task A_missing_source_storage_sheet_ends_in_an_error()
    {
        using var standIn = new StandIn(StandIn.Project("MP Storage Localization dev-Main"));

        var (exitCode, error) = await standIn.Run("copydoc", "-envfrom", "dev", "-envto", "qa");

        Assert.NotEqual(0, exitCode);
        Assert.Contains("Can't find main Storage doc file: MP Storage dev-Main", error);
    }
}
