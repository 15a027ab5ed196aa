using System;
using System.Collections.Generic;
#if ODIN_INSPECTOR
using Sirenix.OdinInspector;
#else
using Mimenia.SDK.Internal;
#endif
using UnityEngine;
using UnityEngine.Purchasing;
using Mimenia.SDK.GUI;
using Mimenia.SDK.IAP;
using Mimenia.SDK.Items;
using Mimenia.SDK.Tools;

namespace Mimenia.SDK
{
    /// <summary>
    /// Отвечает за бустеры, которые можно покупать.
    /// </summary>
    [HideMonoScript]
    [CreateAssetMenu(order = 1000)]
    public class VIP : ScriptableObject
    {
        #region Static members

        public enum BoosterType
        {
            None = -1,
            Multitool,
            Fertilizer,
            Subscribtion
        }

        /// <summary>
        /// Текущий уровень акций.
        /// </summary>
        private static int[] boosterLevels;
        /// <summary>
        /// Время завершения акции.
        /// </summary>
        private static long[] boosterTimers;

        static VIP()
        {
            var maxID = 0;

            var enums = Enum.GetValues(typeof(BoosterType));
            for (var i = enums.Length - 1; i >= 0; i -= 1)
            {
                maxID = Mathf.Max(maxID, (int) enums.GetValue(i) + 1);
            }

            boosterLevels = new int[maxID];
            boosterTimers = new long[maxID];
        }

        #endregion Static members

        #region Public definitions

#if ODIN_INSPECTOR
        [InlineEditor(InlineEditorModes.GUIOnly, InlineEditorObjectFieldModes.Hidden)]
#endif
        public abstract class Bonus : ScriptableObject
        {
            [HideInInspector]
            public VIP Owner;
            public abstract string Description { get; }

            public int Level { get; private set; }
            public bool IsActive { get; private set; }

            public void SetLevel(int _level)
            {
                Level = _level;
                OnLevelChanged();
            }

            public void Activate(int _level, JsonObject _data)
            {
                if (IsActive) Deactivate();

                IsActive = true;
                Level = _level;

                OnActivate(_data);
            }

            public void Deactivate()
            {
                if (!IsActive) return;

                IsActive = false;

                OnDeactivate();
            }

            protected virtual void OnActivate(JsonObject _data)
            {
            }

            protected virtual void OnDeactivate()
            {
            }

            protected virtual void OnLevelChanged()
            {

            }

            public virtual JsonObject Serialize()
            {
                return null;
            }
        }
        [Serializable]
        public class BoosterSettings
        {
            [HideInInspector]
            public BoosterType BoosterType;
            [HideInInspector]
            public VIP Owner;

#if ODIN_INSPECTOR
            [FoldoutGroup("$ToString")]
            [HorizontalGroup("$ToString/title", 32f)]
            [PreviewField(32f), HideLabel]
#endif
            public Sprite Icon;

            public string Description { get { return Language.Get(string.Format(Owner.TagFormat, BoosterType), Array.Empty<string>()); } }

#if ODIN_INSPECTOR
            [FoldoutGroup("$ToString")]
            [DisableContextMenu(true, true)]
            [LabelText("Bonuses")]
            [ListDrawerSettings(HideAddButton = true, CustomRemoveIndexFunction = "BonusRemove",
                ShowItemCount = false, Expanded = true, OnTitleBarGUI = "DrawTitlebar")]
#endif
            public List<Bonus> Bonuses = new List<Bonus>();

            public void SetLevel(int _level)
            {
                for (var i = 0; i < Bonuses.Count; i += 1)
                {
                    var b = Bonuses[i];
                    // The booster is off: its bonuses stop.
                    if (_level <= 0)
                    {
                        b.Deactivate();
                    }
                    else if (b.IsActive)
                    {
                        b.SetLevel(_level);
                    }
                    else
                    {
                        b.Activate(_level, null);
                    }
                }
            }
            
        }
        #endregion Public definitions

        #region Interface
        public string TagFormat = "booster_{0}";
        public static Action<BoosterType, bool> OnVIPBoosterActiveChanged;

#if ODIN_INSPECTOR
        [DisableContextMenu(true, true)]
        [ListDrawerSettings(DraggableItems = false, HideAddButton = true, HideRemoveButton = true, Expanded = true)]
#endif
        public BoosterSettings[] Settings = new BoosterSettings[0];

        [SerializeField]
        private long unsufficientFundsCooldown;
        private long unsufficientFundsEndTime;

        public static VIP Instance { get; private set; }
        
        private Dictionary<string, JsonObject> saveData = new Dictionary<string, JsonObject>();

        private void OnEnable()
        {
            Instance = this;
            
            PlayerItems.OnGlobalPurchased += OnGoodPurches;            

            Player.OnBeforeLoad += DisableAll;
            Player.OnLoaded += EnableAll;
            PlayerData.SerializationSubscribe<JsonObject>("bstr", OnSerialize, OnDeserialize);
        }

