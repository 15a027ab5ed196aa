/*
 * A serializable pair of an item id and an amount, both 0 by default.
 */
using System;
using Mimenia.SDK;
using UnityEngine;
using UnityEngine.Serialization;

[Serializable]
public class Stack {
    public int id;
    public int amount;

    public Stack(int id = 0, int amount = 0) {
        this.id = id;
        this.amount = amount;
    }
}
