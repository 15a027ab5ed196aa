using System;
using System.Linq;
using Mimenia.SDK;
using Mimenia.SDK.Entities;
using Mimenia.SDK.Plugins;
using UnityEngine;

namespace Example
{
    public static class Program
    {
        public static void Main(string[] _args)
        {
            GameScene.Build();
            EngineLoop.RunFrame(0.1f);
            Player player = Player.Current;
            Print(player.Loaded && player.level == 1 && player.Items.Experience.Count == 0 ? "Started" : "Loaded");

            player.Items.AddItem(ItemDatabase.instance.expId, 130, null, StatisticTag.Reward);
            player.Items.AddItem(4, 2, null, StatisticTag.Reward);
            EntityProducer field = player.Entities.GetEntities<EntityProducer>().Find(e => e.EntityData.name == "Wheat field");
            bool started = field.StartJob();
            EngineLoop.Run(31f);
            Console.WriteLine("Wheat field: started " + started + ", ready after 31 s " + field.IsReady() + ", collected " + field.TryCollect(null));
            Print("Played");

            player.Save(true, false);
            Console.WriteLine("Saved: " + string.Join(", ", new[] { "plr", PlayerItems.NameShort, PlayerData.NameShort, PlayerEntities.NameShort }.Select(k => k + "=" + PlayerPrefs.GetString(k))));
            EngineLoop.Quit();
        }

        private static void Print(string _what)
        {
            Player player = Player.Current;
            Console.WriteLine(_what + ": level " + player.level + ", experience " + player.Items.Experience.Count + ", items: "
                + string.Join(", ", ItemDatabase.instance.entries.Select(e => e.name + " " + player.Items.ItemCount(e.id)))
                + "; map: " + string.Join(", ", player.Entities.GetEntities().Select(e => e.EntityData.name + " #" + e.ID + " at " + e.ViewObjectPosition)));
        }
    }
}
