using UnityEngine;

public class BootCreator : MonoBehaviour {

	public GameObject Boot;
	public GameObject Truck;
	public GameObject ScoreCounter;
	public GameObject Coin;
	public float SpawnTime = 1.2f;
	public float Speed = 4f;
	private float[] lanes = {-1.2f, 0f, 1.2f};
	private GameScript Game;
	private float timer;

	public void GameStart(){
		Game = GameObject.Find("GameScripts").GetComponent<GameScript>();
	}

	void Update(){
		if (Game == null || Game.gameovr) return;
		// Game time, so the speed-up of AddScore brings the rows closer together.
		timer += Time.deltaTime;
		if (timer < SpawnTime) return;
		timer -= SpawnTime;
		int lane = Random.Range(0, lanes.Length);
		Spawn(Random.Range(0, 2) == 0 ? Boot : Truck, lanes[lane]);
		// The counter lies across the whole road, so every row passed scores.
		Spawn(ScoreCounter, 0f);
		if (Random.Range(0, 4) == 0){
			Spawn(Coin, lanes[(lane + 1) % lanes.Length]);
		}
	}

	void Spawn(GameObject prefab, float x){
		GameObject copy = Instantiate(prefab, new Vector2(x, 6f), Quaternion.identity);
		copy.GetComponent<Rigidbody2D>().velocity = new Vector2(0f, -Speed);
	}
}
