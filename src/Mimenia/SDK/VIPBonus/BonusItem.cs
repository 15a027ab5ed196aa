/*
 * While the bonus is active, this keeps a stock of one item topped up to MaxCount, adding one item
 * per Cooldown of Clocks time through a Clocks subscription. MaxCount and Cooldown come from
 * expressions of the bonus level and are recomputed on activation and on each level change. On
 * activation, the saved next-due time is replayed to grant the items that fell due while the bonus
 * was inactive. Serialize stores that time under "t". A static registry groups active bonuses by
 * item id, so GetTimerInfo can report an item's earliest pending timer and shortest cooldown.
 */
using System;
using System.Collections.Generic;
using Mimenia.SDK;
using Mimenia.SDK.Items;
using Mimenia.SDK.Plugins;
using Mimenia.SDK.Tools;
using static Mimenia.SDK.VIP;
using Mimenia.SDK.VIPBonus;
using Sirenix.OdinInspector;
using UnityEngine;

namespace Mimenia.SDK.VIPBonus
{
    public class BonusItem : Bonus
    {
        /// <summary>
        /// Active bonuses per item id; an id's entry is removed once its list empties on
        /// deactivation.
        /// </summary>
        private static Dictionary<int, List<BonusItem>> bonusTimers = new Dictionary<int, List<BonusItem>>();
        
        [Required] public ItemData Item;
        /// <summary>
        /// With the default expression, level 1 gives a cap of 3 and level 3 gives 5.
        /// </summary>
        [SerializeField, ExpressionArgument("L", 1d, "Уровень бонуса")] private Expression maxCountExp = new Expression("2+L");
        /// <summary>
        /// The default gives 3600 at level 1 and 1200 at level 3; max(L,1) keeps level 0 from
        /// dividing by zero.
        /// </summary>
        [SerializeField, ExpressionArgument("L", 1d, "Уровень бонуса")] private Expression cooldownExp = new Expression("3600/max(L,1)");


        /// <summary>
        /// A value of -1 means no timer is running; otherwise it is the Clocks time when the next
        /// item is due.
        /// </summary>
        public long NextTimer { get; private set; } = -1;
        public int Cooldown { get; private set; }
        public int MaxCount { get; private set; }

        public override string Description
        {
            get
            {
                // Outside play mode, placeholder tokens stand in for the level-dependent values.
                if (!Application.isPlaying)
                    return Language.Get("BonusItem", "<Level>", "<MaxCount>", "<Cooldown>");
                return Language.Get("BonusItem", Level.ToString(), MaxCount.ToString(), Cooldown.ToString());
            }
        }


        // количество предметов в данный момент
        public int Count
        {
            get { return Player.Current.Items.ItemCount(Item.id); }
        }


        protected override void OnActivate(JsonObject _data)
        {
            PlayerItems.OnGlobalItemsUpdate += OnItemsChanged;
            NextTimer = JSONHelper.Get<long>(_data, "t", -1);

            // MaxCount and Cooldown must be cached before the catch-up below reads them.
            CacheExpressions();
            TimerListAdd();
            
            var count = Player.Current.Items.ItemCount(Item.id);
            
            if (count < MaxCount)
            {
                var sum = 0;

                // With no saved data, the stock is filled straight to the cap.
                if (_data == null)
                    sum = MaxCount - count;
                else
                {
                    // A missing or cleared timer counts as due one tick ago, so at least one item
                    // is granted.
                    if (NextTimer <= 0)
                        NextTimer = Clocks.time - 1;

                    // Example: with Cooldown 3600, a timer 7300 in the past, count 1 and MaxCount
                    // 3, the formula gives 1 + floor(7300/3600) = 3, which is capped to 2, and
                    // NextTimer advances by 7200.
                    if (Clocks.time >= NextTimer)
                        sum = Mathf.Min(MaxCount - count, 1 + Mathf.FloorToInt( (float)(Clocks.time - NextTimer) / Cooldown ));
                    // The timer moves on by the cooldowns paid, so a partly run one goes on from where it was.
                    NextTimer += (long)sum * Cooldown;
                }

                // sum is 0 when the saved timer is still in the future.
                Player.Current.Items.AddItem(Item.id, sum, null, StatisticTag.Reward, ProcessMethod.SignalAndSave,
                    DisplayType.Hidden);
                Debug.Log("Added " + sum + " items on load");
            }
            else
                NextTimer = -1;

            // Starts or stops the live timer for the new count; a future NextTimer carried over
            // from the save is kept by StartTimer.
            CheckCount();
        }

