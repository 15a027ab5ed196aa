using UnityEngine;

/// <summary>
/// One piece of a zone border.
/// </summary>
public class ZoneBorderElement : MonoBehaviour
{
}
