/*
 * Stores UI targets as slash-separated scene and hierarchy paths so they serialize, and resolves
 * them lazily into a cached object list. Begin replaces Owner.UITargets with that list. The cache
 * is dropped when the active scene changes or the component is disabled, so the next Data read
 * looks the objects up again.
 */
using System;
using System.Collections.Generic;
using Mimenia.SDK;
using Mimenia.SDK.Entities;
using Mimenia.SDK.Tutorial;

using UnityEngine;
using UnityEngine.SceneManagement;


/// <summary>
/// Указывает элемент интерфейса в качетсве цели.
/// </summary>
[ExecuteInEditMode]
public class TutorialActionSetUITarget : TutorialAction {
    public const string Name = "Targets/UISelect";
    public const string Description = "Указывает элемент интерфейса в качетсве цели.";

    /// <summary>
    /// Holds one path per target, with the scene name first and then object names from the root
    /// down. A null object is stored as an empty entry.
    /// </summary>
    [SerializeField]
    private string[] objectPath = new string[1];

    private List<GameObject> data = new List<GameObject>();
    private bool isInitialized;

    public List<GameObject> Data {
        get {
            // Paths that cannot be resolved add null, so the list stays index-aligned with
            // objectPath, and those nulls reach UITargets.
            if (!isInitialized) {
                data.Clear();

                foreach (var path in objectPath) {
                    data.Add(FindObjectAtPath(path));
                }

                isInitialized = true;
            }

            return data;
        }

        set {
            data = value;

            // The setter keeps the given list as the cache but does not mark it initialized. If no
            // read has happened yet, the next read clears this same list and refills it from the
            // new paths.
            objectPath = new string[data.Count];

            for (int i = data.Count - 1; i >= 0; i--) {
                objectPath[i] = data[i] != null? GetPath(data[i].transform) : string.Empty;
            }
        }
    }

    /// <summary>
    /// Rewrites objectPath from the currently cached objects.
    /// </summary>
    public void UpdateSerialization() {
        Data = data;
    }

    /// <summary>
    /// For an object Button under Canvas in scene Main, this returns "Main/Canvas/Button".
    /// </summary>
    private static string GetPath(Transform _current) {
        if (_current.parent == null) {
            return _current.gameObject.scene.name + "/" + _current.name;
        }

        return GetPath(_current.parent) + "/" + _current.name;
    }

    private static GameObject FindObjectAtPath(string _path) {
        if (_path == null) {
            return null;
        }

        var parts = _path.Split('/');

        if (parts.Length == 0) {
            return null;
        }

        // When the named scene is loaded, the search starts below its roots at depth 1.
        var scene = SceneManager.GetSceneByName(parts[0]);

        if (scene.isLoaded) {
            return GetObjectAtPath(scene.GetRootGameObjects(), parts, 1);
        }

        // Начинаем поиск с конца массива игровых сцен
        for (int i = SceneManager.sceneCount - 1; i >= 0; i--) {
            scene = SceneManager.GetSceneAt(i);

            if (!scene.isLoaded) {
                continue;
            }
            
            // As a fallback, the whole path, scene segment included, is treated as a hierarchy
            // from the roots at depth 0. For example, "Main/Canvas/Button" then looks for a root
            // object named Main.
            var found = GetObjectAtPath(scene.GetRootGameObjects(), parts, 0);

            if (found != null) {
                return found;
            }
        }

        return null;
    }

    private static GameObject GetObjectAtPath(GameObject[] _objectList, string[] _pathParts, int _depth) {
        var currentPart = _pathParts[_depth];
        var isLast = _depth >= _pathParts.Length - 1;

        for (int i = 0; i < _objectList.Length; i++) {
            var current = _objectList[i];

            // Only the first sibling with a matching name is followed. If the rest of the path
            // fails under it, other siblings with the same name are not tried.
            if (current.name == currentPart) {
                if (isLast) {
                    return current;
                }
                
                var root = current.transform;
                var childList = new GameObject[root.childCount];

                for (int j = root.childCount - 1; j >= 0; j--) {
                    childList[j] = root.GetChild(j).gameObject;
                }

                return GetObjectAtPath(childList, _pathParts, _depth + 1);
            }
        }

        return null;
    }

    protected override void Begin() {
        Owner.UITargets.Clear();
        Owner.UITargets.AddRange(Data);
        GameCamera.UpdateRestrictions();
        Complete();
    }

    private void OnEnable() {
        // ClearData ignores both scene arguments and only drops the cache.
        SceneManager.activeSceneChanged += ClearData;
    }

    private void ClearData(Scene _arg0, Scene _scene) {
        data.Clear();
        isInitialized = false;
    }

    private void OnDisable() {
        SceneManager.activeSceneChanged -= ClearData;
        data.Clear();
        isInitialized = false;
    }
}
