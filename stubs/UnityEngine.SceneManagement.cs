// Stand-in for Unity's scene management: the build list, set by the start, and scene loading.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement;

public static class SceneManager
{
    // The build settings: each scene's name and builder, in order (set by the start).
    public static readonly List<(string name, Action build)> scenes = new();
    static AsyncOperation loading;

    public static void LoadScene(int sceneBuildIndex) => loading = new AsyncOperation { scene = sceneBuildIndex, progress = 0.9f };
    public static AsyncOperation LoadSceneAsync(string sceneName) => loading = new AsyncOperation { scene = scenes.FindIndex(s => s.name == sceneName) };

    // A load climbs to 0.9 frame by frame, then the scene is swapped at the end of a frame.
    internal static void EndFrame()
    {
        var op = loading;
        if (op == null) return;
        if (op.progress < 0.9f) { op.progress = Math.Min(0.9f, op.progress + 0.3f); return; }
        loading = null;
        foreach (var g in Object.all.ToArray()) if (!g.kept && g.transform.parent == null) Object.Destroy(g);
        Debug.Log("Scene " + scenes[op.scene].name + " loaded");
        scenes[op.scene].build();
        (op.progress, op.isDone) = (1, true);
    }
}
