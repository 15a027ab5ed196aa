/*
 * Table entry exposing its production drop and reporting whether a claim succeeded.
 */
using Mimenia.SDK.Entities;


public interface ITableItem {
    EntityProduction Drop { get; }
    bool TryClaim();
}
