using System.IO;
using Example;
using UnityEngine;
using Xunit;

// The engine stand-in keeps one world in static state: tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    public static class Game
    {
        static Game()
        {
            EngineLoop.DataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + System.Environment.ProcessId);
        }

        /// <summary>A first start on a device with nothing saved: the scene is built and its first frame run.</summary>
        public static GameObject NewStart()
        {
            PlayerPrefs.DeleteAll();
            Application.version = "1.0.0";
            return Restart();
        }

        /// <summary>The game started again on the same device: what was saved stays.</summary>
        public static GameObject Restart()
        {
            GameObject scene = GameScene.Build();
            EngineLoop.RunFrame(0.1f);
            return scene;
        }
    }
}
