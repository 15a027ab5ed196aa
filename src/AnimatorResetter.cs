/*
 * Puts an animated hierarchy back to a saved pose each time it is disabled, and resumes the
 * Animator where it left off on the next enable. On its first enable it snapshots every
 * descendant's local transform, active flag, sprite and sorting value. On each disable it restores
 * that snapshot and rebinds the Animator, then records every non-trigger parameter and each
 * layer's current state and normalized time. OnEnable writes those values back. The tables are
 * built lazily by Init from OnDisable, so the first enable leaves the Animator untouched.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AnimatorResetter : MonoBehaviour
{
    #region Public settings

    public Animator Animator;

    #endregion //Public settings

    #region Private variables

    /// <summary>
    /// Created once on the first OnEnable and never refreshed, so every later disable returns the
    /// children to the pose they had at that moment.
    /// </summary>
    TransformState cache;//State of Self gameobject

    //Animator settings
    private Dictionary<int, AnimatorParameterValue> m_Parameters;
    /// <summary>
    /// One entry per Animator layer, indexed by layer number. Both this array and m_Parameters stay
    /// null until Init succeeds, and that null is what the lifecycle methods check before touching
    /// the Animator.
    /// </summary>
    private AnimatorLayerState[] m_LayerStates;

    #endregion //Private variables

    #region Unity lifecycle

    /// <summary>
    /// Automatically applies Animator if wasn't
    /// </summary>
    private void Reset()
    {
        // Reset runs in the editor when the component is added or reset. Passing true lets an
        // Animator on an inactive child be found as well.
        Animator = GetComponentInChildren<Animator>(true);
    }

    /// <summary>
    /// Saves default values for animator
    /// </summary>
    private void Init(bool _ignoreError = false)
    {
        // Without an Animator the tables stay null, so OnEnable and OnDisable skip all Animator
        // work. OnDisable calls with _ignoreError true, so no error is logged from there.
        if (Animator == null)
        {
            if (!_ignoreError)
                Debug.LogError("Object " + this + " does not have an Animator inside");
            return;
        }

        // Returning here leaves the tables null, so the next OnDisable calls Init again until the
        // Animator reports itself initialized.
        if (!Animator.isInitialized)
            return;

        m_Parameters = new Dictionary<int, AnimatorParameterValue>();
        foreach (AnimatorControllerParameter param in Animator.parameters)
        {
            // Triggers are left out, so the restore and capture switches only need the Bool, Float
            // and Int cases.
            if (param.type != AnimatorControllerParameterType.Trigger)
            {
                // New entries hold default values (false, 0) only briefly, because the capture
                // loop in OnDisable runs right after Init and fills them.
                AnimatorParameterValue val = new AnimatorParameterValue();
                val.m_Type   = param.type;
                m_Parameters.Add(param.nameHash, val);
            }
        }

        // Each layer slot starts with hash 0 and time 0, and is overwritten by the capture loop in
        // the same OnDisable call.
        m_LayerStates = new AnimatorLayerState[Animator.layerCount];
        for (int i = 0; i < m_LayerStates.Length; i++)
            m_LayerStates[i] = new AnimatorLayerState();
    }

    /// <summary>
    /// Returns animator to saved start state
    /// </summary>
    private void OnEnable()
    {
        // SkipThis keeps this object's own position, scale, rotation and active flag out of the
        // restore; only its descendants are put back.
        if (cache == null)
            cache = new TransformState(transform) { SkipThis = true };

        // On the first enable m_Parameters is still null, because Init only runs from OnDisable.
        // Nothing is restored until the object has been disabled once.
        if (Animator != null && m_Parameters != null)
        {
            foreach (KeyValuePair<int, AnimatorParameterValue> item in m_Parameters)
            {
                switch (item.Value.m_Type)
                {
                    case AnimatorControllerParameterType.Bool:
                        Animator.SetBool(item.Key, item.Value.m_Bool);
                        break;
                    case AnimatorControllerParameterType.Float:
                        Animator.SetFloat(item.Key, item.Value.m_Float);
                        break;
                    case AnimatorControllerParameterType.Int:
                        Animator.SetInteger(item.Key, item.Value.m_Int);
                        break;
                }
            }

            // Each layer resumes in the captured state at the captured point. For example, a
            // stored time of 0.4 starts the state 40% of the way through its length.
            for (int i = 0; i < m_LayerStates.Length; i++)
                Animator.Play(m_LayerStates[i].m_ShortNameHash, i, m_LayerStates[i].m_NormalizedTime);

            Animator.Update(0f);		//This ensures that the variables are correctly synced, and bindings set
        }
    }

    /// <summary>
    /// Saves animator states, applies real transform states
    /// </summary>
    private void OnDisable()
    {
        // The tables are built here on first use. Passing true keeps a missing Animator from
        // logging an error on every disable.
        if (Animator == null || m_Parameters == null)
            Init(true);

        // The hierarchy is put back to the snapshot and the Animator is rebound before any
        // parameter or layer state is read below.
        if (cache != null)
        {
            cache.Apply(transform);
            if(Animator != null)
                Animator.Rebind();
        }

        if (Animator != null && m_Parameters != null)
        {
            foreach (KeyValuePair<int, AnimatorParameterValue> item in m_Parameters)
            {
                switch (item.Value.m_Type)
                {
                    case AnimatorControllerParameterType.Bool:
                        item.Value.m_Bool = Animator.GetBool(item.Key);
                        break;
                    case AnimatorControllerParameterType.Float:
                        item.Value.m_Float = Animator.GetFloat(item.Key);
                        break;
                    case AnimatorControllerParameterType.Int:
                        item.Value.m_Int = Animator.GetInteger(item.Key);
                        break;
                }
            }

            // GetCurrentAnimatorStateInfo gives the state that is current on each layer. During a
            // transition that is the source state, not the destination.
            for (int i = 0; i < m_LayerStates.Length; i++)
            {
                AnimatorStateInfo state = Animator.GetCurrentAnimatorStateInfo(i);
                m_LayerStates[i].m_ShortNameHash  = state.shortNameHash;
                m_LayerStates[i].m_NormalizedTime = state.normalizedTime;
            }
        }
    }

    #endregion //Unity lifecycle

    #region Internal classes

    /// <summary>
    /// A recursive snapshot of a transform and all its descendants. Apply pairs Substates[i] with
    /// child i, so the hierarchy must keep the same child order, and at least as many children, as
    /// when it was captured.
    /// </summary>
    private class TransformState
    {
        /// <summary>
        /// Only this node is skipped; Apply still recurses into its children.
        /// </summary>
        public bool  SkipThis;

        Vector3      Position;
        Vector3      Scale;
        Quaternion   Rotation;
        bool         Enabled;

        /// <summary>
        /// The gotRnd and gotOrder flags record whether the component existed at capture time.
        /// Apply only writes to components that were there then and are still present.
        /// </summary>
        bool         gotRnd;
        Sprite       UsedSprite;

        bool         gotOrder;
        float        Order;

        TransformState[] Substates;

        public TransformState(Transform _trans)
        {
            Position = _trans.localPosition;
            Scale    = _trans.localScale;
            Rotation = _trans.localRotation;
            Enabled  = _trans.gameObject.activeSelf;

            SpriteRenderer sprite = _trans.GetComponent<SpriteRenderer>();
            if (sprite != null)
            {
                gotRnd     = true;
                UsedSprite = sprite.sprite;
            }

            AnimatableSortingOrder order = _trans.GetComponent<AnimatableSortingOrder>();
            if (order != null)
            {
                gotOrder = true;
                Order = order.sortingLayer;
            }

            Substates = new TransformState[_trans.childCount];
            // Each index fills its own slot, so walking from the last child down gives the same
            // result as walking forward.
            for(int tak = Substates.Length - 1; tak >= 0; tak--)
            {
                Substates[tak] = new TransformState(_trans.GetChild(tak));
            }
        }

        public void Apply(Transform _tran)
        {
            if (!SkipThis)
            {
                _tran.localPosition = Position;
                _tran.localScale    = Scale;
                _tran.localRotation = Rotation;

                // Restores activeSelf as captured, so a child whose active state was changed after
                // the snapshot is switched back.
                _tran.gameObject.SetActive(Enabled);

                if (gotRnd)
                {
                    SpriteRenderer sprite = _tran.GetComponent<SpriteRenderer>();
                    if (sprite != null)
                    {
                        sprite.sprite = UsedSprite;
                    }
                }

                if (gotOrder)
                {
                    AnimatableSortingOrder order = _tran.GetComponent<AnimatableSortingOrder>();
                    if(order != null)
                    {
                        order.sortingLayer = Order;
                    }
                }
            }

            for (int tak = Substates.Length - 1; tak >= 0; tak--)
            {
                Substates[tak].Apply(_tran.GetChild(tak));
            }
        }
    }


    /// <summary>
    /// Holds one saved value per parameter. Only the field that matches m_Type is written or read.
    /// </summary>
    private class AnimatorParameterValue
    {
        public AnimatorControllerParameterType m_Type;
        public float m_Float;
        public bool m_Bool;
        public int m_Int;
    }


    /// <summary>
    /// The state hash and normalized time are passed straight to Animator.Play for the layer with
    /// the same index.
    /// </summary>
    private class AnimatorLayerState
    {
        public int m_ShortNameHash;
        public float m_NormalizedTime;
    }

    #endregion Internal classes
}
