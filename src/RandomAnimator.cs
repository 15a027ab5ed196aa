/*
 * Drives an Animator with randomness. A coroutine sets the float "random" to Random.value, a
 * number from 0 to 1, at start and on every tick. It also fires the trigger "switch" when the
 * controller has that parameter. The first tick waits 1 to 2 intervals and later ticks wait 0.85
 * to 1.15 intervals, so several instances drift out of step.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class RandomAnimator : MonoBehaviour
{
    #region Public accessors

    public float TriggerInterval
    {   get {   return triggerInterval;             }
        // The setter raises anything below 2 to 2, so 1.5 becomes 2. The inspector field is not
        // clamped this way.
        set {   triggerInterval = value < 2.0f ? 2.0f : value;  } }

    #endregion //Public accessors

    #region Private variables

    private Animator anim;
    private bool gotSwitch;

    #endregion //Private variables

    #region Inspector variables

    [SerializeField]
    private float triggerInterval = 2.0f;

    #endregion //Inspector variables

    #region Unity lifecycle

    private void Awake()
    {
        anim = GetComponent<Animator>();
        
        gotSwitch = false;
        foreach (AnimatorControllerParameter param in anim.parameters)
        {
            // Checked once in Awake, so the coroutine only fires "switch" on controllers that
            // define it.
            if (param.name == "switch")
            {
                gotSwitch = true;
                break;
            }
        }

        StartCoroutine(switcher());
    }

    #endregion //Unity lifecycle

    #region Work

    private IEnumerator switcher()
    {
        anim.SetFloat("random", Random.value);

        // The first wait is 1 to 2 intervals; with an interval of 2 that is 2 to 4 seconds.
        yield return new WaitForSeconds(triggerInterval * (1.0f + Random.value));

        // triggerInterval is read again for every wait, so a new value takes effect from the next
        // tick. With an interval of 2, each later tick comes 1.7 to 2.3 seconds after the previous
        // one.
        while(true)
        {
            anim.SetFloat("random", Random.value);
            if (gotSwitch)
            {
                anim.SetTrigger("switch");
            }

            //Вообще корутины раз в секунду не очень страшно
            yield return new WaitForSeconds(triggerInterval * (0.85f + 0.3f * Random.value)); //Збить синхронизацию
        }
    }

    #endregion //Work
}
