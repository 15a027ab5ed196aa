/*
 * An asset whose sheetTitles returns a new one-element array on each read and ignores any value
 * assigned to it.
 */
using UnityEngine;

[System.Serializable]
public class DatabaseSettings : ScriptableObject
{
    public string[] sheetTitles
    {
        get
        {
            return new string[] {
                "Entities"
            };
        }
        set { }
    }
}
