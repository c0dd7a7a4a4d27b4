/*
 * Defines the game's event types. Each constructor stores its payload and then calls Publish, so
 * creating one of these objects is what sends it. The fields are set before that call so that
 * listeners see them.
 */
using UnityEngine;

public class EnemyKilledMessage:Message
{
	public Enemy source;
	public EnemyKilledMessage(Enemy source) {
		this.source = source;
		Publish();
	}
}
public class EnemySplashedMessage:Message
{
	public GameObject source;
	public EnemySplashedMessage(GameObject source) {
		this.source = source;
		Publish();
	}
}

public class GameClearMessage:Message
{
	/// <summary>
	/// GameTimer stops and submits its time on any GameClearMessage, without checking this flag.
	/// </summary>
	public bool fullClear;
	public GameClearMessage(bool isFullClear) {
		this.fullClear = isFullClear;
		Publish();
	}
}

public class GameOverMessage:Message
{
	public GameOverMessage() {
		Publish();
	}
}

public class GamePauseMessage:Message
{
	/// <summary>
	/// Kept behind a read-only property, so listeners can read the pause flag but cannot change it.
	/// </summary>
	bool _paused;
	public GamePauseMessage(bool paused) {
		_paused = paused;
		Publish();
	}
	public bool paused {
		get{ return _paused;}
	}
}
public class GameStartMessage:Message
{
	public GameStartMessage() {
		Publish();
	}
}


public class MonsterHitMessage:Message
{
	public float damage;
	public MonsterHitMessage(float damage) {
		this.damage = damage;
		Publish();
	}
}

public class PlayerSelectMessage:Message
{
	public GameObject obj;
	public PlayerSelectMessage(GameObject obj) {
		this.obj = obj;
		Publish();
	}
}

public class ScoreMessage:Message
{
	public int point;
	public Vector3 position;
	public ScoreMessage(int point, Vector3 position) {
		this.point = point;
		this.position = position;
		Publish();
	}
}
