/*
 * Shows a banner picked by LoadBanner. OnOpen switches the view to the banner or no-banner mode,
 * binds the file to the button, logs a show event and displays the install reward. LoadBanner has
 * to run before OnOpen for a banner to appear.
 */
using UnityEngine;
using UnityEngine.UI;

using Mimenia.SDK.BannerRouter;
using Mimenia.SDK.GUI;

namespace Mimenia.SDK.BannerRouter
{
    public class BannerRouterWindow : WindowBase
    {
        public BannerButton bannerButton;

        [SerializeField]
        protected ModeSwitcher ViewModes;
        const string HasBannerMode = "Banner";
        const string NoBannerMode = "No banner";

        protected Mimenia.SDK.Networking.LoadedFile myFile;
        public Text infoText;

        public override void OnOpen()
        {
            base.OnOpen();

            // Placeholder text, replaced by the reward value at the end of OnOpen.
            if (infoText != null)
                infoText.text = "...";

            bool hasBanner = myFile != null;

            if (ViewModes != null)
                ViewModes.SetMode(hasBanner ? HasBannerMode : NoBannerMode);
            else
                bannerButton.gameObject.SetActive(hasBanner);

            if (hasBanner)
            {
                bannerButton.Init(myFile);
                Statistics.SetEvent("BANNER_SHOW", myFile.Checksum);
            }

            if (infoText != null)
                infoText.text = BannerRouter.Instance.InstallRewardRubies.ToString();
        }

        public override void OnClose()
        {
            base.OnClose();
        }

        protected override void Awake()
        {
            base.Awake();
        }

        public void LoadBanner(string _checksum = "")
        {
            // An empty checksum picks a random banner other than the current one. Any other
            // checksum looks up that banner, and myFile takes whatever the lookup returns.
            myFile = string.IsNullOrEmpty(_checksum) ? BannerRouter.GetRandomBanner(myFile == null ? string.Empty : myFile.Checksum) : BannerRouter.FindBanner(_checksum);
        }
    }
}
