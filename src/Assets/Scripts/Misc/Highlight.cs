using UnityEngine;

public class Highlight : MonoBehaviour
{
	public GameObject target;

	// Use this for initialization
	void Start()
	{
	}

	void SetTarget(GameObject target)
	{
		this.target = target;
		// Update hides the highlight again once the target is null or destroyed.
		renderer.enabled = true;
	}
	
	// Update is called once per frame
	void Update()
	{
		if (target != null)
		{
			Vector3 p = transform.position;
			// Only x and z follow the target. The highlight keeps its own height.
			p.x = target.transform.position.x;
			p.z = target.transform.position.z;
			transform.position = p;
		}
		else
		{
			renderer.enabled = false;
		}
	}
}
