/*
 * Base pooled list item that holds untyped Data and has empty OnShow/OnHide hooks. It exposes its
 * own gameObject and transform through the interface.
 */
using UnityEngine;

public class PooledScrollPanelItem : MonoBehaviour, IPooledScrollPanelItem {
    public virtual object Data {
        get;
        set;
    }

    public virtual void OnShow() {
    }

    public virtual void OnHide() {
    }

    GameObject IPooledScrollPanelItem.gameObject {
        get { return gameObject; }
    }

    Transform IPooledScrollPanelItem.transform {
        get { return transform; }
    }
}
