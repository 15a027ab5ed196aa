/*
 * Completes a tutorial condition when the player taps any of its owner's targets. Begin lets the
 * camera move over the targets. It then subscribes to each target's map-object selection event,
 * picking the first-selection or the second-selection event by HighPriority, and records each
 * subscribed data object in SubscribedTo. End releases the camera and detaches from that same
 * list, again choosing the event by HighPriority, so the flag must not change between Begin and
 * End.
 */
using System.Collections.Generic;
using Mimenia.SDK.Entities;
using UnityEngine;

namespace Mimenia.SDK.Tutorial
{
    public class TutorialStageClickEntity : TutorialCondition
    {
        [Tooltip("Если установить галочку, то нажатие будет срабатывать при любом клике. Если оставить false, то только при клике, который открывает интерфейс.")]
        public bool HighPriority;

        public const string Name = "Conditions/OnEntityClick";

        public const string Description = "Ждёт нажатия на любую из целей.";

        /// <summary>
        /// Holds exactly the data objects subscribed in Begin, so End can detach the same handlers.
        /// It stays null when Begin completes early on an empty target list, and End resets it to
        /// null.
        /// </summary>
        private List<ComponentMapObjectData> SubscribedTo;

        protected override void Begin()
        {
            if (Owner.Targets.Count == 0)
            {
                Complete();
                return;
            }

            SubscribedTo = new List<ComponentMapObjectData>();
            // Registered under this instance so that Disallow(this) in End releases the same
            // permission.
            GameCamera.Allow(this, GameCamera.Restrictions.None, Owner.Targets, null);

            // Targets without map object data are skipped and never subscribed.
            foreach (var _target in Owner.Targets)
            {
                var _data = _target.GetData<ComponentMapObjectData>();
                if (_data == null)
                {
                    continue;
                }
                SubscribedTo.Add(_data);
                if (HighPriority)
                {
                    _data.OnSelectFirst += OnFirstSelect;
                }
                else
                {
                    _data.OnSelectSecond += OnSelect;
                }
            }

            // With no target to tap, the step completes at once as it does without targets.
            if (SubscribedTo.Count == 0)
            {
                Complete();
            }
        }

        protected override void End()
        {
            GameCamera.Disallow(this);

            if (SubscribedTo != null)
            {
                foreach (var _data in SubscribedTo)
                {
                    if (HighPriority)
                    {
                        _data.OnSelectFirst -= OnFirstSelect;
                    }
                    else
                    {
                        _data.OnSelectSecond -= OnSelect;
                    }
                }
            }
            SubscribedTo = null;

        }

        /// <summary>
        /// Handler for the first-selection event; it passes the incoming flag back unchanged, so
        /// completing the step does not alter what the event returns.
        /// </summary>
        private bool OnFirstSelect(bool _b)
        {
            Complete();
            return _b;
        }

        private void OnSelect(bool _b)
        {
            Complete();
        }
    }
}