        private void OnDisable()
        {
            PlayerItems.OnGlobalPurchased -= OnGoodPurches;

            Player.OnBeforeLoad -= DisableAll;
            Player.OnLoaded -= EnableAll;
            PlayerData.SerializationUnsubscribe("bstr");
        }

        private static void OnGoodPurches(VirtualGood _virtualGood)
        {
            if (_virtualGood == null || (int) _virtualGood.Booster <= -1) return;

            if (!BoosterIsUnlocked(_virtualGood.Booster))
            {
                BoosterAddLevel(_virtualGood.Booster);
                Extensions.Execute(OnVIPBoosterActiveChanged, _virtualGood.Booster, true);
                StartTimer(_virtualGood);
            }
            else if (IAPWrapper.Instance.IsAutoRenewing(_virtualGood.ShopTag) == Result.False)
            {
                StartTimer(_virtualGood);
            }
        }

        public static T GetBonusInfo<T>(BoosterType _type, Predicate<Bonus> _predicate = null) where T : Bonus
        {
            if (Instance == null) return null;
            
            var settings = GetSettings(_type);
            if (settings == null) return null;
            
            return settings.Bonuses.Find(_t => (_t is T) && (_predicate == null || _predicate(_t))) as T;
        }
        public static List<Bonus> GetBonuses(BoosterType _type)
        {
            if (Instance == null) return null;

            BoosterSettings settings = GetSettings(_type);            
            if (settings == null) return null;

            return settings.Bonuses; 
        }

        public static BoosterSettings GetSettings(BoosterType _type)
        {
            return Instance?.Settings.Get((int) _type);
        }

        public bool UnsufficientFunds { get { return unsufficientFundsEndTime > Tools.Clocks.time; } }
        
        #region Subsriptions
        public static bool NextPeriodUnavailable
        {
            get
            {
                var good = BankBundles.list.Find(vg => vg.Booster == BoosterType.Subscribtion);

                return (IAPWrapper.Instance.IsSubscribed(good.ShopTag) == Result.True)
                    && (IAPWrapper.Instance.IsAutoRenewing(good.ShopTag) != Result.True);
            }
        }

        public static void StartTimer(VirtualGood _bundle)
        {
            var bIndex = (int) _bundle.Booster;
            Instance.unsufficientFundsEndTime = -1;

            var left = IAPWrapper.Instance.RemainingSubTime(_bundle.ShopTag);

            if (left < 0) return;

            var newTime = Tools.Clocks.time + left;
            Tools.Clocks.Subscribe(_bundle.Booster, newTime, () =>
            {
                if (IAPWrapper.Instance == null) return;
                IAPWrapper.Instance.ReInitWrapper(() => Instance.OnTimerCompleted(_bundle));
            });
            
            if (boosterTimers.IsInRange(bIndex)) boosterTimers[bIndex] = newTime;
        }
        private void OnTimerCompleted(VirtualGood _bundle)
        {
            if (IAPWrapper.Instance.IsAutoRenewing(_bundle.ShopTag) == Result.True)
            {
                if (IAPWrapper.Instance.IsSubscribed(_bundle.ShopTag) == Result.True)
                    StartTimer(_bundle);
                else
                {
                    RemoveSubscribtionBonuses(_bundle.Booster);

                    Instance.unsufficientFundsEndTime = Tools.Clocks.time + Instance.unsufficientFundsCooldown;
                    GUIManager.Instance.CallInQueue(() => WindowBase.Open<UISubscribe>(), false, false, false);
                }
            }
            else if ((IAPWrapper.Instance.IsSubscribed(_bundle.ShopTag) == Result.True)
                  && (IAPWrapper.Instance.IsCanceled(_bundle.ShopTag) == Result.False))
            {
                StartTimer(_bundle);
            }
            else
                RemoveSubscribtionBonuses(_bundle.Booster);
        }
        
        public static void CheckUnsubscribe(BoosterType _boosterType)
        {
            if (BoosterIsUnlocked(_boosterType) == false) return;

            var good = BankBundles.list.Find(vg => vg.Booster == _boosterType);

            if (IAPWrapper.Instance.IsSubscribed(good.ShopTag) != Result.True)
            {
                RemoveSubscribtionBonuses(_boosterType);

                if (IAPWrapper.Instance.IsAutoRenewing(good.ShopTag) == Result.True)
                {
                    Instance.unsufficientFundsEndTime = Tools.Clocks.time + Instance.unsufficientFundsCooldown;
                    GUIManager.Instance.CallInQueue(() => WindowBase.Open<UISubscribe>(), false, false, false);
                }
            }
        }

        public static void RemoveSubscribtionBonuses(BoosterType _type)
        {
            Tools.Clocks.Unsubscribe(_type);
            if (BoosterIsUnlocked(_type))
                RemoveLevel((int)_type);
            Extensions.Execute(OnVIPBoosterActiveChanged, _type, false);
        }

