/*
 * Serializable data holders for an encoded engine: arrays of entities and components, each entity
 * with a name and a uint array, each component with a uint id, property values and a name; the
 * constructors only assign their arguments.
 */
using System;

[Serializable]
public class EncodedEngine
{
	public EncodedEntity[] entities;

	public EncodedComponent[] components;
}
[Serializable]
public class EncodedEntity
{
	public string name;

	public uint[] components;

	public EncodedEntity(string name, uint[] components)
	{
		this.name = name;
		this.components = components;
	}
}
[Serializable]
public class EncodedComponent
{
	public uint id;

	public object[] properties;

	public string name;

	public EncodedComponent(uint id, object[] properties, string name)
	{
		this.id = id;
		this.properties = properties;
		this.name = name;
	}
}
