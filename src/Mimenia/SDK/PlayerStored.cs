/*
 * Base Unity component for per-player data that saves to and loads from a JsonObject through
 * Serialize and Deserialize. It holds a reference to its owning Player, which Unity does not
 * serialize or show in the Inspector. Display names are read by reflection from static string
 * fields named NameShort and NameFull on the runtime type. Saving is allowed only while that
 * Player is the active one.
 */
using System.Reflection;
using JetBrains.Annotations;
using UnityEngine;

namespace Mimenia.SDK
{
    public abstract class PlayerStored : MonoBehaviour, ISerializable<JsonObject>
    {
        [System.NonSerialized, HideInInspector]
        public Player Player;

        public const string NameShort = nameof(NameShort);
        public const string NameFull = nameof(NameFull);

        [CanBeNull]
        public abstract JsonObject
            Serialize();

        public abstract void
            Deserialize([CanBeNull] JsonObject _data);

        public virtual string GetNameShort()
        {
            // The constant's value is its own name, so this looks up a static field literally
            // called NameShort. FlattenHierarchy also lets public and protected statics of base
            // types match.
            return GetType().GetStaticFieldValue<string>(
                NameShort
              , BindingFlags.FlattenHierarchy
              | BindingFlags.Static
              | BindingFlags.Public
              | BindingFlags.NonPublic);
        } // GetNameShort

        public virtual string GetNameFull()
        {
            return GetType().GetStaticFieldValue<string>(
                NameFull
              , BindingFlags.FlattenHierarchy
              | BindingFlags.Static
              | BindingFlags.Public
              | BindingFlags.NonPublic);
        } // GetNameFull

        public virtual bool CanSave()
        {
            // This is a reference comparison. A component whose Player is null or inactive reports
            // that it cannot save.
            return ReferenceEquals(Player.Active, Player);
        } // CanSave

        public virtual void OnActivated()
        {
        } // OnActivated

        public virtual void OnDeactivated()
        {
        } // OnDeactivated

        public virtual void BeforeDeserialize([CanBeNull] JsonObject _data)
        {
        } // BeforeDeserialize
    } // class PlayerStored
} // namespace Mimenia.SDK
