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
        Directory.CreateDirectory(info.ProjectDirectory);
        Assert.True(ScreenProject.SaveProject(info));

        Assert.True(ScreenProject.ReadProject(info.ProjectFilePath, out ProjectInfo read));
        Assert.Equal("Demo", read.ProjectName);
        Assert.True(read.IsUseNewMark);
        Assert.EndsWith("Demo-SubAreaCoefPath.db", read.DatabaseInfoNew.SubAreaCoefPath);
        Directory.Delete(dir, true);
    }

    [Fact]
    public void MissingProjectFileIsNotRead()
    {
        Assert.False(ScreenProject.ReadProject(Path.Combine(Path.GetTempPath(), "none", "x.Nspro"), out ProjectInfo read));
        Assert.NotNull(read);
    }
}
