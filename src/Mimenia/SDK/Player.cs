using System;
using Mimenia.SDK.Items;
using Mimenia.SDK.Plugins;
using UnityEngine;

namespace Mimenia.SDK
{
    public delegate void PlayerLevelHandler(int _level);

    /// <summary>
    /// Игрок: уровень, идентификатор и все сохраняемые компоненты (PlayerStored) на его объекте.
    /// Current - игрок этого устройства, Active - игрок, чьи данные сейчас показаны.
    /// </summary>
    public partial class Player : MonoBehaviour
    {
        /// <summary>
        /// The key of the player's own values (level, id and the version that saved them).
        /// </summary>
        private const string SaveKey = "plr";

        public static Player Current { get; private set; }
        public static Player Active { get; private set; }

        public static GameVersion VersionCurrent
        {
            get { return GameVersion.Current; }
        }

        // Loading: the bool is true on the first load of this player in the session.
        public static event Action<Player, bool> OnBeforeLoad;
        public static event Action<Player, bool> OnLoaded;
        public static event Action<Player, bool> OnAfterLoaded;
        public static event Action<Player> OnActiveChanged;
        public static event Action<Player> OnSaved;
        public static event Action<Player> OnLevelUp;
        /// <summary>
        /// Raised after loading when the data were saved by an older version; gets that version.
        /// </summary>
        public static event Action<Player, GameVersion> OnVersionChanged;

        [SerializeField]
        private int _level = 1;

        public string UserId { get; private set; }
        public bool Loaded { get; private set; }
        public GameVersion VersionLoaded { get; private set; }

        private PlayerItems items;
        private global::Mimenia.SDK.Entities.PlayerEntities entities;

        public PlayerItems Items
        {
            get { return items != null ? items : (items = GetComponent<PlayerItems>()); }
        }

        public global::Mimenia.SDK.Entities.PlayerEntities Entities
        {
            get { return entities != null ? entities : (entities = GetComponent<global::Mimenia.SDK.Entities.PlayerEntities>()); }
        }

        /// <summary>
        /// Raising the level raises OnLevelUp and PlayerExperience.LevelUpEvent once for each new level.
        /// </summary>
        public int level
        {
            get { return _level; }
            set
            {
                int old = _level;
                _level = value;
                for (int newLevel = old + 1; newLevel <= value; newLevel++)
                {
                    if (PlayerExperience.LevelUpEvent != null) PlayerExperience.LevelUpEvent(newLevel);
                    if (OnLevelUp != null) OnLevelUp(this);
                }
            }
        }

        public bool IsCurrent()
        {
            return ReferenceEquals(Current, this);
        }

        private void Awake()
        {
            foreach (PlayerStored stored in GetComponents<PlayerStored>())
            {
                stored.Player = this;
            }
            // Current stays set while the old scene is torn down; a destroyed player compares null, so the new one takes its place.
            if (Current == null)
            {
                Current = this;
            }
            if (Active == null)
            {
                Activate();
            }
        }

        private void Start()
        {
            Load();
        }

        /// <summary>
        /// Makes this the player whose data are shown.
        /// </summary>
        public void Activate()
        {
            Player old = Active;
            if (old != null && !ReferenceEquals(old, this))
            {
                foreach (PlayerStored stored in old.GetComponents<PlayerStored>()) stored.OnDeactivated();
            }
            Active = this;
            foreach (PlayerStored stored in GetComponents<PlayerStored>()) stored.OnActivated();
            if (OnActiveChanged != null) OnActiveChanged(this);
        }

        /// <summary>
        /// Reads the player from PlayerPrefs; a player with no saved data starts at level 1 with the
        /// reward of level 1 (PlayerExperience.levels[0]) as the start items.
        /// </summary>
        public void Load()
        {
            bool isFirstLoad = !Loaded;
            if (OnBeforeLoad != null) OnBeforeLoad(this, isFirstLoad);

            JsonObject own = Read(SaveKey);
            bool isNew = own == null;
            _level = JSONHelper.Get(own, "lvl", 1);
            UserId = JSONHelper.Get(own, "uid", Guid.NewGuid().ToString("N"));
            VersionLoaded = isNew ? VersionCurrent : GameVersion.Parse(JSONHelper.Get(own, "ver", string.Empty));

            PlayerStored[] stored = GetComponents<PlayerStored>();
            JsonObject[] data = new JsonObject[stored.Length];
            for (int i = 0; i < stored.Length; i++)
            {
                stored[i].Player = this;
                data[i] = Read(stored[i].GetNameShort());
                stored[i].BeforeDeserialize(data[i]);
            }
            for (int i = 0; i < stored.Length; i++)
            {
                stored[i].Deserialize(data[i]);
            }
            Loaded = true;

            if (isNew && PlayerExperience.instance != null && PlayerExperience.instance.levels.Length > 0)
            {
                Items.AddItems(PlayerExperience.instance.levels[0].reward, null, StatisticTag.NONE, ProcessMethod.SkipCallback);
            }
            if (OnLoaded != null) OnLoaded(this, isFirstLoad);
            if (VersionLoaded < VersionCurrent && OnVersionChanged != null) OnVersionChanged(this, VersionLoaded);
            if (OnAfterLoaded != null) OnAfterLoaded(this, isFirstLoad);
        }

        private static JsonObject Read(string _key)
        {
            return PlayerPrefs.HasKey(_key) ? JsonObject.FromJson(PlayerPrefs.GetString(_key)) : null;
        }

        /// <summary>
        /// Writes the player to PlayerPrefs: its own values when it is the current player, and each
        /// stored component that may save (PlayerStored.CanSave). _flush also writes PlayerPrefs to
        /// disk at once; _async would send the save to a server, and there is none.
        /// </summary>
        public void Save(bool _flush, bool _async)
        {
            if (!Loaded)
            {
                return;
            }
            if (IsCurrent())
            {
                PlayerPrefs.SetString(SaveKey, new JsonObject { { "lvl", _level }, { "uid", UserId }, { "ver", VersionCurrent.ToString() } }.ToJson());
            }
            foreach (PlayerStored stored in GetComponents<PlayerStored>())
            {
                if (!stored.CanSave()) continue;
                JsonObject data = stored.Serialize();
                if (data != null) PlayerPrefs.SetString(stored.GetNameShort(), data.ToJson());
            }
            if (_flush)
            {
                PlayerPrefs.Save();
            }
            if (OnSaved != null) OnSaved(this);
        }

        /// <summary>
        /// Leaving the game saves it: when the app is paused and when it quits.
        /// </summary>
        private void OnApplicationPause(bool _paused)
        {
            if (_paused) Save(true, false);
        }

        private void OnApplicationQuit()
        {
            Save(true, false);
        }

        // added for zones
        private Population population;

        public Population Population
        {
            get { return population ?? (population = new Population(this)); }
        }
    } // class Player
} // namespace Mimenia.SDK
