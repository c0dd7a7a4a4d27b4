/*
 * Builds a pool of Token clones and hands them out. Every clone comes from the single prefab whose
 * type matches the last-used token type saved in player prefs. Start fills the pool in two passes:
 * first the per-building count for buildings that drop tokens, then, one frame later, one token
 * per enemy counted by EnemyManager. Each batch is parked with ResetToPool. GetToken returns the
 * first token whose GameObject is inactive.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TokenManager : MonoBehaviour
{
	private static TokenManager instance;
	
	public Token[] prefabs;
	private List<Token> myTokens = new List<Token>();
	
	private void Awake()
	{
		if (instance != null) {
			Destroy(this.gameObject);
		} else {
			instance = this;
			Init();
		}
	}
	
	public static TokenManager Instance
	{
		get {
			if (instance == null) {
				// Does not find a singleton instance
				Debug.Log("Attempt to access instance of MonoBehaviour singleton earlier than Start or without it being attached to a GameObject.");
			}
			return instance;
		}
	}
	
	public void OnApplicationQuit()
	{
		instance = null;
	}
	
	void Init()
	{
	}
	
	IEnumerator Start()
	{
		// Initialize some tokens with last-used type
		Token.Type tokenType = (Token.Type)PlayerPrefsManager.tokenLastUsed;
		
		Token activeToken = null;
		// This is a linear search, and the first match wins. If no prefab has the saved type,
		// activeToken stays null and neither pass creates any tokens.
		for (int i = 0; i < this.prefabs.Length; i++) {
			if (this.prefabs[i].type == tokenType) {
				activeToken = this.prefabs[i];
				break;
			}
		}
		if (activeToken == null) {
		}
		
		GameObject buildings = GameObject.Find("Entities/Buildings");
		if (buildings != null && activeToken != null) {
			Component[] buildList = buildings.GetComponentsInChildren(typeof(Building));
			foreach (Building build in buildList) {
				int tokenToSpawn = build.maxTokenToSpawn;
				
				if (build.droppable == Building.Droppable.Token) {
					for (int i = 0; i < tokenToSpawn; i++) {
						Token newToken = (Token) Object.Instantiate(activeToken, transform.position, activeToken.transform.rotation);
						newToken.transform.parent = this.transform;
						myTokens.Add(newToken);
					}
				}
			}
		}
		
		foreach (Token token in myTokens) {
			token.ResetToPool();
		}
		
		// Remembered so the second pass resets only the tokens it adds. For example, 6 building
		// tokens followed by 4 enemy tokens resets indices 6 to 9.
		int prevCount = myTokens.Count;
		
		// Waits one frame before reading the enemy count.
		yield return 0;
	
		// Initialize enemy-dropped tokens
		if (activeToken != null) {
			int numEnemies = EnemyManager.Instance.enemyCount;
			
			for (int i = 0; i < numEnemies; i++) {
				Token newToken = (Token) Object.Instantiate(activeToken, transform.position, activeToken.transform.rotation);
				newToken.transform.parent = this.transform;
				myTokens.Add(newToken);
			}
		}
		
		for (int i = prevCount; i < myTokens.Count; i++) {
			myTokens[i].ResetToPool();
		}
	}
	
	// Get any inactive token from Token Pool
	public Token GetToken()
	{
		Token returnToken = null;
		
		// Returns null when every pooled token is active or the pool is empty.
		for (int i = 0; i < myTokens.Count; i++) {
			if (!myTokens[i].gameObject.active) {
				returnToken = myTokens[i];
				break;
			}
		}
		
		return returnToken;
	}
}
