/*
 * Shows one sprite from an inspector-set array on the attached Image, chosen by the index passed
 * to UpdateIcon.
 */
using UnityEngine;
using System;

[RequireComponent(typeof(UnityEngine.UI.Image))]
public class uImageIcon : IconBase
{
	[SerializeField]
	Sprite[] IconsArray_ = null;

	UnityEngine.UI.Image uImage_ = null;
	protected UnityEngine.UI.Image Image {
		get {
			if (uImage_ == null) {
				SetupImage ();
			}
			return uImage_;
		}
	}

	protected override void UpdateIcon (UInt32 no)
	{
		// An out-of-range index or a null entry leaves the current sprite; nothing changes until
		// Awake or the Image property has fetched the Image.
		if(uImage_ != null) {
			if (no < IconsArray_.Length) {
				Sprite sp = IconsArray_ [no];
				if (sp != null) {
					uImage_.sprite = sp;
				}
			}
		}
	}

	void SetupImage()
	{
		uImage_ = GetComponent<UnityEngine.UI.Image> ();
	}

	protected override void Awake ()
	{
		// The Image is fetched before base.Awake so uImage_ is already set if the base calls
		// UpdateIcon during it.
		SetupImage ();

		base.Awake ();
	}
}
