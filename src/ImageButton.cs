/*
 * A Button whose clicks are filtered by a per-pixel hit mask. SetupHitImage loads mask bytes into
 * the accessor made in Awake, Start finds the canvas once for every ImageButton, and
 * IsRaycastLocationValid maps the pointer into the image's own pixel space and asks the mask
 * whether that pixel counts.
 */
using UnityEngine;
using UnityEngine.UI ;

[RequireComponent( typeof( Image ) )]
public class ImageButton : Button, ICanvasRaycastFilter
{
	private static int	g_canvasWidth ;
	private static int	g_canvasHeight ;
	private static Canvas g_canvas = null ;

	private AlphaBitMaskResource.Accessor bin_accessor_ ;
	private Image image_ ;

	public void SetupHitImage( byte[] bin_data ) {
		bin_accessor_.Setup( bin_data ) ;
	}

	#region 継承メソッド

	protected virtual void Awake() {
		bin_accessor_ = new AlphaBitMaskResource.Accessor() ;
	}
	 
	protected virtual void Start() {
		image_ = GetComponent<Image>() ;

		// The canvas and its size are static, shared by all instances and found by whichever
		// starts first; some ancestor must carry a CanvasScaler for this climb to end.
		if ( g_canvas == null ) {
			Transform parent = transform ;
			CanvasScaler scaler ;
			do {
				parent = parent.parent ;
				scaler = parent.GetComponent<CanvasScaler>() ;
			} while ( scaler == null ) ; 
			g_canvas = scaler.GetComponent<Canvas>() ;
			RectTransform rect = g_canvas.GetComponent<RectTransform>() ;
			g_canvasWidth  = ( int )rect.sizeDelta.x ;
			g_canvasHeight = ( int )rect.sizeDelta.y ;
		}
	}
 	
 	#endregion // 継承メソッド

 	#region ICanvasRaycastFilter
 	public bool IsRaycastLocationValid( Vector2 sp, Camera cam ) {
 		// Scales the screen point into canvas units: on a 1080-wide screen with a 720-wide canvas,
 		// x 540 becomes 360. With the button at canvas x 400, pivot 0.5 and width 200, the corner
 		// is at 300, so the mask is tested at column 60.
 		Vector2 screen_pos = new Vector2( sp.x / Screen.width * g_canvasWidth,
 		                                  sp.y / Screen.height * g_canvasHeight ) ;
 		Vector2 origin_pos = new Vector2( transform.position.x /
 		                                  g_canvas.transform.localScale.x,
		                                  transform.position.y /
		                                  g_canvas.transform.localScale.y ) ;
	 	RectTransform rect = image_.rectTransform ;
		Vector2 topleft = new Vector2( origin_pos.x -
		                               rect.pivot.x * rect.sizeDelta.x,
		                               origin_pos.y -
		                               rect.pivot.y * rect.sizeDelta.y ) ;
		Vector2 now_pos = screen_pos - topleft ;

		return bin_accessor_.IsHit( ( int )now_pos.x, ( int )now_pos.y ) ;
 	}
 	#endregion // ICanvasRaycastFilter
}
