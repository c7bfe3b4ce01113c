// Stand-in for the level-list package (MadLevelManager): a small working replacement that answers
// every question from the active configuration, which the host builds as the package's asset would.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace MadLevelManager
{
    public class MadLevelConfiguration
    {
        public class Group
        {
            public int id;
            public string name;
        }

        public class Level
        {
            public string name;
            public MadLevel.Type type;
            public int order;
            public int groupId;
            public string sceneName;
            public string arguments = "";
            public string[] extensionScenes = new string[0];
        }

        public List<Group> groups = new List<Group>();
        public List<Level> levels = new List<Level>();

        public Level FindLevelByName(string name) => levels.Find(l => l.name == name);
        public Group FindGroupByName(string name) => groups.Find(g => g.name == name);
    }

    public static class MadLevel
    {
        public enum Type { Other, Level }

        public static MadLevelConfiguration activeConfiguration;
        public static string currentLevelName, currentGroupName;
        public static string arguments = "";
        static int extensionStep;

        static MadLevelConfiguration.Level current => activeConfiguration.FindLevelByName(currentLevelName);

        public static void LoadLevelByName(string name)
        {
            var level = activeConfiguration.FindLevelByName(name);
            currentLevelName = level.name;
            currentGroupName = activeConfiguration.groups.Find(g => g.id == level.groupId).name;
            arguments = level.arguments;
            extensionStep = 0;
            SceneManager.LoadScene(level.sceneName);
        }

        static MadLevelConfiguration.Level NextInGroup(Type type) =>
            activeConfiguration.levels.Where(l => l.groupId == current.groupId && l.type == type && l.order > current.order)
                .OrderBy(l => l.order).FirstOrDefault();

        public static bool HasNextInGroup(Type type) => NextInGroup(type) != null;
        public static void LoadNextInGroup(Type type) => LoadLevelByName(NextInGroup(type).name);

        // An extension's scenes follow the level's own scene, one by one.
        public static bool hasExtension => current.extensionScenes.Length > 0;
        public static bool CanContinue() => extensionStep < current.extensionScenes.Length;
        public static void Continue() => SceneManager.LoadScene(current.extensionScenes[extensionStep++]);
    }

    public static class MadLevelProfile
    {
        // The profile keeps a completed level as PlayerPrefs "<level name>_completed" = 1.
        public static void SetCompleted(string levelName, bool completed) =>
            PlayerPrefs.SetInt(levelName + "_completed", completed ? 1 : 0);
    }
}
