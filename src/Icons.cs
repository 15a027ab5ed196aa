/// <summary>
/// Icon identifiers stored as a byte, so the enum can hold at most 256 values; noone is the zero
/// default.
/// </summary>
public enum Icons : byte {
    noone,
    ok,
    cancel,
    defaultItem,
    basket_start,
    hand,
    handPoint,
    arrowDown,
    arrowRight,
    wateringCan,
    foodSack,
    idleIcon,
    coinIcon,
    goodsIcon,
    citizen,
    area,
    people,
    basket_collect,
    wip,
    flip,
    facebook
}
