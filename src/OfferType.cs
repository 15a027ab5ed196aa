/*
 * Describes one special offer. It holds the bundle tag that is bought, an optional base tag for
 * the discount, display time, purchase limit, minimum level, required quests and a priority
 * formula. MainGood and BaseGood are resolved from their tags through BankBundles.getByTag on
 * every access.
 */
using System;
using Mimenia.SDK;
using Mimenia.SDK.IAP;
using UnityEngine;
using UnityEngine.Serialization;

[Serializable]
public class OfferType
{
    [Header("Tags")][BankBundle][FormerlySerializedAs("_tag")] [Tooltip("Тег оффера, который будет куплен")]
    public string MainTag;

    [BankBundle][FormerlySerializedAs("_baseTag")] [Tooltip("Тег оффера, на который действует скидка")]
    public string BaseTag;


    [Header("Settings")][FormerlySerializedAs("offerTime")] [Tooltip("Время отображения")]
    public int OfferTime = 3600;

    /// <summary>
    /// A negative value means no limit, since SpecialOffers skips the buy-count check in that case.
    /// </summary>
    public int MaxBuyCount = -1;

    [SerializeField] [ExpressionArgument("L", 10d, "Уровень игрока")] [ExpressionArgument("C", 1000d, "Число ресурсов из данного бандла у игрока")] [Tooltip("Формула приоритета выдачи оффера. Чем выше - тем оффер важнее")]
    private Expression offerPriority = new Expression("C");

    [Header("Contions")]
    [Tooltip("Уровень, с которого этот оффер начнет появляться")] 
    public int Level = 1;

    [Id(typeof(QuestDatabase))]public int[] QuestsRequired = new int[0];

    public VirtualGood MainGood
    {
        get { return BankBundles.getByTag(MainTag); }
    }

    public VirtualGood BaseGood
    {
        get { return BankBundles.getByTag(BaseTag); }
    }

    public bool IsPriorityDefined()
    {
        return offerPriority.IsDefined();
    }

    public float GetOfferPriority()
    {
        // Binds L to the current player's level and C to the player's count of the first item in
        // the main bundle's content.
        return (float) offerPriority.Evaluate(new Expression.Arg("L", (float) Player.Current.level),
            new Expression.Arg("C", (float) Player.Current.Items.ItemCount(MainGood.BundleContent[0].id)));
    }

    public int SaleAmount
    {
        get
        {
            // -1 when BaseTag resolves to no good. Otherwise it gives the percent saved against
            // the base price, rounded to an int.
            return BaseGood == null ? -1 : Mathf.RoundToInt(100f - MainGood.DefaultPrice/BaseGood.DefaultPrice*100);
        }
    }
}
