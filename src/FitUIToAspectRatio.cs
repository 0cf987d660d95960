/*
 * Shrinks mainPanel to fit inside the menu rectangle that the AC main camera limits to its aspect
 * ratio. It does this on Start and again each time the component is re-enabled after that.
 */
using UnityEngine;
using UnityEngine.UI;
using AC;

public class FitUIToAspectRatio : MonoBehaviour
{
	public RectTransform mainPanel;
	public CanvasScaler m_canvasScaler;

	private bool m_started;


	private void Start ()
	{
		m_started = true;
		Fit ();
	}
	
	private void OnEnable ()
	{
		if (m_started)
		{
			Fit ();
		}
	}

	private void Fit ()
	{
		if (mainPanel == null)
		{
			return;
		}

		Rect limitedScreen = KickStarter.mainCamera.LimitMenuToAspect (new Rect (0f, 0f, Screen.width, Screen.height));
		float multiplier = (m_canvasScaler != null) ? (m_canvasScaler.referenceResolution.x / Screen.width) : 1f;

		// The limited rect's x and y are the side and top margins. Each margin is subtracted twice
		// and converted to reference units by the width ratio, which is used for both axes.
		// Example: reference 1920, screen 960, x 40 gives a width delta of 2 × -2 × 40 = -160.
		mainPanel.sizeDelta = new Vector2 (multiplier * -2f * limitedScreen.x, multiplier * -2f * limitedScreen.y);
	}
}
