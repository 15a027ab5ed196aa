using System;
using UnityEngine;

namespace Example
{
    public static class Program
    {
        public static void Main(string[] _args)
        {
            GameObject scene = GameScene.Build();
            EngineLoop.Run(1f);
            Console.WriteLine("Ran " + Time.frameCount + " frames, " + Time.time.ToString("0.00") + " s; scene objects: " + scene.GetComponentsInChildren<Transform>().Length);
            EngineLoop.Quit();
        }
    }
}
