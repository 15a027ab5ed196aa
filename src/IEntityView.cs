/*
 * Contract for a view initialised from entity data; the base entity may be null.
 */
using Mimenia.SDK.Entities;
using JetBrains.Annotations;

public interface IEntityView {
    void Init([CanBeNull] EntityBase _base, EntityData _data);
}
