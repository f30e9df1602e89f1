/*
 * Serves as the base for screen views. Awake runs prepare, logs how long it took and disables the
 * component, so a view stays idle until it is enabled. OnEnable then calls start, and OnDisable
 * calls stop. start registers the view in a static list shared by all views and hooks up the back
 * button. Update turns Escape, Left Arrow or a flagged back-button click into handleBackButton.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
[Serializable]
public class ViewContainer : MonoBehaviour
{
	/// <summary>
	/// Shared by every ViewContainer; start adds each view and stop removes it.
	/// </summary>
	[NonSerialized]
	private static List<ViewContainer> views = new List<ViewContainer>();

	private bool backButtonPressed;

	private bool listenForBackButton;

	public tk2dUIItem backButton;

	public tk2dUIToggleButton soundToggleButton;

	public bool prepared;

	private DynamicBackground dynamicBackground;

	private bool startCalled;

	protected App app;

	public Stopwatch w;

	public ViewContainer()
	{
		listenForBackButton = true;
	}

	public virtual void Awake()
	{
		startCalled = false;
		w = new Stopwatch();
		w.Reset();
		w.Start();
		prepare();
		w.Stop();
		UnityEngine.Debug.Log((Application.loadedLevelName + " prepared Time : ") + w.Elapsed);
		// Because of this, OnEnable, and with it start, runs only when the view is enabled later.
		base.enabled = false;
	}

	public virtual void OnEnable()
	{
		start();
		startCalled = true;
	}

	/// <summary>
	/// stop runs only after start has run once, so disabling a view that was never started
	/// unregisters and unhooks nothing.
	/// </summary>
	public virtual void OnDisable()
	{
		if (startCalled)
		{
			stop();
		}
	}

	public virtual void Update()
	{
		// The click handler only sets backButtonPressed, and the back action runs here in Update.
		// Clearing the flag first makes one click trigger handleBackButton once.
		if (listenForBackButton && (Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.Escape) || backButtonPressed))
		{
			backButtonPressed = false;
			handleBackButton();
		}
	}

	public virtual void OnDestroy()
	{
	}

	public virtual void handleBackButton()
	{
	}

	/// <summary>
	/// Finds the shared back and sound buttons by object name; subclasses may reset prepared after
	/// this sets it.
	/// </summary>
	public virtual void prepare()
	{
		app = App.Instance();
		dynamicBackground = DynamicBackground.Instance();
		backButton = (tk2dUIItem)STUtils.FindComponentIfObjectNotNull("BackButton", typeof(tk2dUIItem));
		soundToggleButton = (tk2dUIToggleButton)STUtils.FindComponentIfObjectNotNull("SoundButton", typeof(tk2dUIToggleButton));
		prepared = true;
	}

	/// <summary>
	/// Changes only the local z of this object and keeps x and y.
	/// </summary>
	public virtual void setDepth(float depth)
	{
		float num = depth;
		Vector3 vector = gameObject.transform.localPosition;
		float z;
		vector.z = z = num;
		Vector3 vector2;
		gameObject.transform.localPosition = vector2 = vector;
	}

	public virtual void soundOff()
	{
	}

	public virtual void start()
	{
		views.Add(this);
		listenForBackButton = true;
		if ((bool)backButton)
		{
			backButton.OnClick = (Action)Delegate.Combine(backButton.OnClick, new Action(onBackButtonPress));
		}
	}

	public virtual void stop()
	{
		listenForBackButton = false;
		views.Remove(this);
		if ((bool)backButton)
		{
			backButton.OnClick = (Action)Delegate.Remove(backButton.OnClick, new Action(onBackButtonPress));
		}
	}

	public virtual void enterBackground()
	{
	}

	public virtual void returnFromBackground()
	{
	}

	protected virtual void setBackgroundColour(Color colour)
	{
		dynamicBackground.setBackgroundColour(colour);
	}

	protected virtual void hideBackground()
	{
		dynamicBackground.hide();
	}

	protected virtual void showBackground()
	{
		dynamicBackground.show();
	}

	public virtual void dispose()
	{
	}

	private void toggleSound()
	{
	}

	private void onBackButtonPress()
	{
		backButtonPressed = true;
	}

	/// <summary>
	/// Shows an upsell when the lose count is positive and even, or the win count is positive and a
	/// multiple of 5. For example, 4 losses or 10 wins shows one, while 0 losses and 3 wins does
	/// not.
	/// </summary>
	protected virtual void checkForUpsellPopups()
	{
		double num = app.storeManager.settingsStore.retrieve("matchLoseCount");
		double num2 = app.storeManager.settingsStore.retrieve("matchWinCount");
		if ((!(num <= 0.0) && num % 2.0 == 0.0) || (!(num2 <= 0.0) && num2 % 5.0 == 0.0))
		{
			// Integer Random.Range excludes the maximum, so this yields 1 or 2, an even choice
			// between the racquet and shoe upsells.
			int num3 = UnityEngine.Random.Range(1, 3);
			object type;
			if (num3 == 1)
			{
				type = UpsellBase.UpsellType.Racquet;
			}
			else
			{
				type = UpsellBase.UpsellType.Shoe;
			}
			UpsellBase.create((UpsellBase.UpsellType)type);
		}
	}
}
