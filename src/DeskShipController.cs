/*
 * Shows a port's request boxes and sends off and summons the port's ship. Init binds the view to
 * an EntityPort and subscribes to its ship and reward events, and OnDestroy removes the same
 * handlers. Refresh fills boxes from the port's requests and hides them while the ship is away.
 * Load then plays each box's Load in turn. Update summons the ship once its arrival time has
 * passed, and a completed box completes its quest and tries to send the ship.
 */
using System.Collections;
using System.Linq;
using Mimenia.SDK;
using Mimenia.SDK.Entities;
using Mimenia.SDK.Tools;
using UnityEngine;
using UnityEngine.UI;
using static Extensions;

public class DeskShipController : MonoBehaviour, IEntityView
{
    public Text TimeText;

    EntityPort port;

    [SerializeField] private PortBox[] _portBox;

    Coroutine loadBoxesRoutine;

    private void Update()
    {
        // NextArriveTime is cleared to -1 before summoning, so the > 0 test fails on later frames
        // and the ship is summoned once per arrival.
        if ((port != null) &&
            Player.Current.Loaded &&
            (Player.Current.level >= port.Level) &&
            (port.NextArriveTime > 0) &&
            (Clocks.time > port.NextArriveTime))
        {
            port.NextArriveTime = -1;
            port.Ship.Summon();
        }
    }

    public void Init(EntityBase _base, EntityData _data)
    {
        // A base that is not an EntityPort leaves port null, so nothing is subscribed and
        // OnDestroy has nothing to remove.
        port = _base as EntityPort;

        if (port == null)
        {
            return;
        }

        // Refresh is added before Load on the same events, so boxes get their requests before they
        // are loaded.
        port.OnShipReturn += Refresh;
        port.OnShipReturn += Load;
        port.OnShipSend += HideBoxes;
        port.OnRewardTaken += Refresh;
        port.OnGotReward += Refresh;
        port.OnGotReward += Load;

        foreach (var portBox in _portBox)
        {
            portBox.Owner = port;
            portBox.OnComplete += OnComplete;
        }
        
        Refresh();
    }

    private void OnDestroy()
    {
        if (port == null)
        {
            return;
        }

        port.OnShipSend -= HideBoxes;
        port.OnShipReturn -= Refresh;
        port.OnShipReturn -= Load;
        port.OnRewardTaken -= Refresh;
        port.OnGotReward -= Refresh;
        port.OnGotReward -= Load;

        foreach (var portBox in _portBox)
        {
            portBox.OnComplete -= OnComplete;
        }
    }

    private void Refresh()
    {
        InitBoxes();
        // NextArriveTime > 0 means the ship is away, and its boxes stay hidden until it returns.
        if (port.NextArriveTime > 0)
        {
            HideBoxes();
        }
    }

    private void HideBoxes()
    {
        if (port.NextArriveTime > 0)
        {
            foreach (var portBox in _portBox)
            {
                portBox.Hide();
            }
        }
    }

    private void OnComplete(EntityPort.Request request)
    {
        Player.Current.Tasks.QuestComplete(request.BaseQuest, false);

        // The puff effect plays only when the ship actually leaves, and it goes back to the pool
        // after 4 seconds.
        if (port.TrySendShip())
        {
            var particles = PoolManager.Pools["particles"];
            var puff = particles.Spawn("Puff");
            puff.transform.position = transform.position;
            var psArr = puff.GetComponentsInChildren<ParticleSystem>(true);
            foreach (var ps in psArr)
            {
                ps.Play();
            }

            particles.Despawn(puff, 4);
        }
    }

    private void Awake()
    {
        // Each later box animates a little slower, so the boxes drift out of step: box 0 runs at
        // speed 1 and box 3 at 0.85.
        for (var i = _portBox.Length - 1; i >= 0; i--)
        {
            _portBox[i].MyAnimator.speed = 1 - i * .05f;
        }
    }

    public PortBox GetBox(EntityPort.Request request)
    {
        // List.Find returns null when no box holds this request.
        return _portBox.ToList().Find(x => x.TargetRequest == request);
    }

    void Load()
    {
        if (port.Level > Player.Current.level)
        {
            return;
        }
        
        // The running coroutine handle is kept in loadBoxesRoutine, and LoadBoxes clears it when
        // it finishes.
        this.StartCoroutine(LoadBoxes(), ref loadBoxesRoutine);
    }

    IEnumerator LoadBoxes()
    {
        // Only as many boxes as there are requests are loaded: with 5 requests and 3 boxes, 3
        // boxes load over 1.5 seconds.
        var max = port.Requests.Length > _portBox.Length ? _portBox.Length : port.Requests.Length;
        for (int i = 0; i < max; i++)
        {
            _portBox[i].Load();
            yield return new WaitForSeconds(.5f);
        }

        loadBoxesRoutine = null;
    }

    void InitBoxes()
    {
        if ((port.Level > Player.Current.level) ||
            !Player.Current.IsCurrent())
        {
            // Hidden with the ship at home too, where HideBoxes leaves them.
            foreach (var portBox in _portBox)
            {
                portBox.Hide();
            }
            return;
        }

        var _count = 0;
        var _requests = port.Requests;
        foreach (var portBox in _portBox)
        {
            // Boxes beyond the request count get null: with 2 requests and 4 boxes, boxes 2 and 3
            // are initialised with null.
            var _request = _count < _requests.Length ? _requests[_count] : null;
            portBox.Init(_request);
            ++_count;
        }
    }
}
