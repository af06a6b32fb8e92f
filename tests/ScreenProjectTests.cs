/*
 * Tests that ScreenProject saves a ProjectInfo to its project file and reads it back. An
 * old-format project moved to another folder must resolve its database and no-gap coefficient
 * paths against the new folder. Reading a missing file must fail but still yield an object.
 */
using System;
using System.IO;
using BriraRia.Screen;
using Xunit;

public class ScreenProjectTests
{
    [Fact]
    public void NewProjectSavesAndReadsBack()
    {
        string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        ProjectInfo info = new ProjectInfo(Path.Combine(dir, "Demo.Nspro"));
        // The project folder is created first; the test expects SaveProject to succeed once that
        // folder exists.
        Directory.CreateDirectory(info.ProjectDirectory);
        Assert.True(ScreenProject.SaveProject(info));

        Assert.True(ScreenProject.ReadProject(info.ProjectFilePath, out ProjectInfo read));
        Assert.Equal("Demo", read.ProjectName);
        // A project created from a path alone reads back with the new mark set and with a sub-area
        // coefficient path named after the project.
        Assert.True(read.IsUseNewMark);
        Assert.EndsWith("Demo-SubAreaCoefPath.db", read.DatabaseInfoNew.SubAreaCoefPath);
        Directory.Delete(dir, true);
    }

    /// <summary>
    /// An old-format project (files beside the project file) copied to another folder finds its db and
    /// no-gap coefficient files in the new folder.
    /// </summary>
    [Fact]
    public void MovedOldProjectFindsItsFilesInItsNewFolder()
    {
        string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        string moved = Path.Combine(dir, "moved");
        Directory.CreateDirectory(moved);
        ProjectInfo info = new ProjectInfo { ProjectName = "Old", ProjectFilePath = Path.Combine(dir, "Old.Nspro") };
        info.DatabaseInfo.DbFilePath = Path.Combine(dir, "Old.db");
        info.DatabaseInfo.NoGapCoefFilePath = Path.Combine(dir, "Old-NoGap.ngcoef");
        Assert.True(ScreenProject.SaveProject(info));
        // Only the project file moves, so the saved db and no-gap paths still point at the old
        // folder, and the read must rewrite them.
        File.Move(info.ProjectFilePath, Path.Combine(moved, "Old.Nspro"));

        Assert.True(ScreenProject.ReadProject(Path.Combine(moved, "Old.Nspro"), out ProjectInfo read));
        Assert.Equal(Path.Combine(moved, "Old.db"), read.DatabaseInfo.DbFilePath);
        Assert.Equal(Path.Combine(moved, "Old-NoGap.ngcoef"), read.DatabaseInfo.NoGapCoefFilePath);
        Directory.Delete(dir, true);
    }

    [Fact]
    public void MissingProjectFileIsNotRead()
    {
        Assert.False(ScreenProject.ReadProject(Path.Combine(Path.GetTempPath(), "none", "x.Nspro"), out ProjectInfo read));
        // Even when the read fails, read is not null.
        Assert.NotNull(read);
    }
}
