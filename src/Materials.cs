/*
 * Serves materials from a serialized array indexed by a MaterialType value, through a static
 * instance that Awake and OnEnable set, and that is otherwise looked up among all loaded Materials
 * objects on first use.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Materials : MonoBehaviour
{
    private static Materials _instance;

	[SerializeField] private Material[] list = new Material[0];

    private static Materials instance
    {
        get
        {
            if(_instance == null)
            {
                _instance = Resources.FindObjectsOfTypeAll<Materials>().First();
            }

            return _instance;
        }
        set
        {
            _instance = value;
        }
    }

    public static Material Get(MaterialType _type)
    {
        if (instance == null)
            return null;

        return instance.list.Get((int)_type);
    }

    private void Awake()
    {
        instance = this;
    }

    private void OnEnable()
    {
        instance = this;
    }
}
