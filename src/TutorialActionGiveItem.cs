/*
 * Adds or removes the configured items for the player, anchoring the effect to an object picked
 * from the targets, then completes immediately. The anchor is the first entity target that has a
 * view: its view object or, with FromBubble, its bubble's icon group or else the bubble node.
 * Failing that, it is the first non-null UI target, and it can stay null.
 */
using Mimenia.SDK;
using System;
using System.Linq;
using UnityEngine;
using Mimenia.SDK.Tutorial;
using Mimenia.SDK.Entities;
using Mimenia.SDK.Plugins;
using Mimenia.SDK.GUI;
using Mimenia.SDK.Items;
using Object = UnityEngine.Object;
using Random = System.Random;

public class TutorialActionGiveItem : TutorialAction {

    public const string Name = "Player/Items";

    public Mimenia.SDK.Items.DisplayType Display;

    public bool FromBubble;

    [Tooltip("Если истина - предметы добавятся игроку. Ложь - отнимутся")]
    public bool AddMode = true;

    [Tooltip("Предметы. Игнорируются любые ограничения или нехватка")]
    public Item[] Items = new Item[1];

    protected override void Begin() {
        GameObject targetUI = null;
        foreach (var target in Owner.Targets) {
            if (target != null && target.ViewObject != null) {
                if (FromBubble == false) {
                    targetUI = target.ViewGameObject;
                } else {
                    var group = Bubbles.Get(target.BubbleNode, "_icon");
                    if (group != null) {
                        targetUI = group.gameObject;
                    } else {
                        targetUI = target.BubbleNode.gameObject;
                    }
                }
                break;
            }
        }
        if (targetUI == null) {
            foreach (var targetUi in Owner.UITargets) {
                if (targetUi != null) {
                    targetUI = targetUi;
                    break;
                }
            }
        }
        if (AddMode) {
            Player.Current.Items.AddItems(Items, targetUI, StatisticTag.TUTORIAL, ProcessMethod.NoCheck, Display);
        } else {
            // Hidden display wraps the removal in EffectDelayBegin and EffectDelayEnd.
            if (Display == Mimenia.SDK.Items.DisplayType.Hidden) {
                Player.Current.Items.EffectDelayBegin();
            }
            // Each removal is clamped to what the player owns, so asking to remove 10 of an item
            // held 4 times removes 4.
            var itemsConverted = new Item[Items.Length];
            for (var i = itemsConverted.Length - 1; i >= 0; --i) {
                itemsConverted[i] = new Item(Items[i].id, Mathf.Min((int)Items[i].Count, Player.Current.Items.ItemCount(Items[i].id)));
            }
            Player.Current.Items.RemoveItems(itemsConverted, targetUI, StatisticTag.TUTORIAL);
            if (Display == Mimenia.SDK.Items.DisplayType.Hidden) {
                Player.Current.Items.EffectDelayEnd();
            }
        }
        Complete();
    }
}
