using UnityEngine;

public abstract class UIDialogPart : MonoBehaviour
{
    /// <summary>
    /// The ref callback lets implementations chain or replace the close handler.
    /// </summary>
    public abstract void Init(UIDialog _owner, UIDialog.Data _data, ref System.Action _onClosed);
    
    public virtual void OnDisable()
    {
    }
}
