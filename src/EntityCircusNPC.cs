/*
 * Switches a circus customer between a normal walk route and a show route, depending on whether
 * the circus has all its tasks complete. Start finds the circus and subscribes to its OnComplete
 * event, and Destroy unsubscribes. The route settings come from the view and are held only while
 * the view is enabled.
 */
using UnityEngine;

public class EntityCircusNPC : EntityCustomer {


    protected EntityCircus Owner;
    protected EntityCircusNPCSettings settings;
    protected override void OnViewEnable() {

        settings = GetViewComponent<EntityCircusNPCSettings>();
        RefreshPath(Owner, Owner != null && Owner.IsAllComplete);
        base.OnViewEnable();
    }
    protected override void OnViewDisable() {
        base.OnViewDisable();
        settings = null;
    }
    public override void Start() {
        base.Start();
        Owner = Player.Entities.GetEntity<EntityCircus>();
        if (Owner != null)
            Owner.OnComplete += RefreshPath;

      
    }
    public override void Destroy(bool _isClearing = false, bool _removeViewObject = true) {
        if (Owner != null)
        Owner.OnComplete -= RefreshPath;
        Owner = null;
        base.Destroy(_isClearing, _removeViewObject);
    }
    void RefreshPath(EntityCircus _entityCircus, bool _b) {
        // With the view off OnViewEnable picks the route when it comes back.
        if (settings == null)
            return;
        // A true flag picks ShowPath and also plays the happy reaction. False falls back to
        // NormalPath.
        walkPath = (_b ? settings.ShowPath : settings.NormalPath).Path;
        if (_b)
            PlayHappy();
    }
}
