/*
 * Saves a reference to an entity as that entity's GameObject name, and on load points an
 * IEntityWrapper at the entity with that name. The lookup is deferred: decoding queues an
 * EntityResolver on the engine codec's decodeComplete signal. The resolver sets the wrapper's
 * entity when that signal fires with the Engine.
 */
using Boo.Lang.Runtime;
using LitJson;
using System;
using UnityEngine;
using UnityScript.Lang;

#pragma warning disable 1591

[Serializable]
public class EntityWrapperObjectCodec : IObjectCodec
{
    private IEngineCodec engineCodec;

    public EntityWrapperObjectCodec(IEngineCodec engineCodec)
    {
        this.engineCodec = engineCodec;
    }

    public virtual object encode(object @object, CodecManager codecManager, JsonWriter jsonWriter)
    {
        // The object must be a Component. A missing name is logged, but the empty name is still
        // written, and decoding skips empty names.
        string s = (@object as Component).gameObject.name;
        if (string.IsNullOrEmpty(s))
            Debug.LogException(new Exception("Entity doesn't have a name. To encode an entity as a property that entity must be named."));
        jsonWriter.WriteObjectStart();
        jsonWriter.WriteKeyValue("type", @object.GetType().ToString());
        jsonWriter.WriteKeyValue("entity", s);
        jsonWriter.WriteObjectEnd();
        return null;
    }

    public virtual void decodeIntoObject(object target, JsonData @object, CodecManager codecManager)
    {
        EntityWrapperObjectCodec.DecodeState state = new EntityWrapperObjectCodec.DecodeState();
        state.wrapper = target as IEntityWrapper;
        if (state.wrapper == null || state.wrapper.Equals(null))
            return;
        state.entityName = (string)(@object["entity"]);
        // With an empty name nothing is queued, so the wrapper keeps its current entity. Otherwise
        // the resolver is registered with addOnce and runs only when decodeComplete fires, not
        // during this call.
        if (!string.IsNullOrEmpty(state.entityName))
            ((Signal1)engineCodec.decodeComplete).addOnce(new EngineCallable(new EntityResolver(state).Invoke));
    }

    public virtual void decodeIntoProperty(object parent, string property, JsonData @object, CodecManager codecManager)
    {
        decodeIntoObject(parent.GetType().GetField(property).GetValue(parent), @object, codecManager);
    }

    /// <summary>
    /// Carries the wrapper and the entity name from decodeIntoObject to the resolver that runs
    /// later.
    /// </summary>
    [Serializable]
    internal class DecodeState
    {
        internal IEntityWrapper wrapper;
        internal string entityName;

        public DecodeState()
        {
        }
    }

    [Serializable]
    internal class EntityResolver
    {
        internal EntityWrapperObjectCodec.DecodeState state;

        public EntityResolver(EntityWrapperObjectCodec.DecodeState state)
        {
            this.state = state;
        }

        public void Invoke(Engine engine)
        {
            // A name not found in the engine leaves the wrapper as it is, as the decoder skips such entities.
            Transform entityByName = engine.getEntityByName(state.entityName);
            if (entityByName) state.wrapper.entity = entityByName.gameObject;
        }
    }
}
