/*
 * Drives three animators for a production building. When a job begins, the UFO and box play an
 * intro. The floor and UFO then cycle through four corner sequences while the owner has a job.
 * When a job finishes, running coroutines stop and an outro returns the building to its idle off
 * state. Each wait uses the remaining length of the current clip, so the next step starts when
 * that clip ends.
 */
using System;
using System.Collections;
using Mimenia.SDK.Entities;
using UnityEngine;
using Random = UnityEngine.Random;

public class UfoAnimatorManager : MonoBehaviour, IEntityView
{
    [SerializeField] Animator boxAnimator;
    [SerializeField] Animator ufoAnimator;
    [SerializeField] Animator floorAnimator;

    public EntityBusiness Owner { get; private set; }

    void TurnOff() { boxAnimator.gameObject.SetActive( false ); ufoAnimator.Play( "off" ); }

    IEnumerator PlayBeginAnimation()
    {
        ufoAnimator.Play( "korob" );
        yield return new WaitForSeconds( 4 );
        boxAnimator.gameObject.SetActive( true );
        boxAnimator.Play( "start" );
        // Play takes effect on the next frame, so one frame passes before reading the state.
        // Reading it earlier would return the previous clip's length.
        yield return null;
        AnimatorStateInfo state = boxAnimator.GetCurrentAnimatorStateInfo( 0 );
        // Remaining time is the clip length times its unfinished fraction: a 2 s clip at
        // normalizedTime 0.25 waits 1.5 s. The modulo handles looping clips whose normalizedTime
        // exceeds 1.
        yield return new WaitForSeconds( state.length * ( 1f - state.normalizedTime % 1f ) );
        yield return TurnOn();
    }

    IEnumerator TurnOn()
    {
        yield return null;

        bool firstTime = true;

        // The job check runs only after all four corners finish, so a cycle that has started plays
        // out unless the finish handler stops it.
        while ( Owner.jobs.GotJob() )
        {
            for ( int i = 1; i <= 4; i++ )
            {
                floorAnimator.Play( "start_" + i );
                yield return null;

                AnimatorStateInfo state = floorAnimator.GetCurrentAnimatorStateInfo( 0 );

                yield return new WaitForSeconds( state.length * ( 1f - state.normalizedTime % 1f ) );

                floorAnimator.Play( "on_" + i );
                switch ( i )
                {
                    case 1: ufoAnimator.Play( "right_down" ); break;
                    case 2: ufoAnimator.Play( "left_up" ); break;
                    case 3: ufoAnimator.Play( "right_up" ); break;
                    case 4: ufoAnimator.Play( "left_down" ); break;
                }

                yield return new WaitForSeconds( 1.5f );

                floorAnimator.Play( "end_" + i );

                yield return new WaitForSeconds( 2 );

                // Only the first box drop of this run plays "in"; every later drop plays "in2".
                boxAnimator.Play( firstTime ? "in" : "in2" );

                firstTime = false;

                yield return null;

                state = boxAnimator.GetCurrentAnimatorStateInfo( 0 );

                yield return new WaitForSeconds( state.length * ( 1f - state.normalizedTime % 1f ) );
            }
        }
    }

    IEnumerator PlayEndAnimation()
    {
        floorAnimator.Play( "off" );

        AnimatorStateInfo state = ufoAnimator.GetCurrentAnimatorStateInfo( 0 );

        if ( !state.IsName( "stay" ) )
            yield return new WaitForSeconds( state.length * ( 1f - state.normalizedTime % 1f ) );

        ufoAnimator.Play( "stay" );
        boxAnimator.Play( "end" );

        yield return null;

        state = boxAnimator.GetCurrentAnimatorStateInfo( 0 );

        yield return new WaitForSeconds( state.length * ( 1f - state.normalizedTime % 1f ) );

        TurnOff();
    }

    public void Init(EntityBase _base, EntityData _data )
    {
        Owner = _base as EntityBusiness;

        if ( Owner == null ) return;
        
        Owner.jobs.OnProduceBegin += ( _component, _job ) => { StartCoroutine( PlayBeginAnimation() ); };
        Owner.jobs.OnProduceFinish += ( _component, _job ) => { StopAllCoroutines(); StartCoroutine( PlayEndAnimation() ); };
        
        // If the owner already has a job at Init, the intro starts at once; otherwise the box is
        // hidden and the UFO is set to off.
        if ( Owner.jobs.GotJob() ) StartCoroutine(PlayBeginAnimation() );
        else TurnOff();
    }
}
