/*
 * Shared enums for entry types, pathfinding heuristics, graph update threading, connection types
 * and graph debug modes, plus a delegate returning next target points.
 */
using JetBrains.Annotations;

using Pathfinding;
using UnityEngine;


public enum EntryTypes {
    Item, Entity, Quest, Task, Unknown
}

public enum Heuristic {
    Manhattan, DiagonalManhattan, Euclidean, None
}

public enum GraphUpdateThreading {
    UnityThread, SeparateThread, SeparateAndUnityInit
}

public enum ConnectionType {
    Connection, ModifyNode
}

public enum GraphDebugMode {
    Areas,
    G,
    H,
    F,
    Penalty,
    Connections,
    Tags
}

public delegate Vector3[] GetNextTargetDelegate(Path p, Vector3 currentPosition);
