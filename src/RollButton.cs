/*
 * Cooldown display. StartRoll sets the duration, and Update counts it down, shrinking the mask
 * fill and showing the percent done. IsCanRoll is true once the remaining time reaches zero.
 */
using UnityEngine;

public class RollButton : MonoBehaviour {

	public Sprite roll;
	public Sprite sprint;
	
	public UI2DSprite rollButtonMask;
	public UILabel percent;
	
	float rollCoolDown = 0.0f;
	float _rollCoolDown = 0.0f;

	void Awake(){
		Init ();
	}
	public void Init(){
		rollButtonMask.fillAmount = 0.0f;
		_rollCoolDown = 0.0f;
		SetPercent ();
	}

	public void ChangeToSprintButton(){
		GetComponent<UI2DSprite>().sprite2D = sprint;
	}
	
	/* Start rolling */
	public void StartRoll(float rollCD)
	{
		rollCoolDown = rollCD;
		_rollCoolDown = rollCoolDown;
		SetPercent ();
	}
	
	/* Is keep rolling */
	public bool IsCanRoll()
	{
		return _rollCoolDown <= 0;
	}
	
	void Update () {
		/* If is rolling */
		if(_rollCoolDown > 0) {
			_rollCoolDown -= Time.deltaTime;
			if(_rollCoolDown <= 0 ) {
				_rollCoolDown = 0;
			}
			rollButtonMask.fillAmount = _rollCoolDown / rollCoolDown;
			SetPercent();
		}
	}
	
	void SetPercent()
	{
		if(percent == null)
			return;
		if(_rollCoolDown <= 0)
		{
			percent.gameObject.SetActive(false);
		}
		else
		{
			percent.gameObject.SetActive(true);
			// A 10 s cooldown with 2.5 s left shows "75%"; the label hides at zero.
			percent.text = ((int) ((1 - _rollCoolDown / rollCoolDown) * 100)).ToString() + "%";
		}
	}
}
