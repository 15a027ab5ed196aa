/*
 * On enable, starts each listed Animator and legacy Animation at a random point in its current
 * clip and gives it a random speed within SpeedRange. Reset fills both arrays from this object and
 * its children, inactive ones included.
 */
using UnityEngine;

public class AnimationsRandomize : MonoBehaviour
{
    #region Public settings

    public Animator[] Mecanim;
    public Animation[] Legacy;
    public Vector2 SpeedRange = new Vector2(1f, 1f);

    #endregion

    //===========================================================
    #region Unity lifecycle

    private void OnEnable()
    {
        foreach (Animator curAnim in Mecanim)
        {
            AnimatorStateInfo animState = curAnim.GetCurrentAnimatorStateInfo(0);
            // Animator takes normalized time, so a Random.value between 0 and 1 spans the whole
            // state.
            curAnim.Play(animState.fullPathHash, 0, Random.value);
            curAnim.speed = Mathf.Lerp(SpeedRange.x, SpeedRange.y, Random.value);
        }

        foreach (Animation curAnim in Legacy)
        {
            AnimationState state = curAnim.CrossFadeQueued(curAnim.clip.name, 0.1f, QueueMode.PlayNow, PlayMode.StopAll);
            // Legacy time is in seconds, so the random fraction is scaled by the clip length.
            state.time = Random.value * state.length;
            // SpeedRange (1, 1) always gives speed 1; (0.5, 2) gives a uniform pick between them.
            state.normalizedSpeed = Mathf.Lerp(SpeedRange.x, SpeedRange.y, Random.value);
        }
    }

    private void Reset()
    {
        Mecanim = GetComponentsInChildren<Animator>(true);
        Legacy = GetComponentsInChildren<Animation>(true);
    }

    #endregion
}
