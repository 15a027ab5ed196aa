using UnityEngine;

namespace Mimenia.SDK.Tutorial
{
    [ExecuteInEditMode]
    public class TutorialStageView : MonoBehaviour
    {
        [System.NonSerialized]
        public bool IsDestroyed;

        public TutorialStage Target;
        public Transform Transform;
        public int SiblingIndex;

#if UNITY_EDITOR
        private void Update()
        {
            if (Transform.hasChanged)
            {
                Utils.CopyLocalPRSExcludeParent(transform, Target.transform);
                transform.localScale = new Vector3(Target.transform.localScale.x, Target.transform.localScale.y, 1);
            }

            if (SiblingIndex != Transform.GetSiblingIndex())
            {
                SiblingIndex = Transform.GetSiblingIndex();
                Target.transform.SetSiblingIndex(SiblingIndex);
            }
        } // Update
#endif
    } // class TutorialStageView
} // namespace Mimenia.SDK.Tutorial