        private void CacheExpressions()
        {
            MaxCount = maxCountExp.EvaluateToInt(new Expression.Arg("L", (float) Level));
            Cooldown = cooldownExp.EvaluateToInt(new Expression.Arg("L", (float) Level));
        }

        /// <summary>
        /// A level change alters the cap and cooldown but keeps a running NextTimer unless it has
        /// already passed.
        /// </summary>
        protected override void OnLevelChanged()
        {
            CacheExpressions();
            CheckCount();
        }

        protected override void OnDeactivate()
        {
            PlayerItems.OnGlobalItemsUpdate -= OnItemsChanged;
            Clocks.Unsubscribe(this);
            TimerListRemove();
        }

        /// <summary>
        /// Runs on every global item update; only changes to this bonus's item re-check the cap.
        /// </summary>
        private void OnItemsChanged(int _id, int _count, GameObject _obj, StatisticTag _tag)
        {
            if (_id != Item.id)
                return;
            CheckCount();
        }

        private void CheckCount()
        {
            var count = Player.Current.Items.ItemCount(Item.id);

            // At or above the cap, the timer is cleared, so no time accrues while the stock is
            // full.
            if (count < MaxCount)
                StartTimer();
            else
            {
                NextTimer = -1;
                Clocks.Unsubscribe(this);
            }
        }


        private void StartTimer()
        {
            // A due or unset timer restarts a full cooldown from now; a future one is kept, so
            // repeated checks don't reset progress.
            if (NextTimer <= Clocks.time)
                NextTimer = Clocks.time + Cooldown;
            Clocks.Subscribe(this, NextTimer, AddItem);
        }

        private void AddItem()
        {
            // Advances from the previous due time; CheckCount then resubscribes or clears the
            // timer once the cap is reached.
            NextTimer += Cooldown;
            Player.Current.Items.AddItem(Item.id, 1, null, StatisticTag.Reward, ProcessMethod.SignalAndSave,
                DisplayType.Hidden);
            CheckCount();
        }

        private void TimerListAdd()
        {
            List<BonusItem> list;
            if (!bonusTimers.TryGetValue(Item.id, out list))
            {
                list = new List<BonusItem>();
                bonusTimers.Add(Item.id, list);
            }

            list.AddOnce(this);
        }

        private void TimerListRemove()
        {
            List<BonusItem> list;
            if (!bonusTimers.TryGetValue(Item.id, out list))
                return;

            list.Remove(this);

            if (list.Count == 0)
                bonusTimers.Remove(Item.id);
        }

        /// <summary>
        /// Returns false with both outputs set to -1 when no active bonus grants the item.
        /// Otherwise it gives the earliest NextTimer among bonuses subscribed to Clocks (-1 if
        /// there are none) and the smallest cooldown among all of them.
        /// </summary>
        public static bool GetTimerInfo(int _itemId, out long _timer, out int _cooldown)
        {
            _timer = -1;
            _cooldown = -1;

            List<BonusItem> list;
            if (!bonusTimers.TryGetValue(_itemId, out list))
                return false;

            _timer = long.MaxValue;
            _cooldown = int.MaxValue;

            foreach (var bonusItem in list)
            {
                if (Clocks.IsSubscribed(bonusItem))
                    _timer = Math.Min(_timer, bonusItem.NextTimer);
                _cooldown = Mathf.Min(_cooldown, bonusItem.Cooldown);
            }

            if (_timer == long.MaxValue)
                _timer = -1;
            return true;
        }

        public override JsonObject Serialize()
        {
            var json = new JsonObject();
            // Only the next-due time is saved; OnActivate rebuilds everything else from it and the
            // level.
            json["t"] = NextTimer;
            return json;
        }
    }
}
