/*
 * Boss warning banner. Start keeps it active but parked off-screen at x 10000 when the quest has a
 * boss objective, and hides it otherwise. WarningStart shows it once, plays the sound and pauses
 * time; WarningFinish hides it and restores the saved time scale.
 */
using UnityEngine;

public class Warning : MonoBehaviour {
	public bool Flag = false;
	private float timeBefore;
	// Use this for initialization
	void Start () {
		bool isBossFight = false;
		foreach (QuestObjective e in BattleScene.Instance.quest.objectives) {
			if(e is QuestObjective_Boss){
				isBossFight = true;
			}
		}
		this.GetComponent<Animator>().enabled = false;
		if (isBossFight == true) {
			this.gameObject.SetActive (true);
			this.transform.localPosition = new Vector3 (10000, 0, 0);
		} else {
			this.gameObject.SetActive (false);
		}
	}

	public void WarningStart(){
		if (Flag == true)
			return;
		
		gameObject.SetActive (true);
		transform.localPosition = Vector3.zero;
		AudioManager.PlaySound (AudioManager.warningFilePath,0.1f);
		this.GetComponent<Animator>().enabled = true;
		Flag = true;
		timeBefore = Time.timeScale;
		Time.timeScale = 0;
	}
	public void WarningFinish(){
		this.transform.localPosition = new Vector3 (10000, 0, 0);
		this.gameObject.SetActive (false);
		Time.timeScale = timeBefore;
	}
}
