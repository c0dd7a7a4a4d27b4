/*
 * A text label with a required GUIStuffMover, cached in Awake, that Foo uses to move toward
 * toPosition.
 */
using UnityEngine;

[RequireComponent (typeof (GUIStuffMover))]
public class AnimatedTextLabel : TextLabel {
	
	public Vector2 toPosition;
	
	private GUIStuffMover myMover;
	
	void Awake () {
		myMover = (GUIStuffMover) GetComponent(typeof(GUIStuffMover));
	}
	
	// Use this for initialization
	void Start () {
	}
	
	void Foo() {
		myMover.Move(toPosition);
	}
}
