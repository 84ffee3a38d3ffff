/*
 * A touch button that records whether it is held, via pointer down and up, and shows that state by
 * switching its own image and a linked meter image between their authored colour and a faded copy.
 */
using UnityEngine;
using AssemblyCSharp;


public class CustomButton : MonoBehaviour, UnityEngine.EventSystems.IPointerUpHandler, UnityEngine.EventSystems.IPointerDownHandler {

	bool bPressed;

	public  UnityEngine.UI.Image MeterImage;

	UnityEngine.UI.Image SelfImage;

	Color MeterImageUnPressedColor;
	Color MeterImagePressedColor;

	Color SelfImageUnPressedColor;
	Color SelfImagePressedColor;

	/// <summary>
	/// Read-only held state for other code to poll; it becomes true on pointer down and false on
	/// pointer up.
	/// </summary>
	public bool Pressed {
		get {
			return bPressed;
		}
	}

	// Use this for initialization
	void Start () {

		// The faded colour keeps the RGB and takes an alpha given on a 0–255 scale: 128 becomes
		// about 0.5; the authored colour is kept as the pressed one.
		MeterImageUnPressedColor = new Color (MeterImage.color.r,MeterImage.color.g,MeterImage.color.b,GameConstants.GameControlsUnusedAlpha/255.0f);
		MeterImagePressedColor = MeterImage.color;
		MeterImage.color = MeterImageUnPressedColor;

		SelfImage = GetComponent<UnityEngine.UI.Image> ();

		SelfImageUnPressedColor = new Color (SelfImage.color.r,SelfImage.color.g,SelfImage.color.b,GameConstants.GameControlsUnusedAlpha/255.0f);
		SelfImagePressedColor = SelfImage.color;
		SelfImage.color = SelfImageUnPressedColor;
	}

	// Update is called once per frame
	void Update () {

	}

	public void OnPointerUp(UnityEngine.EventSystems.PointerEventData data){

		bPressed = false;

		MeterImage.color = MeterImageUnPressedColor;
		SelfImage.color = SelfImageUnPressedColor;
	}


	public void OnPointerDown(UnityEngine.EventSystems.PointerEventData data){

		bPressed = true;

		MeterImage.color = MeterImagePressedColor;
		SelfImage.color = SelfImagePressedColor;
	}
}
