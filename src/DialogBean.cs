/*
 * Base popup. Show activates it and replays its UITweener from the start; in the Battle scene it
 * also saves Time.timeScale and pauses. OnCloseClick and OnOkClick restore that saved scale in
 * Battle and hide the popup.
 */
using UnityEngine; 

//一个父类，根据其他弹出窗，可调整。
public class DialogBean : MonoBehaviour {
	public float beforeTime;
	public UITweener uiTweener;
	
	public virtual Transform Show () { 
		this.gameObject.SetActive (true); 
		if (uiTweener == null)
						uiTweener = GetComponent<UITweener> ();
		if (uiTweener != null) {
			uiTweener.ResetToBeginning();
			uiTweener.enabled = true;
		}
		if (Application.loadedLevelName.Equals ("Battle")) {
			beforeTime = Time.timeScale;
			Time.timeScale = 0;
		}
		return this.transform;
	}
	//右上角关闭窗口的点击
	public virtual void OnCloseClick () {
		if (Application.loadedLevelName.Equals ("Battle")) {
			Time.timeScale = beforeTime;
		}
		this.gameObject.SetActive (false);
	}
	//某些对话框可能还有确认操作
	public virtual void OnOkClick () {
		if (Application.loadedLevelName.Equals ("Battle")) {
			Time.timeScale = beforeTime;		//如果不是在战斗界面可能获得不了时间缩放属性
		}
		this.gameObject.SetActive (false);
	}
}
