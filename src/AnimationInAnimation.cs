/*
 * Thin wrappers that pass a state name to Animator.Play, and parameter names to SetBool or
 * SetTrigger, on an Animator assigned in the inspector that may live on another object.
 */
using UnityEngine;

public class AnimationInAnimation : MonoBehaviour
{
    #region Public methods

    public void SwitchAnimation(string _animName)
    {
        anim.Play(_animName);
    }

    public void SetBool(string _name, bool _value)
    {
        anim.SetBool(_name, _value);
    }

    public void SetTrigger(string _name)
    {
        anim.SetTrigger(_name);
    }

    #endregion

    //===========================================================
    #region Inspector settings

    [SerializeField]
    private Animator anim;

    #endregion
}
