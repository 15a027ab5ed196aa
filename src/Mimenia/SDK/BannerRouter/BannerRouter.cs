using System;
using System.Collections.Generic;
using Mimenia.SDK.GUI;
using Mimenia.SDK.Networking;
using UnityEngine;

namespace Mimenia.SDK.BannerRouter
{
    /// <summary>
    /// Кросс-промо: иконки и баннеры других приложений и награда за их установку.
    /// </summary>
    public class BannerRouter : MonoBehaviour
    {
        public static BannerRouter Instance { get; private set; }
        public static bool IsInitialized { get; private set; }
        public static event Action OnInitialized;

        [Tooltip("Награда в рубинах за установку")]
        public int InstallRewardRubies;
        public List<LoadedFile> Icons = new List<LoadedFile>();
        public List<LoadedFile> Banners = new List<LoadedFile>();

        private void Awake()
        {
            Instance = this;
            IsInitialized = false;
        }

        /// <summary>
        /// The files are in the storage once the router starts.
        /// </summary>
        private void Start()
        {
            IsInitialized = true;
            OnInitialized.Execute();
        }

        public static LoadedFile GetRandomIcon(string _exceptChecksum)
        {
            return GetRandom(Instance.Icons, _exceptChecksum);
        }

        public static LoadedFile GetRandomBanner(string _exceptChecksum)
        {
            return GetRandom(Instance.Banners, _exceptChecksum);
        }

        public static LoadedFile FindBanner(string _checksum)
        {
            return Instance.Banners.Find(_f => _f.Checksum == _checksum);
        }

        /// <summary>
        /// Another file than the one shown when there is one, else null.
        /// </summary>
        private static LoadedFile GetRandom(List<LoadedFile> _files, string _exceptChecksum)
        {
            var others = _files.FindAll(_f => _f.Checksum != _exceptChecksum);
            return others.Count == 0 ? null : others[UnityEngine.Random.Range(0, others.Count)];
        }

        /// <summary>
        /// Opens the window with the icon's banner: Icons and Banners hold the apps in the same order.
        /// </summary>
        public static void ClickIcon(LoadedFile _file)
        {
            Statistics.SetEvent("ICON_CLICK", _file.Checksum);
            int index = Instance.Icons.IndexOf(_file);
            LoadedFile banner = index >= 0 && index < Instance.Banners.Count ? Instance.Banners[index] : null;
            GUIManager.Instance.GetWindow<BannerRouterWindow>().LoadBanner(banner == null ? null : banner.Checksum);
            GUIManager.Instance.OpenWindow<BannerRouterWindow>();
        }
    }
}
