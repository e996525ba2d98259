/*
 * Runs the opening cutscene of a level. The start camera shows while the game UI and lenses are
 * off, and the first four CheckTumbler presses step through sounds, tweens and the cabin light.
 * The fourth press schedules PreGo, which shows Panels and calls Go. Go swaps to the cut cameras
 * and schedules LenseOn, ChangeCam and End on fixed delays. End restores MainCam and the UI and
 * destroys this object, either on its timer or early from Update, while SkipCut reaches Go
 * directly with all the step sounds at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MirzaBeig.VFX;
using UnityEngine.UI;

public class StartCutScene : MonoBehaviour
{
	/// <summary>
	/// Assigned in Start, not Awake, so it is set only once this object has started.
	/// </summary>
	public static StartCutScene Instance;
	public GameObject StartCamera;
	public GameObject MainCam;
	public GameObject[] CamsCut;
	public GameObject[] Panels;
	public GameObject Lenses;
	public TweenPosition[] tP;
	public TweenPosition shakeCam;
	public Renderer[] modelTrain;

	public AnimatedLight animLight;
	public Light lightCabine;
	private float duration = 1.0f;
	public AudioSource powerLoop;
	/// <summary>
	/// Counts tumbler steps: values 0 to 3 pick the CheckTumbler case, and PreGo raises it to 4,
	/// which arms the throttle check in Update.
	/// </summary>
	public int operation;

	void Awake()
	{
	}

	private Shader lightSh;
	private Shader nonLightSh;

	void Start()
	{
		Instance = this;

		GameController.Instance.offUI();
		Lenses.SetActive(false);
		StartCamera.SetActive(true);
		
		SoundPlayer.Instance.Play("doorclose", 1f);
	}

	/// <summary>
	/// Runs one second after the fourth tumbler step; operation is raised only after Go, so the
	/// throttle shortcut arms once End is already scheduled.
	/// </summary>
	void PreGo()
	{
		foreach (GameObject go in Panels)
		{
			go.SetActive(true);
		}
		Go();
		operation++;
	}

	/// <summary>
	/// Each press runs only the step for the current `operation`; case 3 does not increment, so
	/// PreGo does it after its one-second delay, letting Update see `operation &gt; 3`.
	/// </summary>
	public void CheckTumbler()
	{
		SoundPlayer.Instance.Play("tumbler", 1f);
		switch (operation)
		{
			case 0:
				Invoke("ShakeCam", 0.3f);
				tP[0].PlayForward();
				operation++;
				break;
			case 1:
				animLight.enabled = false;
				StartCoroutine("LerpLight");
				tP[1].PlayForward();
				operation++;
				break;
			case 2:
				SoundPlayer.Instance.Play("indicators", 1f);
				tP[2].PlayForward();
				operation++;
				break;
			case 3:
				SoundPlayer.Instance.Play("train_pneumo", 1f);
				tP[3].PlayForward();
				EndGameNextButton.Instance.tutor = false;
				EndGameNextButton.Instance.OffSkip();
				Tumbler.Instance.Reset();
				Invoke("PreGo", 1f);
				break;
		}
	}

	void ShakeCam()
	{
		SoundPlayer.Instance.Play("startengine", 1f);
		powerLoop.Play();
		shakeCam.PlayForward();
	}

	void Update()
	{
		// Once PreGo has run after the fourth switch, pushing the throttle past 0.1 ends the cut at once;
		// the pending End invoke is cancelled so it cannot run after this object is destroyed.
		if (operation > 3)
		{
			if (TrainUserControls.Instance.vertical > 0.1f)
			{
				CancelInvoke("End");
				End();
			}
		}
	}

	public void Go()
	{
		// Both light components are destroyed, not disabled, so this script cannot switch the
		// cabin lighting back on afterwards.
		Destroy(animLight);
		Destroy(lightCabine);

		StartCamera.SetActive(false);
		MainCam.SetActive(false);
		CamsCut[0].SetActive(true);

		// Timeline after Go: lenses at 1.5 s, second cut camera at 3 s, end at 7 s; Update may
		// cancel End and run it sooner.
		Invoke("LenseOn", 1.5f);
		Invoke("ChangeCam", 3f);
		Invoke("End", 7.0f);
	}

	void LenseOn()
	{
		Lenses.SetActive(true);
	}

	void ChangeCam()
	{
		CamsCut[0].SetActive(false);
		// The second cut camera is shown only while MainCam is still off, so if MainCam was turned
		// back on meanwhile the cut does not take over again.
		if (!MainCam.activeSelf)
		CamsCut[1].SetActive(true);
	}

	void End()
	{
		// Every cut camera is switched off, so End works whether it runs before or after
		// ChangeCam.
		foreach (GameObject go in CamsCut)
		{
			go.SetActive(false);
		}
		MainCam.SetActive(true);
		GameController.Instance.onUI();
		Destroy(gameObject);
	}

	/// <summary>
	/// Ramps cabin light intensity from its current value to 3 over duration seconds; with duration
	/// 1 and 0.25 s elapsed, t is 1 - 0.75 = 0.25, so intensity is a quarter of the way to 3. The
	/// loop stops once Time.time passes end, so the last frame may leave it just short of 3.
	/// </summary>
	IEnumerator LerpLight()
	{
		float end = Time.time + duration;
		float target = 3.0f;
		float startNum = lightCabine.intensity;
		while (Time.time < end)
		{
			float t = (end - Time.time) / duration;
			t = 1.0f - t;
			lightCabine.intensity = Mathf.Lerp(startNum, target, t);
			yield return null;
		}
	}

	/// <summary>
	/// Plays all the step sounds together, shows Panels and calls Go, but leaves operation
	/// unchanged, so the throttle exit in Update fires only if operation was already above 3.
	/// </summary>
	public void SkipCut()
	{
		SoundPlayer.Instance.Play("startengine", 1f);
		powerLoop.Play();
		SoundPlayer.Instance.Play("indicators", 1f);
		SoundPlayer.Instance.Play("train_pneumo", 1f);
		foreach (GameObject go in Panels)
		{
			go.SetActive(true);
		}
		Go();
	}
}
