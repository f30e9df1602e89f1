using System;
using UnityEngine;

/// <summary>
/// Turns an engine's entities and their components into stored data and back (the Ash framework's
/// engine codec). encodeComplete and decodeComplete are Signal1s, fired with the encoded data and
/// with the decoded engine.
/// </summary>
public interface IEngineCodec
{
	object encodeEngine(Engine engine);

	void decodeEngine(object encodedData, GameObject engine);

	void decodeOverEngine(object encodedData, Engine engine);

	void addCustomCodec(IObjectCodec codec, Type[] types);

	object encodeComplete { get; }

	object decodeComplete { get; }
}
