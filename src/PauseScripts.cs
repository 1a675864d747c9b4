using UnityEngine;

public class PauseScripts : MonoBehaviour {

	public bool timerstart;
	private float speed;
	private float timer;

	/// <summary>
	/// Stops the game, keeping the run's speed for the resume.
	/// </summary>
	public void Pause(){
		speed = Time.timeScale;
		Time.timeScale = 0;
	}

	void Update(){
		// The game is stopped, so the three seconds are counted in real time.
		if (timerstart){
			timer += Time.unscaledDeltaTime;
			if (timer >= 3){
				timer = 0;
				timerstart = false;
				Time.timeScale = speed;
				GameObject.Find("GameScripts").GetComponent<GameScript>().pause = false;
				gameObject.SetActive(false);
			}
		}
	}
}
