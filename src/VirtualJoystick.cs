using UnityEngine;

public class VirtualJoystick : MonoBehaviour
{
	public GameObject cameraObject;
	public GameObject knob;

	public float knobMoveScale = 1f;

	public bool alwaysShowKnob = false;
	
	public Sprite PressSprite;
	public Sprite ReleaseSprite;

	// references
	public string axisX = "Horizontal"; // name string defined in Input Manager
	public string axisY = "Vertical"; // name string defined in Input Manager

	// tweaks
	bool _isPressing = false;
	public bool IsPressing
	{
		get { return _isPressing; }
	}

	Vector3 _holdPosition;

	Vector3 _dir; 
	public Vector3 Dir
	{
		get { return _dir; }
	}
	
	public bool lockX = false; // no x-movment
	public bool lockY = false; // no y-movment
	public float deadX = 0; // no x-movment for |dir.x| < deadX
	public float deadY = 0; // no y-movment for |dir.y| < deadY

	void Start(){
		_knobInitAngle = knob.transform.localRotation.eulerAngles.z;
		Release ();
	}
	
	void Update(){
		if (_isPressing == false)
			return;
		
		// A live touch is followed every frame; without one, the last SetHoldPosition value is
		// used.
		if (_touch != null) {
			_holdPosition = _touch.pos;
		}

		Vector3 pos = cameraObject.camera.ScreenToWorldPoint (_holdPosition);
		// The offset is scaled by 4: 0.1 world units from centre gives 0.4 before clamping.
		_dir = (pos - transform.position) * 4f; 
		// a little bit less sensitive, at the same time considering pixel or float dirs.
		_dir.z = 0;
		
		// Lock the opositive direction to fix the bug of knob moving-over-border.
		if (lockX || Mathf.Abs (_dir.x) < deadX)
		  	_dir.x = 0;
		
		// Lock and dead zone apply per axis and before the length clamp.
		if (lockY || Mathf.Abs (_dir.y) < deadY)
		   	_dir.y = 0;
		
		// Length is capped at 1, so a diagonal splits it between both axes.
		if (_dir.magnitude > 1f) 
			_dir.Normalize(); // change with eight directions if disabled locks

		knob.transform.localPosition = _dir * knobMoveScale;
		// The knob points along the direction plus its initial angle; a zero direction gives Atan2
		// of 0, leaving the initial angle.
		float angle = Mathf.Atan2(_dir.y, _dir.x) * Mathf.Rad2Deg + _knobInitAngle;
		knob.transform.localRotation = Quaternion.AngleAxis (angle, Vector3.forward);

		// simInput
		SimInput.SetAxis (axisX, _dir.x);
		SimInput.SetAxis (axisY, _dir.y);
	}
	
	float _knobInitAngle = 0;

	public void SetHoldPosition(Vector3 value)
	{
		_holdPosition = value;
	}
	
	public void Hold () 
	{
		_isPressing = true;
		GetComponent<UI2DSprite> ().nextSprite = PressSprite;
		if(!alwaysShowKnob)
			knob.SetActive (true);
	}
	
	public void Release () 
	{
		_isPressing = false;
		GetComponent<UI2DSprite> ().nextSprite = ReleaseSprite;
		if(!alwaysShowKnob)
			knob.SetActive (false);
		else
			knob.transform.localPosition = Vector3.zero;
		_dir = Vector3.zero;
		
		// Zeroing the axes hands SimInput back to real Input.
		SimInput.SetAxis (axisX, 0);
		SimInput.SetAxis (axisY, 0);
	}
	
	UICamera.MouseOrTouch _touch = null;
	
	void OnPress(bool isDown)
	{
		if(isDown){
			Hold();
			// The touch is captured on press and dropped on release, so Update only follows the
			// pressing finger.
			_touch = UICamera.currentTouch;
		}else{
			Release();
			_touch = null;
		}
	}
}
