/*
 * Opens the shop window in one of three ways and completes at once.
 */
using Mimenia.SDK;
using System;
using UnityEngine;
using UnityEngine.UI;
using Mimenia.SDK.Tutorial;
using Mimenia.SDK.Entities;
using Mimenia.SDK.GUI;
using Object = UnityEngine.Object;
using Text = UnityEngine.UI.Text;

public class TutorialActionOpenShop : TutorialAction {

    public const string Name = "Windows/OpenShop";

    public enum Type {
        Normal, Entity, Category
    }

    [SerializeField]
    private Type targetType;

    /// <summary>
    /// Its meaning depends on targetType: an EntityCategory value for Category, an EntityDatabase
    /// index for Entity, and unused for Normal.
    /// </summary>
    [SerializeField]
    private int targetIndex;

    protected override void Begin() {
        switch(targetType) {
            case Type.Normal:
                ShopWindow.Show();
                break;
            case Type.Category:
                ShopWindow.Show((EntityCategory) targetIndex);
                break;
            case Type.Entity:
                ShopWindow.Show(EntityDatabase.instance[targetIndex]);
                break;
        }
        Complete();
    }
}
