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
		if(!myPlayedSound && audio.volume > 0f) {

			GameObject[] go = GameObject.FindGameObjectsWithTag("EnemySpawner");
			if(go.Length > 0) {
				
				GameObject obj;
				foreach(var o in go) {
					
					obj = (GameObject)o;
					
					EnemySpawnPoint e = obj.GetComponent<EnemySpawnPoint>();
					if(e && e.enemyType == Enemy.Type.Town_Chicken) {
						
						Chicken c = e.GetComponentInChildren<Chicken>();
						if(c) {
							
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
