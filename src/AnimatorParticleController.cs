/*
 * Exposes Play and Stop for one ParticleSystem. When the component is added or reset in the
 * editor, Target defaults to the first active ParticleSystem found on this object or its children.
 */
using UnityEngine;

public class AnimatorParticleController : MonoBehaviour
{
    #region Public methods

    public void Play()
    {
        Target.Play();
    }

    public void Stop()
    {
        Target.Stop();
    }

    #endregion

    //===========================================================
    #region Public settings

    public ParticleSystem Target;

    #endregion

    //============================================================
    #region Unity lifycicle

    private void Reset()
    {
        Target = GetComponentInChildren<ParticleSystem>();
    }

    #endregion
}
