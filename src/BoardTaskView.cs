/*
 * Shows or hides a task slot's tick sprite through the write-only Ready flag.
 */
using UnityEngine;

public class BoardTaskView : MonoBehaviour
{
    [SerializeField]
    private SpriteRenderer tick;

    public bool Ready
    {
        set { tick.enabled = value; }
    }
}
