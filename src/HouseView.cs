/*
 * Shows an entity's icon on one sprite renderer and can mirror it horizontally. A builder shows
 * the icon of the entity it builds instead of the passed data's icon.
 */
using Mimenia.SDK.Entities;
using JetBrains.Annotations;
using UnityEngine;

public class HouseView : MonoBehaviour, IEntityView
{
	[SerializeField] SpriteRenderer TargetImage;

	public void SetImage( [CanBeNull] Sprite _sprite ) { if ( TargetImage != null ) TargetImage.sprite = _sprite; }

	public void SetFlip( bool _isFlipped ) {
		if ( TargetImage != null )
			TargetImage.transform.localScale = _isFlipped ? new Vector3( -1, 1, 1 ) : Vector3.one;
	}

	public void Init(EntityBase _base, EntityData _data)
	{
		if ( !( _base is EntityBuilder ) )
		{
			SetImage( _data.icon );
		}
		else
		{
			SetImage(((EntityBuilder)_base).Entity.icon);
		}
	}
}
