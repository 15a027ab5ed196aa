/*
 * Moves every target entity to Position plus a random term built from RandomOffset. The position
 * can optionally be taken relative to the first target.
 */
using Mimenia.SDK;

using Mimenia.SDK.Entities;
using Mimenia.SDK.Tutorial;

using UnityEngine;

public class TutorialActionSetPosition : TutorialAction {
    public const string Name = "Entities/SetPosition";

    [Tooltip("Если истина - позиция будет выставлена относительно первой сущности в целях")]    
    public bool FirstEntityAsRoot; 
    
    [VectorPositioner]
    public Vector3 Position;
    
    [Tooltip("Дополнительное случайное смещение относительно итоговой точки")]        
    public Vector3 RandomOffset = Vector3.zero;
    
	protected override void Begin() {
        Vector3 root;
        int index;

        // Rooting needs at least two targets. With a single target, the root is the world origin
        // and that target is moved to Position itself. Starting at index 1 leaves the root entity
        // where it is.
        if (FirstEntityAsRoot && Targets.Count > 1) {
            root = Targets[0].ViewObjectWorldPosition;
            index = 1;
        } else {
            root  = Vector3.zero;
            index = 0;
        }

        for (int i = index; i < Targets.Count; i++) {
            // The random term is evaluated anew for each target.
            Targets[i].ViewObjectWorldPosition = root + Position + RandomOffset.RandomXYZ(-0.5f, 0.5f);
        }

        Complete();
    }
}
