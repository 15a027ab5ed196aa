/*
 * Turns entity targets into UI targets by adding each entity's bubble node to Owner.UITargets.
 * When a named bubble under that node can be found, the bubble is added instead. With
 * AutoClearTargets, UI targets are cleared before collecting and entity targets after, so the
 * result replaces the selection.
 */
using Mimenia.SDK;
using Mimenia.SDK.Entities;
using Mimenia.SDK.Tutorial;

using UnityEngine;

public class TutorialActionSelectBubbleNode : TutorialAction {
	public const string Name = "Targets/SelectBubbleNode";

    public bool AutoClearTargets = true;

    public string TargetBubble = string.Empty;
    
	protected override void Begin() {
        if (AutoClearTargets) {
            Owner.UITargets.Clear();
        }

        bool findBubble = !string.IsNullOrEmpty(TargetBubble);

        foreach (var target in Owner.Targets) {
            var node = target.BubbleNode;

            // Entities without a bubble node contribute nothing.
            if (node == null) {
                continue;
            }

            if (findBubble) {
                var bubble = Bubbles.Get(node, TargetBubble);
                
                // If the named bubble is missing, the node itself is used as a fallback.
                if (bubble != null) {
                    node = bubble.transform;
                }
            }

            Owner.UITargets.Add(node.gameObject);
        }

        if (AutoClearTargets) {
            Owner.Targets.Clear();
        }

        Complete();
    }
}
