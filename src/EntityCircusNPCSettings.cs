/*
 * A pair of routes set in the inspector: the default route and the show route.
 */
using UnityEngine;

public class EntityCircusNPCSettings : MonoBehaviour {

    public UnitPathMono NormalPath;
    public UnitPathMono ShowPath;
}
