using System;
using Boo.Lang;

/// <summary>
/// Signal with no arguments.
/// </summary>
[Serializable]
public class Signal0 : SignalBase
{
	public Signal0() : base(){
	}
	
	public virtual void dispatch(){
		this.startDispatch();
		ListenerNode node = null;
		node = this.head;
		for(; node != null; node = node.next)
		{
			node.listener.Call(new object[0]);
			
			// Removal during dispatch caches the node, leaving next intact so the loop goes on.
			if(node.once)
			{
				this.remove(node.listener);
			}
		}
		
		this.endDispatch();
	}
}
