/*
 * Tutorial step that points the arrow at a target: either a world point (Vector3) or a GUI point
 * (Vector2), both held in one field.
 */
using UnityEngine;

public class TutorialEventArrowPoint : TutorialEvent {
	bool 	using3D;
	Vector3	m_Pos;

	public TutorialEventArrowPoint(int aGroupIdx, Vector3 aPos) {
		m_GroupIndex = aGroupIdx;
		m_Pos =  aPos;
		using3D = true;
	}

	/// <summary>
	/// The 2D point is kept in m_Pos.x and m_Pos.y with z left at zero. using3D tells
	/// TutorialBase.TriggerEvent which SetArrowPosition overload to call.
	/// </summary>
	public TutorialEventArrowPoint(int aGroupIdx, Vector2 aPos) {
		m_GroupIndex = aGroupIdx;
		m_Pos = Vector3.zero;
		m_Pos.x = aPos.x;
		m_Pos.y = aPos.y;
		using3D = false;
	}

	public override Event GetEvent() {
		return TutorialEvent.Event.ArrowPoint;
	}
	
	public Vector3 Position {
		get { return m_Pos; }
	}

	public Vector2 Position2D {
		get { 
			Vector2 vec = Vector2.zero;
			vec.x = m_Pos.x;
			vec.y = m_Pos.y;
			return vec; 
		}
	}

	public bool Using3D 
	{
		get { return using3D; }
	}
}
