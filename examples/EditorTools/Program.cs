// Does the Unity editor's part for what only the editor runs, on the stand-in engine and the game's
// own classes: it opens a placeholder level and runs context-menu commands of its SceneTools by menu
// name, or it sets up the objects that a scene holds for the tween demos Basics and Sequences and
// plays them. The stand-in has no edit mode: opening a level wakes its objects as play mode does, with
// the tables loaded and a new player's record (the saved one is not touched), but no frame runs after.
//   dotnet run --project examples/EditorTools -- LEVEL "MENU NAME"...
//   dotnet run --project examples/EditorTools -- tweens
namespace EditorTools
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using BlackHole;
    using UnityEngine;
    using UnityEngine.SceneManagement;
    using UnityStandIn;

    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length == 0 || args[0] != "tweens" && !File.Exists(Path.Combine(AppContext.BaseDirectory, "Scenes", args[0] + ".scene")))
            {
                Console.Error.WriteLine("usage: LEVEL \"MENU NAME\"... (a level of src/Scenes) | tweens");
                return 2;
            }
            if (args[0] == "tweens")
            {
                Tweens();
                return 0;
            }
            ConfigMgr.Init();
            HoleDataMgr.UserData = new UserData();
            SceneManager.LoadScene(args[0]);
            Engine.Step();
            SceneTools tools = UnityEngine.Object.FindObjectOfType<SceneTools>();
            Print("opened " + args[0], tools);
            foreach (string name in args.Skip(1))
            {
                MethodInfo command = typeof(SceneTools).GetMethods().FirstOrDefault(m => m.GetCustomAttributesData()
                    .Any(a => a.AttributeType == typeof(ContextMenuAttribute) && (string)a.ConstructorArguments[0].Value == name));
                if (command == null)
                {
                    Console.WriteLine("no context-menu command \"" + name + "\"");
                    continue;
                }
                command.Invoke(tools, null);
                Print(name, tools);
            }
            return 0;
        }

        // The level's buildings (objects with a BoxCollider under SceneTools), their bodies, scripts and tags.
        private static void Print(string step, SceneTools tools)
        {
            Transform[] buildings = tools.GetComponentsInChildren<Transform>(true).Where(t => t.GetComponent<BoxCollider>() != null).ToArray();
            string tags = string.Join(", ", buildings.GroupBy(t => t.gameObject.tag).OrderBy(g => g.Key).Select(g => g.Key + " " + g.Count()));
            Console.WriteLine("{0}: {1} buildings, {2} with a Rigidbody, {3} with a BaseBuilding; tags: {4}", step, buildings.Length,
                buildings.Count(t => t.GetComponent<Rigidbody>() != null), buildings.Count(t => t.GetComponent<BaseBuilding>() != null), tags);
        }

        private static void Tweens()
        {
            Basics basics = new GameObject("Basics").AddComponent<Basics>();
            basics.cubeA = new GameObject("cubeA").transform;
            basics.cubeB = new GameObject("cubeB").transform;
            Sequences sequences = new GameObject("Sequences").AddComponent<Sequences>();
            sequences.target = new GameObject("target").transform;
            for (int i = 0; i <= 8; i++)
            {
                Engine.Run(i == 0 ? 0f : 0.5f);
                Console.WriteLine("{0:0.0} s: cubeA {1}, cubeB {2}, target {3}", i * 0.5f, At(basics.cubeA), At(basics.cubeB), At(sequences.target));
            }
        }

        private static string At(Transform t)
        {
            return string.Format("({0:0.00}, {1:0.00}, {2:0.00})", t.position.x, t.position.y, t.position.z);
        }
    }
}
