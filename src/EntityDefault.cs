/*
 * Adds nothing to EntityBase; its constructor is empty.
 */
using Mimenia.SDK.Entities;

public class EntityDefault : EntityBase
{
    public EntityDefault()
    {
    }
}
