/*
 * A serializable stat change: which stat, whether the amount is added flat or as a percent, and
 * the integer amount. GetCopy builds a new Stat with the same three values, so edits to the copy
 * leave the source unchanged.
 */
using System;
using Mimenia.SDK;
using UnityEngine;
using UnityEngine.Serialization;

[Serializable]
public class Stat {
    public Identifier identifier;
    public Modifier modifier;
    public int amount;

    /// <summary>
    /// None has the value 0, which a fresh or unset field deserializes to.
    /// </summary>
    public enum Identifier {
        None,
        Health,
        Damage,
        Range,
        DamageReduction,
        DamageMultiplier
    }

    public enum Modifier {
        Add,
        Add_Percent
    }

    public Stat(Identifier identifier, Modifier modifier, int amount) {
        this.identifier = identifier;
        this.modifier = modifier;
        this.amount = amount;
    }

    public Stat GetCopy() {
        return new Stat(identifier, modifier, amount);
    }
}
