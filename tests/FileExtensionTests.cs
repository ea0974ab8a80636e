using System;
using System.Collections.Generic;
using System.IO;
using Plugins.MobaEditor.Scripts.BasicExtension;
using Xunit;

public class FileExtensionTests : IDisposable
{
    readonly string root = Path.Combine(Path.GetTempPath(), "fileext-" + Guid.NewGuid().ToString("N")) + "/";

    public FileExtensionTests()
    {
        foreach (var file in new[] { "a.txt", "a.txt.meta", "sub/b.txt", "skip/c.txt", "sub/skip/d.txt" })
        {
            Directory.CreateDirectory(Path.GetDirectoryName(root + file));
            File.WriteAllText(root + file, file);
        }
    }

    public void Dispose() => Directory.Delete(root, true);

    [Fact]
    public void BundleNamesGainOneSuffixAndGiveBareAssetNames()
    {
        Assert.Equal("ui/main.assetbundle", FileExtension.EnsureBundleNameSuffix("ui/main"));
        Assert.Equal("ui/main.assetbundle", FileExtension.EnsureBundleNameSuffix("ui/main.assetbundle"));
        Assert.Equal("main", FileExtension.GetAssetNameFromBundleName("ui/main.assetbundle"));
        Assert.Equal("main", FileExtension.GetAssetNameFromBundleName("main"));
        Assert.Equal(".prefab", FileExtension.GetSuffix("a.b/c.prefab"));
        Assert.Null(FileExtension.GetSuffix("noext"));
        Assert.Null(FileExtension.GetSuffix(""));
    }

    [Fact]
    public void ScanFolderSkipsFilteredEntriesAndGivesRelativePaths()
    {
        var found = new List<string>();
        FileExtension.ScanFolder(root, root, p => p.EndsWith("skip") || p.EndsWith(".meta"),
            (folder, path, args) => { Assert.Equal(root, folder); Assert.Equal(7, args[0]); found.Add(path); }, 7);
        found.Sort();
        Assert.Equal(new[] { "a.txt", "sub/b.txt" }, found);
    }

    [Fact]
    public void CopyFolderLeavesExcludedFoldersAndCleanFolderEmptiesIt()
    {
        var copy = root + "copy/";
        FileExtension.CopyFolder(root + "sub/", copy, "skip");
        FileExtension.CopyFolder(root, copy + "all/", "copy");
        Assert.Equal("sub/b.txt", File.ReadAllText(copy + "b.txt"));
        Assert.False(Directory.Exists(copy + "skip"));
        Assert.True(File.Exists(copy + "all/sub/skip/d.txt"));
        Assert.False(Directory.Exists(copy + "all/copy"));

        FileExtension.CleanFolder(copy);
        Assert.True(Directory.Exists(copy));
        Assert.Empty(Directory.GetFileSystemEntries(copy));
    }
}
