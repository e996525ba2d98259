/*
 * Turns the Projectors objects off while the player train has a currentStation and back on once it
 * has none, checking each frame. Only the change itself triggers a switch, since SwitchIntensity
 * sets onStation to match the new state. The component removes itself on Start when its lights
 * list is empty.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class TrainLights : MonoBehaviour {

	public float stationIntensity;
	public List<Light> lights;
	public GameObject[] Projectors;
	public float tunnelIntensity = 6.4f;
	public bool onStation = false;
	float startIntensity;
	float curIntensity;
	float targetIntensity;

	public void ActiveLights()
	{
		foreach (var a in Projectors)
			a.SetActive(true);
	}

	public void DisableLights()
	{
		foreach (var a in Projectors)
			a.SetActive(false);
	}

	void Start () {
		if (lights.Count <= 0)
		{
			// DestroyImmediate removes the component within the same frame, so its Update never
			// runs.
			DestroyImmediate(this);
		}
	}

	void SwitchIntensity(bool state)
	{
		onStation = state;
	}

	void Update () {
		if (onStation)
		{
			// Train.player must already be set, since it is read every frame.
			if (!Train.player.currentStation)
			{
				ActiveLights();
				SwitchIntensity(false);
			}
		}
		else
		{
			if (Train.player.currentStation)
			{
				DisableLights();
				SwitchIntensity(true);
			}
		}
	}

	IEnumerator LerpIntensity(float targetIntensity)
	{
		float startIntensity = lights[0].intensity;
		float curIntensity = 0;
		while(targetIntensity - curIntensity >	 float.Epsilon)
		{
			curIntensity = Mathf.Lerp(startIntensity, targetIntensity, Time.deltaTime);
			foreach(var light in lights)
			{
				light.intensity = curIntensity;
			}
			yield return null;
		}
	}
}
