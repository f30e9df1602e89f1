/*
 * Front end over one CodecManager shared by an EngineEncoder and an EngineDecoder, so a codec
 * added here applies to both encoding and decoding. Each public encode or decode call resets its
 * worker, runs it, and then dispatches on a Signal1: the JSON string on encodeComplete, the Engine
 * on decodeComplete. The signals are exposed only as untyped objects.
 */
using System;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class JsonEngineCodec : IEngineCodec
{
	private EngineEncoder encoder;

	private EngineDecoder decoder;

	private CodecManager codecManager;

	private Signal1 encodeCompleteSignal;

	private Signal1 decodeCompleteSignal;

	public JsonEngineCodec()
	{
		encodeCompleteSignal = new Signal1(typeof(object));
		decodeCompleteSignal = new Signal1(typeof(Engine));
		codecManager = new CodecManager();
		encoder = new EngineEncoder(codecManager);
		decoder = new EngineDecoder(codecManager);
	}

	public virtual void addCustomCodec(IObjectCodec codec, Type[] types)
	{
		int num = 0;
		Type[] array = types;
		int num2 = array.Length;
		while (num < num2)
		{
			Type type = array[num];
			// Types are registered one by one with the same codec; a type already present makes
			// CodecManager throw, leaving the earlier types of the array registered.
			codecManager.addCustomCodec(codec, type);
			num++;
		}
	}

	[Boo.Lang.DuckTyped]
	public virtual object encodeEngine(Engine engine)
	{
		encoder.reset();
		object obj = encoder.encodeEngine(engine);
		encodeCompleteSignal.dispatch(obj);
		return obj;
	}

	/// <summary>
	/// The GameObject is the engine's entity parent: the decoded entities become its children, and the
	/// engine over them is what decodeComplete is fired with.
	/// </summary>
	public virtual void decodeEngine(object encodedData, GameObject engine)
	{
		// The new Engine snapshots only the children the GameObject already has; EngineDecoder
		// reassigns the parent at its end so the decoded entities are included before the signal
		// fires.
		Engine decodedEngine = new Engine(engine.transform);
		decoder.reset();
		decoder.decodeEngine(encodedData, decodedEngine);
		decodeCompleteSignal.dispatch(decodedEngine);
	}

	public virtual void decodeOverEngine(object encodedData, Engine engine)
	{
		decoder.reset();
		decoder.decodeOverEngine(encodedData as string, engine);
		decodeCompleteSignal.dispatch(engine);
	}

	public virtual object encodeComplete
	{
		[Boo.Lang.DuckTyped]
		get
		{
			return encodeCompleteSignal;
		}
	}

	public virtual object decodeComplete
	{
		[Boo.Lang.DuckTyped]
		get
		{
			return decodeCompleteSignal;
		}
	}
}
