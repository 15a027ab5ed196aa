using UnityEngine;

/// <summary>
/// The look of a unit (its model and animator), on the unit's appearance node.
/// </summary>
public partial class UnitAppearance : MonoBehaviour
{
}
