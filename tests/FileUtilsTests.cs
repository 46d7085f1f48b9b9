/*
 * Tests FileUtils lookups against real files that Write creates under a fresh temporary folder.
 * One part covers search paths: their order, the caching of hits, and the results for empty and
 * absolute names. The other covers the asset index that GetFullPathForFilename builds under a root
 * folder, and which files that index leaves out.
 */
using System;
using System.IO;
using Xunit;

public class FileUtilsTests
{
    /// <summary>
    /// xUnit makes a new instance for each test, so each test gets its own folder.
    /// </summary>
    private readonly string _folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));

    [Fact]
    public void LuaInstanceFindsFileInFrontSearchPathFirst()
    {
        FileUtils files = FileUtils.LuaInstance();
        files.AddSearchPath(Write("back/icon.png"));
        // Passing true puts this path ahead of the one added before it, so front wins even though
        // it came second.
        files.AddSearchPath(Write("front/icon.png"), true);

        // LuaInstance gives the same object on every call, so search paths added by this test stay
        // on it.
        Assert.Same(files, FileUtils.LuaInstance());
        Assert.Equal(_folder + "/front/icon.png", files.FullPathForFilename("icon.png"));
    }

    [Fact]
    public void SearchPathRules()
    {
        FileUtils files = new FileUtils();
        files.AddSearchPath("relative");
        files.AddSearchPath(Write("a/x.txt"));
        files.AddSearchPath(Write("b/x.txt") + "/");

        // A relative path is placed under CacheDataPath, and a trailing "/" is kept only when it
        // was given.
        Assert.Equal(new[] { CSharpUtils.CacheDataPath + "relative", _folder + "/a", _folder + "/b/" }, files.GetSearchPath().ToArray());
        // An empty name comes back empty, and an absolute path that matches no file comes back
        // unchanged.
        Assert.Equal("", files.FullPathForFilename(""));
        Assert.Equal("/not/there", files.FullPathForFilename("/not/there"));

        // A hit stays cached until purged; a miss is not cached.
        Assert.Equal(_folder + "/a/x.txt", files.FullPathForFilename("x.txt"));
        // The file is gone, yet the cached hit still answers until PurgeCachedEntries clears it.
        File.Delete(_folder + "/a/x.txt");
        Assert.Equal(_folder + "/a/x.txt", files.FullPathForFilename("x.txt"));
        files.PurgeCachedEntries();
        Assert.Equal(_folder + "/b/x.txt", files.FullPathForFilename("x.txt"));
        Assert.Equal("", files.FullPathForFilename("y.txt"));
        Write("a/y.txt");
        Assert.Equal(_folder + "/a/y.txt", files.FullPathForFilename("y.txt"));
    }

    [Fact]
    public void AssetIndexFindsLowerCasePathByName()
    {
        Write("Assets/AbRes/UI/Login.prefab");
        FileUtils files = new FileUtils();

        // The match ignores case and gives the lower-case path from "assets/" on, whether it is
        // asked for by relative path or by bare name.
        Assert.Equal("assets/abres/ui/login.prefab", files.GetFullPathForFilename("UI/Login.prefab", _folder + "/Assets/AbRes/"));
        Assert.Equal("assets/abres/ui/login.prefab", files.GetFullPathForFilename("login", _folder + "/Assets/AbRes/"));
    }

    [Fact]
    public void AssetIndexSkipsRootAndExcludedFilesAndRepeatedNames()
    {
        string root = Write("Assets/AbRes/root.prefab") + "/";
        Write("Assets/AbRes/UI/panel.prefab.meta");
        Write("Assets/AbRes/UI/atlas.tpsheet");
        Write("Assets/AbRes/Lua/main.lua");
        Write("Assets/AbRes/UI/.DS_Store");
        Write("Assets/AbRes/UI/hero.prefab");
        Write("Assets/AbRes/Art/Hero.png");
        FileUtils files = new FileUtils();

        // Files directly in the root, .meta, .tpsheet and .lua files, and .DS_Store are not
        // indexed; each miss logs the root and the lower-cased name.
        foreach (string name in new[] { "root", "panel.prefab", "atlas", "main", ".DS_Store" })
        {
            string[] log = Capture.Lines(() => Assert.Null(files.GetFullPathForFilename(name, root)));
            Assert.Equal(new[] { "Not find:  " + root + "  " + name.ToLower() }, log);
        }
        // hero.prefab and Hero.png share the name "hero", so the lookup gives null and logs three
        // lines instead of a path.
        string[] repeated = Capture.Lines(() => Assert.Null(files.GetFullPathForFilename("hero", root)));
        Assert.Equal(3, repeated.Length);
        Assert.Contains("1:  assets/abres/", repeated[2]);
    }

    /// <summary>
    /// Makes the file under this test's folder and returns the folder that holds it.
    /// </summary>
    private string Write(string path)
    {
        string file = Path.Combine(_folder, path);
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        File.WriteAllText(file, "");
        // The folder is returned without a trailing slash.
        return Path.GetDirectoryName(file);
    }
}
