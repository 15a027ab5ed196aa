/*
 * Shows a cross-promo image from a loaded file and, when clicked, records a statistic event keyed
 * by that file's checksum.
 */
using Mimenia.SDK.Networking;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Картинка кросс-промо (иконка или баннер) из загруженного файла.
/// </summary>
public class BannerButton : MonoBehaviour, IPointerClickHandler
{
	[SerializeField]
	protected RawImage image;

	protected LoadedFile myFile;

	public void Init(LoadedFile _file)
	{
		myFile = _file;
		image.texture = _file.GetTextureAsync().Result;
	}

	public virtual void OnPointerClick(PointerEventData _eventData)
	{
		// This reads the file set by Init, so Init must run before the first click.
		Mimenia.SDK.Statistics.SetEvent("BANNER_CLICK", myFile.Checksum);
	}
}
