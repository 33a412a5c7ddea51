/*
 * Turns vertical swipes into bike jumps and slides. A press counts only if it starts inside the
 * middle 90% of the screen width. On release, the turning, jumping and sliding flags are cleared.
 * If the press was counted, a swipe of at least 30 pixels upward jumps and one of at least 30
 * pixels downward slides, each with an optional RunnerControl animation.
 */
using UnityEngine;

public class JumpSliderControl : MonoBehaviour
{
	public static JumpSliderControl Instance;
    [SerializeField]BikeControl _bike;
	bool _mouseDown;
	Vector3 slide = Vector3.zero , startSlide = Vector3.zero;
	public bool jumpSlideAllowed = true;
	void Awake()
	{
		Instance = this;
	}
	void Update () {
		if (GameManager.isPause ||  !jumpSlideAllowed)
			return;

		if (Input.GetMouseButtonDown (0)) {

				if (Input.mousePosition.x > Screen.width*0.05f) {
					if (Input.mousePosition.x < Screen.width*0.95f) {
						_bike.isJumping = false;
				_bike.isSliding = false;
				slide = Vector3.zero;
				startSlide = Vector3.zero;
				startSlide = Input.mousePosition;
				_mouseDown = true;

			}
		}
			}

		// While help is active the release is ignored, so _mouseDown stays set until a later
		// release.
		if (Input.GetMouseButtonUp (0) && !GameManager.HelpActive) {
            _bike.rightPressed = false;
            _bike.LeftPressed = false;
            _bike.isTurning = false;

				_bike.isJumping = false;
		_bike.isSliding = false;


			if (_mouseDown) {
				_mouseDown = false;
								// For example, a press at y 200 and a release at y 250 give
								// slide.y 50, which is a jump. Anything between -30 and 30 does
								// nothing.
								slide = Input.mousePosition - startSlide;

		

				if (slide.y >= 30) {
					_bike.JumpPlayer ();
					if(GetComponent<RunnerControl>())
						GetComponent<RunnerControl>().JumpAnim ();
				}

				if (slide.y <= -30) {
					_bike.SlidePlayer ();
					if(GetComponent<RunnerControl>())
						GetComponent<RunnerControl>().SlideAnim ();
				}
			}
		}

    }
}
