/*
 * Asks Firebase at startup to check and repair its dependencies, then fetches the default app if
 * they are available or logs the failing status otherwise.
 */
using Firebase;
using UnityEngine;

public class CrashlyticsInit : MonoBehaviour {
    void Start () {
        FirebaseApp.CheckAndFixDependenciesAsync().ContinueWith(task => {
            var dependencyStatus = task.Result;
            if (dependencyStatus == DependencyStatus.Available) {
                var app = FirebaseApp.DefaultInstance;
            } else {
                Debug.LogError(string.Format(
                    "Could not resolve all Firebase dependencies: {0}", dependencyStatus));
            }
        });
    }
}
