/*
 * An on-screen joystick: dragging moves the knob within a circle around a fixed screen point and
 * exposes the offset as virtualAxes scaled to at most length 1. Pointer up recentres the knob and
 * zeroes the axes; pointer down and up also switch the frame and knob images between their
 * authored and faded colours.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using AssemblyCSharp;


public class Joystick : MonoBehaviour, UnityEngine.EventSystems.IPointerUpHandler, UnityEngine.EventSystems.IDragHandler, UnityEngine.EventSystems.IPointerDownHandler {




	/// <summary>
	/// Knob offset divided by the zone radius; its length is at most 1, and it is zero when
	/// released.
	/// </summary>
	public Vector2 virtualAxes;

	float JoystickZone;
	Vector2 startPosition;
	Vector2 endPosition;

	public UnityEngine.UI.Image FrameImage;

	UnityEngine.UI.Image ControllerImage;

	Color FrameImageUnPressedColor;
	Color FrameImagePressedColor;

	Color ControllerImageUnPressedColor;
	Color ControllerImagePressedColor;

	// Use this for initialization
	void Start () {
	
		// The centre is fixed in screen pixels from the anchor fractions when Start runs.
		startPosition = new Vector2 ((Screen.width*GameConstants.CenterXJoystickAnchor), (Screen.height*GameConstants.CenterYJoystickAnchor));

		// The zone radius is half the frame's width fraction in pixels: screen width 1000 and
		// frame width 0.2 give 100 px.
		JoystickZone = Screen.width * GameConstants.JoystickFrameWidth / 2.0f;

		FrameImageUnPressedColor = new Color (FrameImage.color.r,FrameImage.color.g,FrameImage.color.b,GameConstants.GameControlsUnusedAlpha / 255.0f);
		FrameImagePressedColor = FrameImage.color;

		FrameImage.color = FrameImageUnPressedColor;

		ControllerImage = GetComponent<UnityEngine.UI.Image> ();

		ControllerImageUnPressedColor = new Color (ControllerImage.color.r,ControllerImage.color.g,ControllerImage.color.b,GameConstants.GameControlsUnusedAlpha / 255.0f);
		ControllerImagePressedColor = ControllerImage.color;
	
		ControllerImage.color = ControllerImageUnPressedColor;

	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void  OnDrag (PointerEventData data) {
		endPosition = data.position - startPosition;
		// Dragging 150 px right of centre with a 100 px zone clamps to (100, 0), placing the knob
		// at the edge and giving axes (1, 0).
		endPosition = Vector2.ClampMagnitude (endPosition, JoystickZone);

		transform.position = new Vector3 (startPosition.x + endPosition.x, startPosition.y + endPosition.y, 0);

		virtualAxes =  new Vector2 (endPosition.x/JoystickZone, endPosition.y/JoystickZone);

	}

	public void OnPointerUp(PointerEventData data){

		virtualAxes = Vector2.zero;
		// The knob snaps back to the centre and the axes return to zero, so nothing keeps moving
		// after release.
		transform.position = startPosition;

		FrameImage.color = FrameImageUnPressedColor;
		ControllerImage.color =  ControllerImageUnPressedColor;
	}

	/// <summary>
	/// A press only changes colours; virtualAxes changes only once a drag arrives.
	/// </summary>
	public void OnPointerDown(PointerEventData data){

		FrameImage.color = FrameImagePressedColor;
		ControllerImage.color =  ControllerImagePressedColor;
	}
}
