/*
 * A Text subclass that adds no members, so it behaves exactly like Text.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TextExtended : Text
{}
