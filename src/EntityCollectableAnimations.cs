/*
 * Plays a collect animation for collectable entities through a static collect-animation event,
 * subscribed in Awake and removed in OnDestroy. The handler picks the first configured entry whose
 * item data matches the entity's required item and returns an iterator for it, or null when
 * nothing matches. The iterator spawns the prefab in front of the entity and blocks clicks on the
 * entity's map object. It then runs either the prefab's own animation component or a scale pulse
 * with a timed wait and shrink-out, and finally restores clickability.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class EntityCollectableAnimation: MonoBehaviour
{
    public abstract IEnumerator PlayAnimation(GameObject _target);
}

public class EntityCollectableAnimations: MonoBehaviour
{
    #region SERIALIZE
    [System.Serializable]
    public class ItemAnimation
    {
        public ItemData Data;
        public GameObject Prefab;
    }

    public ItemAnimation[] Animations;
    #endregion

    #region UNITY
    private void Awake()
    {
        Mimenia.SDK.Entities.EntityCollectable.OnCollectAnimation += OnCollect;
    }
    private void OnDestroy()
    {
        Mimenia.SDK.Entities.EntityCollectable.OnCollectAnimation -= OnCollect;
    }
    #endregion

    private IEnumerator OnCollect(Mimenia.SDK.Entities.EntityCollectable _entityCollectable)
    {
        if (_entityCollectable == null)
            return null;
        foreach (ItemAnimation a in Animations)
        {
            // The first matching entry wins; entries with a null Prefab are skipped, so a later
            // entry with the same data can still be used.
            if (a.Data == _entityCollectable.ItemRequired && a.Prefab != null)
            {
                return Animation(_entityCollectable, a.Prefab);
            }
        }
        return null;
    }
    private IEnumerator Animation(Mimenia.SDK.Entities.EntityBase _owner, GameObject _prefab)
    {
        var trans = Instantiate(_prefab).transform;
        // Offsets the prefab 0.25 units toward the camera so it renders in front of the entity.
        trans.position = _owner.ViewObjectWorldPosition - GameCamera.Instance.transform.forward * 0.25f;
        trans.gameObject.SetActive(true);
        var map = _owner.GetData<Mimenia.SDK.Entities.ComponentMapObjectData>();
        // Clicks are blocked with this component as the key, and the same key is used to reset
        // them at the end.
        if(map!=null)
            map.IsClickableSet(this, false);
        var customAnim = trans.GetComponent<EntityCollectableAnimation>();
        if (customAnim != null)
            yield return StartCoroutine(customAnim.PlayAnimation(_owner.ViewGameObject));
        else
        {
            var scl = Vector3.one * 0.95f;
            
            // Pulses the entity's scale over 3 seconds, starting from its current local scale and
            // alternating between 1 and 0.95.
            TweenScaleMulti.Begin(_owner.ViewGameObject, 3, _owner.ViewObjectTransform.localScale,
                Vector3.one, scl, Vector3.one, scl, Vector3.one, scl, Vector3.one, scl, Vector3.one, scl, Vector3.one);

            var anim = trans.GetComponentInChildren<Animator>();
            if (anim == null)
                yield return new WaitForSeconds(5);
            else
            {
                // Waits one frame so the Animator has entered its first state before the state is
                // read.
                yield return null;
                var state = anim.GetCurrentAnimatorStateInfo(0);
                // Waits for the rest of the clip, but at least 3 seconds: a 4 s clip at
                // normalizedTime 0.25 gives 3 s, and a 6 s clip at 0 gives 6 s.
                yield return new WaitForSeconds(Mathf.Max(3, state.length * (1 - state.normalizedTime)));
            }

            //remove with scaledown
            if (trans != null)
            {
                TweenScaleMulti.Begin(trans.gameObject, 0.4f, trans.localScale, Vector3.one, Vector3.zero);

                // Destroys the prefab 0.45 s later, just after the 0.4 s shrink tween ends.
                Destroy(trans.gameObject, 0.45f);
            }
        }

        if (map != null)
            map.IsClickableReset(this);
    }
}
