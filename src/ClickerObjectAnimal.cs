/*
 * Makes a clickable object out of a walking Unit and its Animator. Awake finds the unit, either
 * the one assigned in the inspector or the first child unit, and then its child Animator. OnInit
 * sets the unit wandering: within the SpawnArea box, or unbounded when the spawn centre belongs to
 * a known area. OnCollected stops the unit and plays the click animation, then runs the inherited
 * collection one second later.
 */
using UnityEngine;

public class ClickerObjectAnimal : ClickerObject
{
    [SerializeField] protected Unit animal;
    protected Animator mechanim;

    public string AnimationName = "Click";

    protected override void Awake()
    {
        base.Awake();

        if (animal == null)
        {
            animal = GetComponentInChildren<Unit>();
        }

        // The unit must exist by now; if none was assigned and none is in the children, this line
        // throws.
        mechanim = animal.GetComponentInChildren<Animator>();
    }

    protected override void OnInit()
    {
        base.OnInit();

        animal.appearance = animal.appearanceNode.GetComponent<UnitAppearance>();

        if (mechanim != null)
        {
            mechanim.SetBool("IsHungry", false);
            mechanim.SetBool("MoveAlways", true);
        }

        // Only an area whose transform sits exactly on the spawn centre matches here.
        var area = AreaManager.instance.Areas.Find(a => a.Transform.position == SpawnArea.center);

        if (area == null)
        {
            area = AreaManager.FindArea(SpawnArea.center);
            // A nearby area found by position counts only if it is always visible; any other mode
            // falls back to bounded wandering.
            if (area!= null && area.Mode != Area.ShowMode.AlwaysVisible)
            {
                area = null;
            }
        }

        if (area == null)
        {
            // The box's x and z sizes become the 2D wander extent, e.g. size (4, 1, 6) gives (4,
            // 6).
            animal.MoveAroundGlobal(SpawnArea.center, new Vector2(SpawnArea.size.x, SpawnArea.size.z));
        }
        else
        {
            animal.MoveAroundGlobal(null);
        }
    }

    protected override void OnCollected()
    {
        IsClickable = false;
        animal.StopWalking();
        animal.StopAllCoroutines();

        if (mechanim != null)
        {
            mechanim.SetBool("MoveAlways", false);
            mechanim.ResetTrigger(Hash.idMove);
            mechanim.Play(AnimationName);
            // The inherited collection waits 1 second so the click animation can play first;
            // without an Animator it runs at once.
            this.CallTimeout(     base.OnCollected, 1f);
        }
        else
        {
            base.OnCollected();
        }
    }
}
