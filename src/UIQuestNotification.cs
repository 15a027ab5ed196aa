/*
 * Shows a clickable prompt for a pending quest, with the giver's model or the quest icon inside
 * Panel. Quest-pending events set Quest and build or reuse a display object from the static Pool,
 * keyed by prefab or sprite. Window, tutorial and load events hide Panel, and closing a window
 * shows it again while a quest is held. A click clears everything and starts the pending quest on
 * the current player; non-null Quest means a prompt is waiting.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Mimenia.SDK;
using Mimenia.SDK.GUI;
using Mimenia.SDK.Tools;
using Mimenia.SDK.Tutorial;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIQuestNotification : MonoBehaviour, IPointerClickHandler
{
    /// <summary>
    /// Wrappers built by GetMobPrefab, keyed by the source prefab or sprite; the dictionary is
    /// static, so every instance shares it.
    /// </summary>
    private static readonly Dictionary<object, GameObject> Pool = new Dictionary<object, GameObject>();

    public Transform Panel;
    private Animator currentAnimator;

    public static UIQuestNotification Instance;

    private GameObject currentPrefab;

    [NonSerialized]
    public QuestData Quest;

    private Coroutine mobAnimRoutine;

    private void Awake()
    {
        Instance = this;
        HideAll();
        CBQuestManager.OnQuestPending += OnQuestPending;
        Player.OnBeforeLoad += HideAll;
        TutorialBase.OnGlobalStartEvent += TutorialBaseOnOnGlobalStartEvent;
        GUIManager.OnWindowOpened += GUIManager_OnWindowOpened;
        GUIManager.OnWindowClosed += GUIManager_OnWindowClosed;
    }

    // The handlers of a destroyed prompt must not stay on the static events.
    private void OnDestroy()
    {
        CBQuestManager.OnQuestPending -= OnQuestPending;
        Player.OnBeforeLoad -= HideAll;
        TutorialBase.OnGlobalStartEvent -= TutorialBaseOnOnGlobalStartEvent;
        GUIManager.OnWindowOpened -= GUIManager_OnWindowOpened;
        GUIManager.OnWindowClosed -= GUIManager_OnWindowClosed;
    }

    public void HideAll()
    {
        // Also cancels a waiting WaitPend, so a quest queued before a hide or load never appears.
        StopAllCoroutines();
        HideMobPrefabs();
        Quest = null;
        currentPrefab = null;
        Panel.gameObject.SetActive(false);
    }

    /// <summary>
    /// True only when the current player is active, the NoHealthFeedback camera restriction is
    /// clear and GUIManager reports no open windows for the given arguments.
    /// </summary>
    bool CanShow => Player.Active.IsCurrent() && (GameCamera.GetRestrictions() & GameCamera.Restrictions.NoHealthFeedback) <= 0 && !GUIManager.Instance.AnyWindowsOpened(false, false, true);

    public void OnPointerClick(PointerEventData eventData)
    {
        // Read before HideAll clears Quest; a click on an empty prompt only hides it.
        var wasActive = Quest != null;
        HideAll();
        if (!wasActive) return;
        Quest = null;
        Player.Current.Quests.QuestPendingBegin();
    }

    private void OnQuestPending(QuestData obj)
    {
        // Only the latest quest wins: a queued wait is cancelled; with nothing shown the new quest
        // appears after one second, otherwise it replaces the shown one at once.
        StopAllCoroutines();
        if (Quest == null) StartCoroutine(WaitPend(obj));
        else PendQuest(obj);
    }

    private void HideAll(Player _player, bool _b)
    {
        HideAll();
    }

    private void TutorialBaseOnOnGlobalStartEvent(TutorialBase tutorialBase)
    {
        GUIManager_OnWindowOpened();
    }

    void GUIManager_OnWindowOpened(WindowBase obj = null)
    {
        // Secondary windows leave the prompt visible; Quest is kept so GUIManager_OnWindowClosed
        // can show it again.
        if (obj != null && ((obj.Settings & WindowBase.WindowSettings.Secondary) != 0)) return;
        Panel.gameObject.SetActive(false);
    }

    void PlayAppearance()
    {
        // The 100 passed here matches the localScale GetMobPrefab gives each wrapper.
        if (currentPrefab != null) TweenScaleMulti.Begin(currentPrefab, 0.4f, Vector3.one * 100f, new[] { Vector3.one * 0.1f, Vector3.one * 1.1f, Vector3.one });
    }

    void GUIManager_OnWindowClosed(WindowBase obj = null)
    {
        // Shows the prompt only if a quest is held, the panel is hidden and CanShow now allows it,
        // then replays the appearance tween.
        if (CanShow && Quest != null && !Panel.gameObject.activeSelf)
        {
            Panel.gameObject.SetActive(true);
            PlayAppearance();
        }
    }

    IEnumerator WaitPend(QuestData questData)
    {
        yield return new WaitForSeconds(1);
        PendQuest(questData);
    }

    private void PendQuest(QuestData obj)
    {
        if (obj == null) return;
        Quest = obj;
        // Quest is stored even when the panel stays hidden, so a later window close can reveal it.
        Panel.gameObject.SetActive(CanShow);

        // Deactivates every pooled wrapper before activating the one for this quest; a giver
        // prefab takes precedence over the icon.
        HideMobPrefabs();

        var prefab = Quest.GiverPrefab;
        if (prefab != null) ShowPrefab(prefab);
        else ShowPrefab(Quest.icon);
    }

    private void HideMobPrefabs()
    {
        foreach (var prefab in Pool.Values)
            prefab.SetActive(false);
    }

    void ShowPrefab(GameObject _prefab)
    {
        currentPrefab = GetMobPrefab(_prefab);
        currentPrefab.SetActive(true);
        PlayAppearance();

        UnitAppearance.StartAnimationLoop(currentPrefab.GetComponentInChildren<UnitAppearance>(true), this, ref mobAnimRoutine);
    }

    private void ShowPrefab(Sprite _image)
    {
        currentPrefab = GetMobPrefab(_image);
        currentPrefab.SetActive(true);
    }

    private void DeactivateBehaviour<TE>(GameObject _object) where TE : MonoBehaviour
    {
        TE behaviour = _object.GetComponent<TE>();
        if (behaviour != null)
            behaviour.enabled = false;
    }

    private GameObject GetMobPrefab(GameObject _prefab)
    {
        GameObject instance;
        if (Pool.TryGetValue(_prefab, out instance)) return instance;
        // Cache miss: builds an empty wrapper holding a clone of the prefab; later calls with the
        // same prefab return this wrapper.
        instance = new GameObject();

        GameObject mobObject = Instantiate(_prefab);
        var defaultScale = mobObject.transform.localScale;
        mobObject.SetActive(true);
        mobObject.transform.SetParent(instance.transform, false);
        instance.name = mobObject.name.Replace("(Clone)", string.Empty);

        Pool.Add(_prefab, instance);

        // Turns off the clone's gameplay scripts and removes the colliders on its root object, so
        // it serves only as a picture in the UI.
        DeactivateBehaviour<UnitAppearance>(mobObject);
        DeactivateBehaviour<Billboard>(mobObject);
        DeactivateBehaviour<Unit>(mobObject);
        DeactivateBehaviour<ClickerObject>(mobObject);

        foreach (var collider in mobObject.GetComponents<Collider>())
            Destroy(collider);

        // Layer 5 is Unity's built-in UI layer; the wrapper and every descendant of the clone are
        // moved onto it.
        instance.layer = 5;
        instance.transform.SetParent(Panel);
        instance.transform.localPosition = Vector3.zero;
        instance.transform.localScale = Vector3.one * 100;

        Transform[] childs = mobObject.GetComponentsInChildren<Transform>(true);
        mobObject.layer = 5;
        for (int i = 0; i < childs.Length; i++)
        {
            childs[i].gameObject.layer = 5;
        }

        mobObject.transform.localPosition = Vector3.zero;
        mobObject.transform.localScale = Extensions.Abs(Vector3.Scale(defaultScale, Vector3.one * 1.8f));
        mobObject.transform.rotation = new Quaternion(0, 0, 0, 0);

        return instance;
    }

    private GameObject GetMobPrefab(Sprite _image)
    {
        GameObject instance;
        if (Pool.TryGetValue(_image, out instance)) return instance;

        instance = new GameObject(_image.name);
        instance.SetActive(false);

        Pool.Add(_image, instance);

        instance.gameObject.layer = 5;
        instance.transform.SetParent(Panel, false);
        instance.transform.localPosition = Vector3.zero;
        instance.transform.localScale = Vector3.one * 100;

        GameObject imageObject = new GameObject("img");
        // Laid out under Panel first, then moved under the wrapper keeping its world transform, so
        // the ×100 wrapper does not enlarge the native-size image.
        imageObject.transform.SetParent(Panel.transform, false);
        var image = imageObject.AddComponent<Image>();
        image.sprite = _image;
        image.SetNativeSize();

        var t = (RectTransform)imageObject.transform;
        t.localPosition = Vector3.zero;
        t.anchoredPosition = new Vector2(t.anchoredPosition.x, 0);
        t.localScale = Vector3.one;
        t.rotation = new Quaternion(0, 0, 0, 0);

        imageObject.transform.SetParent(instance.transform, true);

        return instance;
    }
}
