/*
 * Plays the death sound once when the game is cleared, but only if some EnemySpawner-tagged
 * spawner for the town chicken still has a Chicken beneath it. It listens for the clear message
 * only while enabled.
 */
using UnityEngine;

[RequireComponent (typeof(AudioSource))]
public class ChickenDeathOnClear : MonoBehaviour {

	public AudioClip sfxDie;
	bool myPlayedSound = false;

	void OnEnable () {
		Messenger.Listen(typeof(GameClearMessage), OnGameClear);
	}
	
	void OnDisable () {
		Messenger.Remove(typeof(GameClearMessage), OnGameClear);
	}
	
	void OnGameClear(Message message) {
		// Muted audio skips the search entirely, and the flag stops later clear messages from
		// playing the clip again.
		if(!myPlayedSound && audio.volume > 0f) {

			GameObject[] spawners = GameObject.FindGameObjectsWithTag("EnemySpawner");
			if(spawners.Length > 0) {
				
				foreach(GameObject spawner in spawners) {
					
					EnemySpawnPoint spawnPoint = spawner.GetComponent<EnemySpawnPoint>();
					if(spawnPoint && spawnPoint.enemyType == Enemy.Type.Town_Chicken) {
						
						Chicken chicken = spawnPoint.GetComponentInChildren<Chicken>();
						if(chicken) {
							
							audio.PlayOneShot(sfxDie);
							myPlayedSound = true;
							return;
						}
					}
				}
			}
			
		}
	}

}
