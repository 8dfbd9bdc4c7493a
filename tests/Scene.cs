using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Builds the example's scenes in a fresh working directory holding the sample's files.</summary>
public static class Scene
{
    public static ObjectDatas od => ObjectDatas.Instance;

    /// <summary>A new working directory with the sample's pictures and sounds; keepPrefs keeps the
    /// saved prefs files of the last one, as a new run of the same game.</summary>
    public static void Folder(bool keepPrefs = false)
    {
        string old = Directory.GetCurrentDirectory();
        string dir = Path.Combine(Path.GetTempPath(), "ys-test-" + Guid.NewGuid().ToString("N"));
        string sample = Path.Combine(AppContext.BaseDirectory, "sample");
        foreach (string f in Directory.GetFiles(sample, "*", SearchOption.AllDirectories))
        {
            string to = Path.Combine(dir, Path.GetRelativePath(sample, f));
            Directory.CreateDirectory(Path.GetDirectoryName(to));
            File.Copy(f, to);
        }
        foreach (string prefs in new[] { "/PlayerPrefs.json", "/PreviewLabsPlayerPrefs.json" })
            if (keepPrefs && File.Exists(old + prefs)) File.Copy(old + prefs, dir + prefs);
        Directory.SetCurrentDirectory(dir);
    }

    /// <summary>Writes the script (and other files) and starts the novel scene on it.</summary>
    public static void Novel(string script, bool keepPrefs = false, params (string path, string text)[] files)
    {
        Folder(keepPrefs);
        File.WriteAllText("Text/test.txt", script);
        foreach (var f in files) { Directory.CreateDirectory(Path.GetDirectoryName(f.path)); File.WriteAllText(f.path, f.text); }
        Host.Build("novel", "Text/test.txt");
    }

    /// <summary>Runs each command once the letters are all shown, and waits for them again.</summary>
    public static void Do(params string[] commands)
    {
        Typed();
        foreach (string c in commands) { Host.Do(c); Typed(); }
    }

    static void Typed()
    {
        for (int i = 0; i < 100 && od != null && od.IsMesseging; i++) Engine.RunFor(0.05f);
    }

    public static string Message => od.uimesse.text;
    public static string Hen(string name) => od.hen.TryGetValue(name, out var v) ? v : null;
}
