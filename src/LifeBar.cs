/*
 * Health bar drawn by scaling the life transform on X; UpdateLifeBar re-activates the bar and
 * clamps input, so 1.4 fills it and -0.2 empties it.
 */
using UnityEngine;

public class LifeBar : MonoBehaviour {
	public Transform life;

	public virtual void Init(int defenceType){
		gameObject.SetActive (true);
		life.localScale = Vector3.one;
	}

	public virtual void UpdateLifeBar(float lifeScale){
		if (gameObject.activeSelf == false) {
			gameObject.SetActive(true);
		}
		Vector3 ori = life.localScale;
		ori.x = Mathf.Clamp (lifeScale, 0f, 1f);
		life.localScale = ori;
	}
	//转移弹药时显示transform的血条公用这个脚本
	public virtual void HideBlood(){
		gameObject.SetActive (false);
	}
}
