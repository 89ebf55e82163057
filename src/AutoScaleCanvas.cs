/*
 * At wake-up, passes the configured reference width and height to a shared canvas-scaling helper,
 * then sets both assigned CanvasScalers' width/height match from the screen's aspect.
 */
using UnityEngine;
using UnityEngine.UI;
using EVDALIX;

[ExecuteInEditMode]
public class AutoScaleCanvas : MonoBehaviour {

	[Header("[Only for UGUI]")]
	[Space(5)]
	[SerializeField] CanvasScaler backCanvas;
	[SerializeField] CanvasScaler foreCanvas;
	
	bool updateNow = false;
	
	int screenWidth;
	int screenHeight;
	
	[SerializeField] int width = 1136;
	[SerializeField] int height = 640;
	
	void Awake()
	{
		EVDALIX.Tools.CommonTools.AutoScaleCanvas( width, height );

		UpdateRootManualHeight();
	}
	
	protected void UpdateRootManualHeight ()
	{
		if( backCanvas == null || foreCanvas == null )
			return;

		// Screens with height/width of at least 0.75 match at 0.5, and flatter ones rise linearly:
		// a 3:2 landscape screen gives 0.5 + 0.0833 × 2.778 ≈ 0.73.
		if( (int)UIDisplayRatio.GetRatio() >= 1 )
		{
			float a = (float)Screen.height / Screen.width;
			if( a >= 0.75f ) {
				a = 0.5f;
			} else {
				a = 0.5f + (0.75f - a) * 2.778f;
			}
			backCanvas.matchWidthOrHeight = a;
			foreCanvas.matchWidthOrHeight = a;
		} else {
			backCanvas.matchWidthOrHeight = 1f;
			foreCanvas.matchWidthOrHeight = 1f;
		}
	}
}
