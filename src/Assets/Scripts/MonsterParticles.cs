/*
 * Spawns attack effects at both hands and a speed effect, then keeps them pinned to the hands and
 * back every frame. The effects are separate objects, not children, which is why they are
 * repositioned each Update.
 */
using UnityEngine;

public class MonsterParticles : MonoBehaviour
{
	public GameObject attackParticles;
	public GameObject speedParticles;
	public GameObject leftHand;
	public GameObject rightHand;
	public GameObject back;
	private GameObject myLeftParticle;
	private GameObject myRightParticle;
	private GameObject mySpeedParticle;
		
	void Awake()
	{				
	}
	
	void OnDisable()
	{
	}
	
	void Start()
	{
		myLeftParticle = (GameObject) Instantiate(attackParticles, leftHand.transform.position, Quaternion.identity);
		myRightParticle = (GameObject) Instantiate(attackParticles, rightHand.transform.position, Quaternion.identity);
		// The speed effect spawns at the right hand, but the first Update moves it to the back.
		mySpeedParticle = (GameObject) Instantiate(speedParticles, rightHand.transform.position, Quaternion.identity);
	}
	
	void Reset()
	{
	}
	
	void Update()
	{
		myLeftParticle.transform.position = leftHand.transform.position;
		myRightParticle.transform.position = rightHand.transform.position;
		mySpeedParticle.transform.position = back.transform.position;
	}
}
