/*
 * Shows a hint panel for a shop entity, filled by Init in one of three ways: an animal whose
 * purchase fails for lack of a parent shows the parent yard, a paddock shows its animal type, and
 * anything else shows the icons of its recipe list. The related button and a mouse release both
 * end in a coroutine that plays the "Hide" animation, waits 0.5 seconds and deactivates the panel.
 * The transfer variant then opens ShopWindow on the related entity.
 */
using System.Collections;
using Mimenia.SDK;
using Mimenia.SDK.Entities;
using UnityEngine;
using UnityEngine.UI;

public class ShopHint : MonoBehaviour
{
	[SerializeField]
	private GUIList descriptionItems;
	[SerializeField]
	private Text hintName;
	[SerializeField]
	private Text hintDescription;
	[SerializeField]
	private Button showRelated;
	[SerializeField]
	private Animator animator;

	[Header("Common tags")]
	[SerializeField]
	[LocaleTag]
	private string productionList;
	
	[SerializeField]
	[LocaleTag]
	private string animalLink;
	
	[SerializeField]
	[LocaleTag]
	private string yardLink;
	
	private EntityData currentShown;

	private float openTime;

	public void Init(EntityData entity)
	{
		// Calling Init again with the entity already shown toggles the hint off, as does a null
		// entity.
		if (currentShown == entity ||entity == null)
		{
			Hide();
			return;
		}

		if (currentShown != null)
		{
			animator.Play("Hide");
		}

		// Cancels a pending hide coroutine, which would otherwise deactivate the panel 0.5 seconds
		// later while it shows the new entity.
		StopAllCoroutines();
		animator.CrossFadeInFixedTime("Show", 0.25f);
		// A mouse release within 0.1 seconds of opening is ignored by Update.
		openTime = Time.realtimeSinceStartup + 0.1f;
		
		currentShown =  entity;

		gameObject.SetActive(true);
		
		descriptionItems.Clear();
		hintName.text = entity.name.Localize();

		// Clears the previous entity's handler so the button opens only the current related
		// entity.
		showRelated.onClick.RemoveAllListeners();
		if (entity.Category == EntityCategory.Animal && entity.CanBuy(null) == EntityData.CanBuyResult.FailNeedParent)
		{
			hintDescription.text = yardLink.Localize();

			descriptionItems.gameObject.SetActive(true);

			// Expects at least one shop pack; the first pack's parent is the yard shown.
			var yardType = entity.shopPacks[0].Parent;
			var item =  (ItemPrefab) descriptionItems.GetItem(0);
			item.Init(yardType.icon, null);
			
			showRelated.gameObject.SetActive(true);
			showRelated.onClick.AddListener(() =>
			{
				HideAndShow(yardType);
			});
		}
		else if (entity.Category == EntityCategory.Paddock)
		{
			hintDescription.text = Language.Get(animalLink, 
				entity.GetValue("max", 0).ToString());
			
			descriptionItems.gameObject.SetActive(true);

			var animalType = entity.GetValue<EntityData>("animal");
			var item =  (ItemPrefab) descriptionItems.GetItem(0);
			item.Init(animalType.icon, null);
			
			showRelated.gameObject.SetActive(true);
			showRelated.onClick.AddListener(() =>
			{
				HideAndShow(animalType);
			});
		}
		else
		{
			hintDescription.text = productionList.Localize();

			showRelated.gameObject.SetActive(false);
		
			var settings = entity.GetSettings<ComponentJobQueueSettings>();
			if (settings.RecipeList != null && settings.RecipeList.Count > 0)
			{
				// Recipe icons take list slots 0, 1, 2 and so on, one per recipe in order.
				var currentItem = 0;
				descriptionItems.gameObject.SetActive(true);
				foreach (var reciept in settings.RecipeList)
				{
					var item =  (ItemPrefab) descriptionItems.GetItem(currentItem++);
					item.Init(reciept.Item.Data.icon, null);
					item.gameObject.SetActive(true);
				}
			}
			else
			{
				descriptionItems.gameObject.SetActive(false);
			}
		}
	}

	private void Update()
	{
		if (currentShown != null && Input.GetMouseButtonUp(0) && Time.realtimeSinceStartup > openTime)
		{
			Hide();
		}
	}

	public void Hide()
	{
		currentShown = null;
		if (gameObject.activeSelf)
		{
			StopAllCoroutines();
			StartCoroutine(PlayAppearence());
		}
	}

	private void HideAndShow(EntityData entity)
	{
		// Clearing currentShown first stops Update from starting a second hide during the
		// transfer.
		currentShown = null;
		if (gameObject.activeSelf)
		{
			StopAllCoroutines();
			StartCoroutine(PlayTransfer(entity));
		}
	}

	private IEnumerator PlayAppearence()
	{
		animator.CrossFade("Hide", 0.1f);
		yield return new WaitForSeconds(0.5f);
		gameObject.SetActive(false);
	}
	
	private IEnumerator PlayTransfer(EntityData entity)
	{
		animator.CrossFade("Hide", 0.1f);
		yield return new WaitForSeconds(0.5f);
		gameObject.SetActive(false);
		ShopWindow.Show(entity);
	}
}
