using Mimenia.SDK.GUI;

/// <summary>
/// Банк: окно покупки валюты.
/// </summary>
public class UIBank : WindowBase
{
}
