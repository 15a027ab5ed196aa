/*
 * Shows the name, level and photo of the friend whose id matches the active player's user id. Each
 * time a player finishes loading, the window closes and reopens only when that player is not the
 * current one. While open, it rebuilds its contents on open and again whenever the friends list
 * loads. Init closes the window when no friend matches.
 */
using System.Collections.Generic;
using Mimenia.SDK.Items;
using Mimenia.SDK.SocialPlatforms;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace Mimenia.SDK.GUI{
    public class UILikeInterface : WindowBase
    {
        [SerializeField] protected Text name;
        [SerializeField] protected Text level;
        [SerializeField] protected RawImage image;
        [SerializeField] protected Image noImage;
        
        private SocialManager.SocialData currentFriend;

        protected override void Awake()
        {
            base.Awake();
            // Subscribed in Awake and removed in OnDestroy, so it reacts to player loads even
            // while the window is closed.
            Player.OnAfterLoaded += Player_OnAfterLoaded;
        }

        private void Player_OnAfterLoaded(Player player, bool isFirstLoad)
        {
            Close();
            if (!player.IsCurrent())
            {
                Open(false);
            }
        }
        public override void OnOpen()
        {
            base.OnOpen();
            Init();
            // Subscribed after the first Init and removed in OnClose, so later friend loads
            // rebuild the window only while it is open.
            SocialManager.OnFriendsLoaded += OnLoaded;
        }

        private void OnDestroy()
        {
            Player.OnAfterLoaded -= Player_OnAfterLoaded;
        }

        public override void OnClose()
        {
            base.OnClose();
            SocialManager.OnFriendsLoaded -= OnLoaded;
        }

        private void OnLoaded(List<SocialManager.SocialData> _socialDatas)
        {
            Init();
        }

        private void Init()
        {
            currentFriend = null;
            // The loop never breaks, so if several friends share the id, the last match wins.
            foreach (var friend in SocialManager.friends)
            {
                if (friend.id == Player.Active.UserId)
                {
                    currentFriend = friend;
                }
            }
            
            // currentFriend is reset above, so the window closes when no id matches now.
            if(currentFriend == null){
                Close();
                return;
            }
            
            // The placeholder stays visible until the LoadIcon callback supplies the photo.
            noImage.gameObject.SetActive(true);
            image.gameObject.SetActive(false);
            
            SocialManager.instance.LoadIcon(currentFriend, photo =>
            {
                image.texture = photo;
                noImage.gameObject.SetActive(false);
                image.gameObject.SetActive(true);
            });
            
            name.text = currentFriend.name;
            level.text = currentFriend.level.ToString();
        }
    }
}
