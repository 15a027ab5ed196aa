using System.Collections;
using Mimenia.SDK.Items;
using UnityEngine;

public partial class UILootbox
{
    /// <summary>
    /// One bundle: the present of its level appears with its items; a tap (GoNext) opens it and
    /// counts the items up, the next tap takes them and shows the next bundle or closes.
    /// </summary>
    private IEnumerator animationRoutine(QueueElem _elem)
    {
        activeElem = _elem;
        for (int i = 0; i < presentTypes.Length; i++) presentTypes[i].SetActive(i == (int)_elem.Level);
        foreach (ParticleSystem particle in playOnPresentSpawn) particle.Play();

        itemList.Clear();
        for (int i = 0; i < _elem.ItemList.Count; i++)
        {
            UILootboxItem item = itemList.GetItem<UILootboxItem>();
            item.Init(_elem.ItemList[i], false, true);
            item.Pause();
        }

        yield return WaitTap();
        for (int i = 0; i < _elem.ItemList.Count; i++)
        {
            UILootboxItem item = (UILootboxItem)itemList.GetItem(i);
            item.LastHit(_elem.ItemList[i].Count);
        }

        yield return WaitTap();
        CollectActive();
        if (showQueue.Count > 0) PlayNext();
        else Close();
    }

    private IEnumerator WaitTap()
    {
        goNext = false;
        while (!goNext) yield return null;
    }
}
