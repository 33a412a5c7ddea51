// Stands in for the Unity engine's scene loading: the host registers a builder for each scene.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();

        // Drops every object not kept by DontDestroyOnLoad, then builds the named scene.
        public static void LoadScene(string name)
        {
            foreach (var root in Host.objects.Where(g => g.transform.parent == null && !g.kept).ToList())
                Host.Kill(root);
            builders[name]();
        }
    }
}
