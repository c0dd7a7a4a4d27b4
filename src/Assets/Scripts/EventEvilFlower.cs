using UnityEngine;
using System.Collections;

public class EventEvilFlower : EventBase {
	public GameObject evilFlower;
	public Building evilFlowerReplacement;
	public int numberOfEnemies;
	public GameObject explosionPrefab;
	public AudioClip cutsceneMusic;
	
	private Enemy.Type[] TYPES = new Enemy.Type[] {Enemy.Type.Town_Farmer,
													Enemy.Type.Town_Gunner,
													Enemy.Type.Space_Alien};
	
	public override IEnumerator StartEvent() {
		// Wait for a moment
		yield return new WaitForSeconds(3f);
		
		// Explode!
		Instantiate(explosionPrefab, evilFlower.transform.position, Quaternion.identity);
		// The cutscene music plays only when BGM volume is above zero.
		if (PlayerPrefsManager.VolumeBgm > 0) {
			BGM.Instance.audio.PlayOneShot(cutsceneMusic);
		}
		yield return 0;
		
		// Deactivate old building; activate new building
		evilFlower.SetActiveRecursively(false);
		// The old building is hidden one frame before the replacement appears.
		yield return 0;
		
		evilFlowerReplacement.gameObject.SetActiveRecursively(true);
		
		// Wait for... hmm
		yield return new WaitForSeconds(3f);
		
		// Spawn enemies
		for (int i = 0; i < numberOfEnemies; i++) {
			// The int overload of Random.Range excludes the upper bound, so this gives 0 to 2 and
			// every entry of TYPES can be picked.
			int randomIndex = Random.Range(0, TYPES.Length);
			// Dead Innocents!!
			Enemy newEnemy = EnemyManager.Instance.GetEnemyOfType(
				TYPES[randomIndex]);
			// The manager can return null, and then that spawn is skipped. The 1 s wait still
			// runs, so spawning always takes numberOfEnemies seconds.
			if (newEnemy != null) {
				newEnemy.Wake(evilFlowerReplacement.transform.position + Vector3.up);
				newEnemy.transform.parent = transform;
				
				// Disable the enemy's HP bar visisuality!
				HPBarMouseSensor[] sensors = newEnemy.GetComponentsInChildren<HPBarMouseSensor>();
				foreach (HPBarMouseSensor sensor in sensors) {
					sensor.hpBar = null;
				}
			}
			yield return new WaitForSeconds(1f);
		}
		
		// Wait for a small moment
		Camera.main.SendMessage("FadeOut", 1.5f);
		yield return new WaitForSeconds(1.5f);
		
		// Go back to the main menu
		if (BGM.Instance)
			BGM.Instance.StopAndDestroy();
		Application.LoadLevel("MainMenu");
	}
	
}
