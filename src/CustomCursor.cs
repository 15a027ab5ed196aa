/*
 * Each frame, follows the mouse through the GUI camera and sets mode 1 while the left button is
 * held, else 0.
 */
using Mimenia.SDK.GUI;
using UnityEngine;

public class CustomCursor : MonoBehaviour
{
    public ModeSwitcher Modes;
    Transform trans;

    private void Awake()
    {
        trans = transform;
    }

    void Update()
    {
        Modes.Mode = Input.GetMouseButton(0) ? 1 : 0;
        Vector3 position = GUIManager.Camera.ScreenToWorldPoint(Input.mousePosition);
        trans.position = position;   
    }
}
