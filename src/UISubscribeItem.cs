/*
 * Fills a bonus row from a VIP bonus and wires its info button to show that bonus's text in the
 * UISubscribe hint.
 */
using Mimenia.SDK;
using Mimenia.SDK.GUI;
using static Mimenia.SDK.VIP;
using UnityEngine.UI;
using Mimenia.SDK.VIPBonus;
using Extensions = Mimenia.SDK.Extensions;

public class UISubscribeItem : ItemPrefab
{
    [UnityEngine.SerializeField] private Button infoButton;

    public void Init(Bonus _bonus)
    {
        // Clears listeners from an earlier Init so each click shows only this bonus's hint.
        infoButton.onClick.RemoveAllListeners();

        // Only abilities and items are handled; any other bonus type gets no display and no info
        // listener.
        switch (_bonus)
        {
            case BonusAbility _:
            {
                var _ability = _bonus as BonusAbility;
                Init(_ability.Icon, _ability.Name.Text);

                infoButton.onClick.AddListener(() =>
                {
                    GUIElement<WindowBase>.GetElement<UISubscribe>()
                        .ShowHint(this, _ability.InfoText.Text);
                });
                break;
            }
            case BonusItem _:
            {
                var _item = _bonus as BonusItem;
                Init(_item.Item, _item.Item.name.Localize(), true);

                // The description is read once here and captured by the listener.
                _item.Item.GetDecription(ItemDescription.Type.Selection, out var decription, out
                    var _);
                infoButton.onClick.AddListener(() =>
                {
                    GUIElement<WindowBase>.GetElement<UISubscribe>()
                        .ShowHint(this, decription);
                });
                break;
            }
        }
    }
}
