/*
 * Drives an antenna's pulsing-sphere signal from game messages. A crashed block plays a short
 * energy-coloured pulse; a monster-in-danger message starts a looping danger pulse, or stops it
 * when the danger clears. The render and color setters act on every Renderer gathered under the
 * object in Start. Pulse and Stop switch the sphere's update flag together with that visibility.
 */
using UnityEngine;
using System.Collections;

public class AntennaSignal : MonoBehaviour
{
	public Color energyColor;
	public Color dangerColor;

	private PulsingSphere myPulsingSphere;
	private Component[] myRenderers;

	public bool render
	{
		set {
			foreach (Renderer r in myRenderers)
			{
				r.enabled = value;
			}
		}
	}

	public Color color
	{
		set {
			foreach (Renderer r in myRenderers)
			{
				// Tints through the shader's _TintColor property; accessing material gives each
				// renderer its own material instance.
				r.material.SetColor("_TintColor", value);
			}
		}
	}

	private void OnEnable()
	{
		Messenger.Listen(typeof(BlockCrashedMessage), OnBlockCrashed);
		Messenger.Listen(typeof(MonsterInDangerMessage), OnMonsterInDanger);
	}

	private void OnDisable()
	{
		Messenger.Remove(typeof(BlockCrashedMessage), OnBlockCrashed);
		Messenger.Remove(typeof(MonsterInDangerMessage), OnMonsterInDanger);
	}

	private void OnBlockCrashed(Message message)
	{
		// The energy pulse plays only while the sphere is idle, so it cannot replace a running
		// danger loop.
		if (myPulsingSphere && !myPulsingSphere.update)
			StartCoroutine (PlayEnergyPulse ());
	}

	private void OnMonsterInDanger(Message message)
	{
		MonsterInDangerMessage msg = (MonsterInDangerMessage)message;
		if (msg.value)
		{
			if (myPulsingSphere)
				StartCoroutine (PlayDangerPulse ());
		} else
		{
			Stop ();
		}
	}

	// method
	//--------
	private void Start()
	{
		myPulsingSphere = (PulsingSphere)GetComponentInChildren (typeof(PulsingSphere));
		myRenderers = GetComponentsInChildren (typeof(Renderer));
		myPulsingSphere.update = false;
		render = false;
	}

	private IEnumerator PlayEnergyPulse()
	{
		color = energyColor;
		myPulsingSphere.pulseSpeed = 3f;
		myPulsingSphere.wrapMode = WrapMode.Default;
		myPulsingSphere.maxSize = 1.0f;
		Pulse ();
		yield return new WaitForSeconds (0.25f);
		// After 0.25 seconds the sphere is reset and hidden again.
		Stop ();
	}

	private IEnumerator PlayDangerPulse()
	{
		Stop ();
		// Waits one frame after Stop before setting up and starting the looping danger pulse.
		yield return 0;
		color = dangerColor;
		myPulsingSphere.pulseSpeed = 2f;
		myPulsingSphere.wrapMode = WrapMode.Loop;
		myPulsingSphere.maxSize = 0.5f;
		Pulse ();
	}

	private void Pulse()
	{
		if (myPulsingSphere)
		{
			myPulsingSphere.update = true;
			render = true;
		}
    }

	private void Stop()
	{
		if (myPulsingSphere)
		{
			myPulsingSphere.update = false;
			myPulsingSphere.Reset();
			render = false;
		}
	}

	// Update is called once per frame
	void Update()
	{
	}
}