        private static void RemoveLevel(int index)
        {
            if (boosterLevels.IsInRange(index))
            {
                boosterLevels[index]--;
                if (Instance != null)
                        Instance.Settings[index].SetLevel(boosterLevels[index]);
            }
        }

        public static long GetLeftTime(BoosterType _type)
        {
            if (!BoosterIsUnlocked(_type)) { return 0; }

            return boosterTimers[(int)_type] - Tools.Clocks.time;
        }

        #endregion Subsriptions

        public static void BoosterAddLevel(BoosterType _item)
        {
            int index = (int)_item;

            if (boosterLevels.IsInRange(index))
            {
                boosterLevels[index]++;
                if (Instance != null)
                    Instance.Settings[index].SetLevel(boosterLevels[index]);                
            }
        }

        public static bool BoosterIsUnlocked(BoosterType _item)
        {
            return BoosterGetLevel(_item) > 0;
        }

        public static int BoosterGetLevel(BoosterType _item)
        {
            return boosterLevels.Get((int)_item);
        }

        #endregion Interface

        #region IAP

        private void OnIapLoaded()
        {
            for (var i = 0; i < boosterTimers.Length; i += 1)
            {
                if (boosterTimers[i] <= 0) continue;

                var enums = Enum.GetValues(typeof(BoosterType));
                var boosterType = (BoosterType)(enums.GetValue(i));
                Extensions.Execute(OnVIPBoosterActiveChanged, boosterType, true);

                var good = BankBundles.list.Find(vg => vg.Booster == boosterType);
                Tools.Clocks.Subscribe(boosterType, boosterTimers[i], () => OnTimerCompleted(good));
            }
        }

        #endregion IAP

        #region Serialization
        private void EnableAll(Player _player, bool _b)
        {
            if (_player.IsCurrent() == false) return;

            for (var i = 0; i < boosterLevels.Length; i += 1)
            {
                if (boosterLevels[i] <= 0) continue;

                var settings = Settings[i];
                foreach (var b in settings.Bonuses)
                {
                    b.Activate(boosterLevels[i], saveData.GetOrDefault(b.name, null));
                }
            }
        }

        private void DisableAll(Player _player, bool _b)
        {
            if (_player.IsCurrent() == false) return;

            foreach (var settings in Settings)
            {
                foreach (var b in settings.Bonuses) b.Deactivate();
            }
        }

        private void OnDeserialize(Player _player, JsonObject _data)
        {
            for (var i = boosterLevels.Length - 1; i >= 0; i -= 1) boosterLevels[i] = 0;

            var jLevels = JSONHelper.Get<JsonArray>(_data, "l");
            if (jLevels != null)
            {
                for (var i = Mathf.Min(jLevels.Count, boosterLevels.Length) - 1; i >= 0; i -= 1)
                {
                    boosterLevels[i] = jLevels[i].Cast(0);
                }
            }

            for (var i = boosterTimers.Length - 1; i >= 0; i -= 1) boosterTimers[i] = 0;
            jLevels = JSONHelper.Get<JsonArray>(_data, "t");
            if (jLevels != null)
            {
                for (var i = Mathf.Min(jLevels.Count, boosterTimers.Length) - 1; i >= 0; i -= 1)
                {
                    boosterTimers[i] = jLevels[i].Cast(0L);
                }
                IAPWrapper.OnLoaded += OnIapLoaded;
            }

            saveData.Clear();
            var jData = JSONHelper.Get<JsonArray>(_data, "bd");
            if (jData != null)
            {
                for (var i = 0; i < jData.Count; i += 1)
                {
                    var jForABonus = (JsonObject)jData[i];
                    var name = JSONHelper.Get<string>(jForABonus, "n");
                    var bonusData = JSONHelper.Get<JsonObject>(jForABonus, "d");
                    if ((name != null) && (bonusData != null))
                    {
                        saveData[name] = bonusData;
                    }
                }
            }
            unsufficientFundsEndTime = JSONHelper.Get(_data, "uf", 0L);
        }

        private JsonObject OnSerialize(Player _player)
        {
            var json = new JsonObject();
            var jLevels = new JsonArray(boosterLevels.Length);
            foreach (var l in boosterLevels) jLevels.Add(l);
            json["l"] = jLevels;

            jLevels = new JsonArray(boosterTimers.Length);
            foreach (var l in boosterTimers) jLevels.Add(l);
            json["t"] = jLevels;

            jLevels = new JsonArray();
            foreach (var settings in Settings)
            {
                foreach (var bonus in settings.Bonuses)
                {
                    if (bonus.IsActive == false) continue;
                    var b = bonus.Serialize();
                    if (b != null)
                    {
                        jLevels.Add(new JsonObject() {{"n", bonus.name}, {"d", b}});
                    }
                }
            }
            json["bd"] = jLevels;
            json["uf"] = unsufficientFundsEndTime;

            return json;
        }

        int GenerateGUID()
        {
            return maxID += 1;
        }

        [HideInInspector]
        [SerializeField]
        int maxID = -1;
        #endregion Serialization
    }
}
