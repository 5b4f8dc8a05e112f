/*
 * Keeps the button's alpha hit mask matched to the sibling CharaImage's current pose, loading it
 * at Start and again from Update whenever the pose number changes.
 */
using UnityEngine;

[RequireComponent( typeof( CharaImage ) )]
public class CharaButton : ImageButton
{
	private CharaImage				chara_image_ ;
	private CharaImage.E_CHARA_IMAGE	chara_image_no_ ;

	// private メソッド

	private void Setup() {
		if ( !Application.isPlaying ) {
			return ;
		}

		// Update compares against this stored number, so each pose change reloads the mask once.
		chara_image_no_ = chara_image_.PoseNo ;
		SetupHitImage( Singleton<AlphaBitMaskResource>.Instance
					   .GetResource( chara_image_.Pose ) ) ;
	}

	// 継承メソッド

	protected override void Start() {
		base.Start() ;

		chara_image_ = GetComponent<CharaImage>() ;
		Setup() ;
	}

	private void Update() {
		if ( chara_image_.PoseNo != chara_image_no_ ) {
			Setup() ;
		}
	}
}
