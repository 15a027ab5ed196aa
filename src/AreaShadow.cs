/*
 * Greys out the sprites of an entity placed in a locked area and restores their colour when that
 * area unlocks. Init finds the area from the entity's view position, tints the targets and
 * subscribes to the area's unlock event. The handler and OnDestroy unsubscribe.
 */
using UnityEngine;
using Mimenia.SDK.Entities;

public class AreaShadow : MonoBehaviour, IEntityView
{
    private static readonly Color ColorShadow = new Color( 0.65f, 0.65f, 0.65f );
    
    Area owner;
    
    public SpriteRenderer[] Targets = new SpriteRenderer[0];

    /// <summary>
    /// In the editor, Reset fills Targets with every child sprite renderer, including inactive
    /// ones.
    /// </summary>
    void Reset() { Targets = GetComponentsInChildren< SpriteRenderer >( true ); }

    public void Init( EntityBase _base, EntityData _data )
    {
        if ( _base != null )
        {
            owner = AreaManager.FindArea( _base.ViewObjectPosition );

            if ( owner != null && !owner.Unlocked )
            {
                for ( int i = Targets.Length - 1; i >= 0; i-- )
                {
                    if ( Targets[ i ] != null )
                        Targets[ i ].color = ColorShadow;
                }

                // owner is kept only while subscribed, so OnDestroy knows whether it has to
                // detach.
                owner.OnUnlocked += OnUnlocked;
            }
            else owner = null;
        }
    }

    private void OnDestroy()
    {
        if ( owner != null )
        {
            owner.OnUnlocked -= OnUnlocked;
            owner = null;
        }
    }

    void OnUnlocked( bool _b )
    {
        // A false notification leaves the shadow in place and keeps the subscription.
        if ( !_b ) return;
        
        for (  int i = Targets.Length - 1; i >= 0; i-- )
        {
            if ( Targets[ i ] != null )
                Targets[ i ].color = Color.white;
        }

        owner.OnUnlocked -= OnUnlocked;
    }
}
