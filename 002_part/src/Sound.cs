/*
 * Holds the game's AudioClips in one MonoBehaviour meant to exist once. Instance() returns the
 * cached component, else one found in the scene, else one added to a new GameObject; Awake keeps
 * the first instance it sees, destroys the GameObject of any other, and fills the clip fields from
 * Resources through init. OnDestroy unloads the same clips through dispose. Lookup by name covers
 * only three clips, and getAudioList maps an array of names through that lookup.
 */
using System;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class Sound : MonoBehaviour
{
	public AudioClip AdvantageReceiver;

	public AudioClip AdvantageReceiverRolandGarros;

	public AudioClip AdvantageServer;

	public AudioClip AdvantageServerRolandGarros;

	public AudioClip All;

	public AudioClip AllRolandGarros;

	public AudioClip Bounce;

	public AudioClip CrowdIntro;

	public AudioClip Cyclops;

	public AudioClip Deuce;

	public AudioClip DeuceRolandGarros;

	public AudioClip Dominated;

	public AudioClip Encourage;

	public AudioClip Fault;

	public AudioClip FaultRolandGarros;

	public AudioClip FemaleGruntLong;

	public AudioClip FemaleGruntServe;

	public AudioClip FemaleGruntShort;

	public AudioClip Fifteen;

	public AudioClip FifteenRolandGarros;

	public AudioClip Flame;

	public AudioClip FlamingBall;

	public AudioClip Forty;

	public AudioClip FortyRolandGarros;

	public AudioClip Game;

	public AudioClip GameRolandGarros;

	public AudioClip GameSetMatch;

	public AudioClip GameSetMatchRolandGarros;

	public AudioClip Hit;

	public AudioClip HitNet;

	public AudioClip Love;

	public AudioClip LoveRolandGarros;

	public AudioClip MaleGruntLong;

	public AudioClip MaleGruntServe;

	public AudioClip MaleGruntShort;

	public AudioClip MatchOver;

	public AudioClip Ohhh;

	public AudioClip Out;

	public AudioClip OutRolandGarros;

	public AudioClip ParkAmbient;

	public AudioClip PointOver;

	public AudioClip Quiet;

	public AudioClip QuietRolandGarros;

	public AudioClip Thirty;

	public AudioClip ThirtyRolandGarros;

	public AudioClip TrainingAmbient1;

	public AudioClip TrainingAmbient2;

	public AudioClip Whoosh;

	/// <summary>
	/// Shared by Instance() and Awake; once the component is destroyed, Unity's overloaded == makes
	/// it compare equal to null, so Instance() searches again.
	/// </summary>
	[NonSerialized]
	private static Sound instance;

	public static Sound Instance()
	{
		// Never returns null: when no Sound exists, one is created.
		if (instance == null)
		{
			// FindObjectOfType skips inactive objects, so a Sound on an inactive GameObject is not
			// found and a new one is made.
			instance = (FindObjectOfType(typeof(Sound)) as Sound);
			if (instance == null)
			{
				GameObject gameObject = new GameObject("StickTennisSound");
				// AddComponent runs Awake at once, while instance is still null, so the new
				// component claims instance and loads its clips before this assignment repeats it.
				instance = gameObject.AddComponent<Sound>();
			}
		}
		return instance;
	}

	public virtual void Awake()
	{
		// Where Instance() already cached this component, Awake skips both branches and still runs
		// init.
		if (instance == null)
		{
			instance = this;
			// The children check is done only by the first instance; it logs and carries on.
			if (base.transform.childCount != 0)
			{
				Debug.LogError(RuntimeServices.op_Addition("You should not attach anything to the Sound object. ", "The Sound will not get destroyed between scene switches and any children will persist as well."));
			}
		}
		else if (instance != this)
		{
			Debug.Log("Discarding unnecessary Sound instance.");
			// The whole GameObject is destroyed, along with any other components on it.
			UnityEngine.Object.Destroy(gameObject);
			// Returning here keeps a duplicate from loading clips.
			return;
		}
		// Here instance is this in both remaining cases, so init runs on the surviving component.
		instance.init();
	}

	private void init()
	{
		// Each load replaces any clip assigned in the inspector; a path with no matching asset
		// under a Resources folder yields null. Flame and ParkAmbient are not loaded here, so they
		// keep their inspector values.
		Dominated = (AudioClip)Resources.Load("Audio/Dominated", typeof(AudioClip));
		TrainingAmbient1 = (AudioClip)Resources.Load("Audio/TrainingAmbient1", typeof(AudioClip));
		TrainingAmbient2 = (AudioClip)Resources.Load("Audio/TrainingAmbient2", typeof(AudioClip));
		Bounce = (AudioClip)Resources.Load("Audio/bounce", typeof(AudioClip));
		Encourage = (AudioClip)Resources.Load("Audio/cwdEncourage", typeof(AudioClip));
		CrowdIntro = (AudioClip)Resources.Load("Audio/cwdIntro", typeof(AudioClip));
		MatchOver = (AudioClip)Resources.Load("Audio/cwdMatchOver", typeof(AudioClip));
		Ohhh = (AudioClip)Resources.Load("Audio/cwdOhhh", typeof(AudioClip));
		PointOver = (AudioClip)Resources.Load("Audio/cwdPoint", typeof(AudioClip));
		Cyclops = (AudioClip)Resources.Load("Audio/cyclops", typeof(AudioClip));
		FemaleGruntLong = (AudioClip)Resources.Load("Audio/female_plrGrunt1", typeof(AudioClip));
		FemaleGruntShort = (AudioClip)Resources.Load("Audio/female_plrGrunt2", typeof(AudioClip));
		FemaleGruntServe = (AudioClip)Resources.Load("Audio/female_plrGruntServe", typeof(AudioClip));
		AdvantageReceiverRolandGarros = (AudioClip)Resources.Load("Audio/fr_umpAdvRcr", typeof(AudioClip));
		AdvantageServerRolandGarros = (AudioClip)Resources.Load("Audio/fr_umpAdvSvr", typeof(AudioClip));
		AllRolandGarros = (AudioClip)Resources.Load("Audio/fr_umpAll", typeof(AudioClip));
		DeuceRolandGarros = (AudioClip)Resources.Load("Audio/fr_umpDeuce", typeof(AudioClip));
		FaultRolandGarros = (AudioClip)Resources.Load("Audio/fr_umpFault", typeof(AudioClip));
		FifteenRolandGarros = (AudioClip)Resources.Load("Audio/fr_umpFifteen_rvr", typeof(AudioClip));
		FlamingBall = (AudioClip)Resources.Load("Audio/FlamingBall", typeof(AudioClip));
		FortyRolandGarros = (AudioClip)Resources.Load("Audio/fr_umpForty_rvr", typeof(AudioClip));
		GameRolandGarros = (AudioClip)Resources.Load("Audio/fr_umpGame", typeof(AudioClip));
		GameSetMatchRolandGarros = (AudioClip)Resources.Load("Audio/fr_umpGameSetMatch", typeof(AudioClip));
		LoveRolandGarros = (AudioClip)Resources.Load("Audio/fr_umpLove_rvr", typeof(AudioClip));
		QuietRolandGarros = (AudioClip)Resources.Load("Audio/fr_umpQuiet", typeof(AudioClip));
		ThirtyRolandGarros = (AudioClip)Resources.Load("Audio/fr_umpThirty_rvr", typeof(AudioClip));
		OutRolandGarros = (AudioClip)Resources.Load("Audio/fr_vceOut", typeof(AudioClip));
		Hit = (AudioClip)Resources.Load("Audio/hitBall2", typeof(AudioClip));
		HitNet = (AudioClip)Resources.Load("Audio/hitNet", typeof(AudioClip));
		MaleGruntLong = (AudioClip)Resources.Load("Audio/plrGrunt1", typeof(AudioClip));
		MaleGruntShort = (AudioClip)Resources.Load("Audio/plrGrunt2", typeof(AudioClip));
		MaleGruntServe = (AudioClip)Resources.Load("Audio/plrGruntServe", typeof(AudioClip));
		AdvantageReceiver = (AudioClip)Resources.Load("Audio/umpAdvRcr", typeof(AudioClip));
		AdvantageServer = (AudioClip)Resources.Load("Audio/umpAdvSvr", typeof(AudioClip));
		All = (AudioClip)Resources.Load("Audio/umpAll", typeof(AudioClip));
		Deuce = (AudioClip)Resources.Load("Audio/umpDeuce", typeof(AudioClip));
		Fault = (AudioClip)Resources.Load("Audio/umpFault", typeof(AudioClip));
		Fifteen = (AudioClip)Resources.Load("Audio/umpFifteen_rvr", typeof(AudioClip));
		Forty = (AudioClip)Resources.Load("Audio/umpForty_rvr", typeof(AudioClip));
		Game = (AudioClip)Resources.Load("Audio/umpGame", typeof(AudioClip));
		GameSetMatch = (AudioClip)Resources.Load("Audio/umpGameSetMatch", typeof(AudioClip));
		Love = (AudioClip)Resources.Load("Audio/umpLove_rvr", typeof(AudioClip));
		Quiet = (AudioClip)Resources.Load("Audio/umpQuiet", typeof(AudioClip));
		Thirty = (AudioClip)Resources.Load("Audio/umpThirty_rvr", typeof(AudioClip));
		Out = (AudioClip)Resources.Load("Audio/vceOut1", typeof(AudioClip));
		Whoosh = (AudioClip)Resources.Load("Audio/whoosh", typeof(AudioClip));
	}

	public virtual void OnDestroy()
	{
		// A discarded duplicate also reaches OnDestroy, so dispose runs on its fields, which its
		// own init never filled.
		dispose();
	}

	public virtual void dispose()
	{
		// Unloads exactly the clips init loads; Flame and ParkAmbient are left alone.
		Resources.UnloadAsset(Dominated);
		Resources.UnloadAsset(TrainingAmbient1);
		Resources.UnloadAsset(TrainingAmbient2);
		Resources.UnloadAsset(Bounce);
		Resources.UnloadAsset(Encourage);
		Resources.UnloadAsset(CrowdIntro);
		Resources.UnloadAsset(MatchOver);
		Resources.UnloadAsset(Ohhh);
		Resources.UnloadAsset(PointOver);
		Resources.UnloadAsset(Cyclops);
		Resources.UnloadAsset(FemaleGruntLong);
		Resources.UnloadAsset(FemaleGruntShort);
		Resources.UnloadAsset(FemaleGruntServe);
		Resources.UnloadAsset(AdvantageReceiverRolandGarros);
		Resources.UnloadAsset(AdvantageServerRolandGarros);
		Resources.UnloadAsset(AllRolandGarros);
		Resources.UnloadAsset(DeuceRolandGarros);
		Resources.UnloadAsset(FaultRolandGarros);
		Resources.UnloadAsset(FlamingBall);
		Resources.UnloadAsset(FifteenRolandGarros);
		Resources.UnloadAsset(FortyRolandGarros);
		Resources.UnloadAsset(GameRolandGarros);
		Resources.UnloadAsset(GameSetMatchRolandGarros);
		Resources.UnloadAsset(LoveRolandGarros);
		Resources.UnloadAsset(QuietRolandGarros);
		Resources.UnloadAsset(ThirtyRolandGarros);
		Resources.UnloadAsset(OutRolandGarros);
		Resources.UnloadAsset(Hit);
		Resources.UnloadAsset(HitNet);
		Resources.UnloadAsset(MaleGruntLong);
		Resources.UnloadAsset(MaleGruntShort);
		Resources.UnloadAsset(MaleGruntServe);
		Resources.UnloadAsset(AdvantageReceiver);
		Resources.UnloadAsset(AdvantageServer);
		Resources.UnloadAsset(All);
		Resources.UnloadAsset(Deuce);
		Resources.UnloadAsset(Fault);
		Resources.UnloadAsset(Fifteen);
		Resources.UnloadAsset(Forty);
		Resources.UnloadAsset(Game);
		Resources.UnloadAsset(GameSetMatch);
		Resources.UnloadAsset(Love);
		Resources.UnloadAsset(Quiet);
		Resources.UnloadAsset(Thirty);
		Resources.UnloadAsset(Out);
		Resources.UnloadAsset(Whoosh);
	}

	public virtual List<AudioClip> getAudioList(string[] audioNames)
	{
		// A null array gives null rather than an empty list.
		List<AudioClip> list = null;
		if (!RuntimeServices.EqualityOperator(audioNames, null))
		{
			list = new List<AudioClip>();
			for (int i = 0; i < audioNames.Length; i++)
			{
				// A name getAudioClip does not know adds null, so the list always has one entry
				// per name.
				list.Add(getAudioClip(audioNames[i]));
			}
		}
		return list;
	}

	public virtual AudioClip getAudioClip(string name)
	{
		string text = name;
		// The string switch is exact and case-sensitive; any other name, including the names of
		// the other clip fields, and a null name fall to default.
		switch (text)
		{
			case "ParkAmbient":
				// ParkAmbient is never loaded by init, so this is the inspector value, or null if
				// none was set.
				return ParkAmbient;
			case "TrainingAmbient2":
				return TrainingAmbient2;
			case "TrainingAmbient1":
				return TrainingAmbient1;
			default:
				return null;
		}
	}
}
