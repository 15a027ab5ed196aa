/*
 * Entity component that gives a map object a box footprint. Static helpers read the configured
 * Size from an entity's map-object settings and turn it into bounds at a position. The size
 * helpers return null when the entity or its settings are missing, and that null is passed on
 * through GetBounds.
 */
using UnityEngine;

namespace Mimenia.SDK.Entities
{
	[RequireComponent( typeof( MapObject ), typeof( BoxCollider ) )]
	public class ComponentMapObject : ComponentBase< ComponentMapObjectSettings, ComponentMapObjectData >
	{
		public override string NameShort() { return "MAP"; }
		public override string NameFull() { return "Map Object"; }

		public static Vector3? GetSize( EntityData _entity )
		{
			if ( _entity == null )
				return null;

			ComponentMapObjectSettings componentSettings = _entity.GetSettings< ComponentMapObjectSettings >();

			if ( componentSettings == null )
				return null;

			return componentSettings.Size;
		} 
		
		public static Vector3? GetSize( EntityBase _entity )
		{
			if ( _entity == null )
				return null;

			return GetSize(_entity.EntityData);
		}

		/// <summary>
		/// Flipping swaps X and Z, so a size of (2,1,3) becomes (3,1,2). Bounds takes the size as
		/// full extents centred on _position.
		/// </summary>
		public static Bounds? GetBounds( EntityData _entity, Vector3 _position, bool _isFlipped = false )
		{
			Vector3? componentMapObjectSize = GetSize( _entity );

			return componentMapObjectSize == null
				       ? default( Bounds? )
				       : new Bounds( _position,
				                     !_isFlipped
					                     ? componentMapObjectSize.Value
					                     : new Vector3( componentMapObjectSize.Value.z,
				                                    componentMapObjectSize.Value.y,
				                                    componentMapObjectSize.Value.x ) );
		}
		
		public static Bounds? GetBounds( EntityBase _entity, bool _isFlipped = false )
		{
			return GetBounds(_entity.EntityData, _entity.ViewObjectPosition, _isFlipped);
		}
	}
}
