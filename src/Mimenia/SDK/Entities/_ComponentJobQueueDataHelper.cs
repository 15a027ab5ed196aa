using System.Collections.Generic;
using JetBrains.Annotations;

namespace Mimenia.SDK.Entities
{
	internal static class _ComponentJobQueueDataHelper
	{
		/// <summary>
		/// Получает ближайший объект такого же типа, что и <paramref name="_entity"/>
		/// </summary>
		[CanBeNull]
		public static EntityBase GetNextByCategory( this EntityBase _entity, bool _mustHaveJob ) {
			List< EntityBase > entities = _entity.Player.Entities.GetEntities( _entity.EntityData.Category );

			// Removing the caller keeps it from being returned as its own "next"; Remove is a
			// no-op if the list does not hold it.
			entities.Remove( _entity );

			// Returns the first match in list order, not by distance; null when no other entity
			// has the wanted job state.
			return GetNext( entities, _mustHaveJob );
		}

		/// <param name="productId"> ID продукта, который производим </param>
		[CanBeNull]
		public static EntityBase GetNextByCategory( this EntityBase _entity, bool _mustHaveJob, int productId ) {
			/** #MimeniaPatch . Из-за того, что Builder - лишь абстрактный объект, без конкертных ID - они задаются пользователем (+), 
			 * то нельзя посчитать количество таких ID в TagMask, так как это сольется в кашу (+,*,/ простых чисел - после деления обратно - теряется информация),
			 * поэтому - приходится использовать костыли, в виде жесткой проверки EntityBuilder */

			if ( _entity is EntityBuilder ) {
				// Builders are matched by type alone, since their products are chosen by the
				// player and the tag mask cannot tell them apart.
				List< EntityBuilder > builders = _entity.Player.Entities.GetEntities< EntityBuilder >();

				builders.Remove( ( EntityBuilder ) _entity );

				return GetNext( builders, _mustHaveJob );
			}

			ItemData dataItem = ItemDatabase.instance[ productId ];

			// An unknown product ID yields null rather than searching without a tag filter.
			if ( dataItem == null ) {
				return null;
			}

			int itemTagMask = dataItem.TagMask;
			List< EntityBase > entities = _entity.Player.Entities.GetEntities( _entity.EntityData.Category, itemTagMask );

			entities.Remove( _entity );

			EntityAnimal _animal = _entity as EntityAnimal;

			// Animals only count as candidates when they share the caller's yard; entities that
			// are not animals are kept.
			if ( _animal != null ) {
				// Walks backwards so RemoveAt does not shift the entries still to be checked.
				for ( int i = entities.Count - 1; i >= 0; i-- ) {
					EntityAnimal entAnimal = entities[ i ] as EntityAnimal;
					if ( entAnimal == null ) continue;
					if ( entAnimal.Yard != _animal.Yard ) { entities.RemoveAt( i ); }
				}
			}

			return GetNext( entities, _mustHaveJob, productId );
		}

		/// <summary>
		/// Получает ближайший объект такого же типа, что и <paramref name="_entity"/>
		/// </summary>
		[CanBeNull]
		public static EntityBase GetNextByKind( this EntityBase _entity, bool _mustHaveJob ) {
			List< EntityBase > entities = _entity.Player.Entities.GetEntities( _entity.EntityData ).ToList();

			entities.Remove( _entity );

			return GetNext( entities, _mustHaveJob );
		}

		[CanBeNull]
		static EntityBase GetNext( List< EntityBase > _list, bool _mustHaveJob ) {
			foreach ( var entity in _list ) {
				ComponentJobQueueData component = entity.GetData< ComponentJobQueueData >();

				if ( component != null && component.GotJob() == _mustHaveJob )
					return entity;
			}

			return null;
		}

		[CanBeNull]
		static EntityBase GetNext( List< EntityBuilder > _list, bool _mustHaveJob ) {
			foreach ( var entity in _list ) {
				ComponentJobQueueData component = entity.GetData< ComponentJobQueueData >();

				if ( component != null && component.GotJob() == _mustHaveJob )
					return entity;
			}

			return null;
		}

		/// <param name="productId"> Будем искать сущность с таким-же ID </param>
		[CanBeNull]
		static EntityBase GetNext( List< EntityBase > _list, bool _mustHaveJob, int productId ) {
			// Keyed by current job ID, so the dictionary iterates in ascending ID order and keeps
			// only the first entity seen per ID.
			var longestQueues = new SortedDictionary< int, EntityBase >();

			EntityBase nextEntity = null;

			foreach ( var entity in _list ) {
				ComponentJobQueueData component = entity.GetData< ComponentJobQueueData >();

				if ( component == null || component.GotJob() != _mustHaveJob ) continue;

				// An idle entity has no job to compare, so the first one found is taken.
				if ( !_mustHaveJob || component.GetCurrentJob().ID == productId ) {
					return entity; // Сразу выходим, потому что найден фабричный дом с таким-же продуктом
				}

				// Only the first entity per job ID is kept; later ones with the same ID are
				// skipped.
				if ( !longestQueues.ContainsKey( component.GetCurrentJob().ID ) )
					longestQueues.Add( component.GetCurrentJob().ID, entity );
			}

			// Starts at productId so that "unchanged" afterwards means no smaller ID was found.
			int maxTimerValue = productId;

			foreach ( var longest in longestQueues ) {
				// Prefers the smallest job ID above productId. For example, with productId 5 and
				// keys 2, 4, 7, the result is the entity on 7.
				if ( longest.Key > productId ) return longest.Value;

				if ( longest.Key < maxTimerValue ) maxTimerValue = longest.Key;
			}

			// With no larger ID, falls back to the smallest key below productId; in the example
			// without 7, that is the entity on 2.
			if ( maxTimerValue != productId )
				nextEntity = longestQueues[ maxTimerValue ];

			return nextEntity;
		}
	}
}
