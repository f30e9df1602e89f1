/*
 * Recycles listener nodes through a free list that is linked by previous. Nodes removed outside a
 * dispatch go straight onto the free list through dispose. Nodes removed during a dispatch are
 * parked by cache, which keeps next so the running loop can still step past them. releaseCache
 * moves the parked nodes over once the dispatch ends.
 */
using System;

[Serializable]
public class ListenerNodePool
{
	private ListenerNode tail;
	private ListenerNode cacheTail;

	// getter

	internal virtual ListenerNode Get()
	{
		ListenerNode node;
		// Takes the most recently freed node, or allocates a new one when the free list is empty.
		if(this.tail != null)
		{
			node = this.tail;
			this.tail = this.tail.previous;
			node.previous = null;
		}
		else
		{
			node = new ListenerNode();
		}
		
		return node;
	}

	// disposer

	internal virtual void dispose(ListenerNode node)
	{
		node.listener = null;
		node.once = false;
		node.next = null;
		node.previous = this.tail;
		this.tail = node;
	}

	internal virtual void cache(ListenerNode node)
	{
		node.listener = null;
		node.once = false;
		node.previous = this.cacheTail;
		this.cacheTail = node;
	}

	internal virtual void releaseCache()
	{
		ListenerNode item;
		while(this.cacheTail != null)
		{
			item = this.cacheTail;
			this.cacheTail = this.cacheTail.previous;

			item.next = null;
			item.previous = this.tail;
			this.tail = item;
		}
	}
}
