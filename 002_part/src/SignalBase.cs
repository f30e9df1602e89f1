/*
 * Keeps a signal's listeners in a doubly linked list of pooled nodes, plus a dictionary from each
 * listener to its node for duplicate checks and removal. Subclasses wrap their dispatch loop in
 * startDispatch and endDispatch. Nodes added in between go to a pending list that endDispatch
 * appends, so they are not called by the dispatch that added them. Nodes removed in between are
 * cached rather than reset, so the loop can still follow next.
 */
using System;
using System.Collections.Generic;
using Boo.Lang;

[Serializable]
public class SignalBase
{
	internal ListenerNode head, tail;
	
	/// <summary>
	/// Keyed by listener equality, so one listener maps to at most one node across the main and
	/// pending lists.
	/// </summary>
	private Dictionary<ICallable,ListenerNode> nodes;
	private ListenerNodePool listenerNodePool;
	

	private ListenerNode toAddHead, toAddTail;
	/// <summary>
	/// True only between startDispatch and endDispatch; it decides where addNode links a node and
	/// how remove frees it.
	/// </summary>
	private bool dispatching;
	private int _numListeners;

	public SignalBase()
	{
		this.nodes = new Dictionary<ICallable,ListenerNode>();
		this.listenerNodePool = new ListenerNodePool();
	}

	protected virtual void startDispatch()
	{
		dispatching = true;
	}
	
	protected virtual void endDispatch()
	{
		dispatching = false;
		
		if(this.toAddHead != null)
		{
			// Pending nodes go after the current tail, keeping joining order: with A and B joined
			// and C added mid-dispatch, the list becomes A, B, C.
			if(this.head == null)
			{
				this.head = this.toAddHead;
				this.tail = this.toAddTail;
			}
			else
			{
				this.tail.next = this.toAddHead;
				this.toAddHead.previous = this.tail;
				this.tail = this.toAddTail;
			}
			
			this.toAddHead = null;
			this.toAddTail = null;
		}
		
		// Only now do nodes removed during the dispatch return to the free list.
		this.listenerNodePool.releaseCache();
	}

	public virtual int numListeners
	{
		get
		{
			return this._numListeners;
		}
	}

	// adding

	public virtual SignalBase add(ICallable listener)
	{
		if(this.nodes.ContainsKey(listener))
		{
			// A listener already joined, through add or addOnce, returns null and keeps its first
			// once flag.
			return null;
		}
		
		ListenerNode node = this.listenerNodePool.Get();
		node.listener = listener;
		this.nodes.Add(listener, node);
		
		this.addNode(node);
		
		return this;
	}

	public virtual SignalBase addOnce(ICallable listener)
	{
		if(this.nodes.ContainsKey(listener))
		{
			return null;
		}
		
		ListenerNode node = this.listenerNodePool.Get();
		node.listener = listener;
		node.once = true;
		this.nodes[listener] = node;
		
		this.addNode(node);
		
		return this;
	}
	
	protected virtual void addNode(ListenerNode node)
	{
		if(this.dispatching)
		{
			if(this.toAddHead == null)
			{ 
				this.toAddHead = this.toAddTail = node;
			}
			else
			{
				this.toAddTail.next = node;
				node.previous = this.toAddTail;
				this.toAddTail = node;
			}
		}
		else
		{
			if(this.head == null)
			{ 
				this.head = this.tail = node;
			}
			else
			{
				this.tail.next = node;
				node.previous = this.tail;
				this.tail = node;
			}
		}
		
		// The count includes pending nodes.
		this._numListeners ++;
	}

	/// <summary>
	/// Method groups and lambdas join as a CallableDelegate, whose equality lets a later remove with
	/// the same method find the listener.
	/// </summary>
	public virtual SignalBase add(Delegate listener)
	{
		return this.add(new CallableDelegate(listener));
	}

	public virtual SignalBase addOnce(Delegate listener)
	{
		return this.addOnce(new CallableDelegate(listener));
	}

	public virtual SignalBase @remove(Delegate listener)
	{
		return listener == null ? null : this.remove(new CallableDelegate(listener));
	}

	// remove
	
	public virtual SignalBase @remove(ICallable listener)
	{
		// A null or unknown listener returns null and changes nothing.
		if(listener == null || !this.nodes.ContainsKey(listener))
		{
			return null;
		}
		
		ListenerNode node = (ListenerNode)this.nodes[listener];
		if(node != null)
		{
			// These checks cover a node at either end of the main or the pending list; relinking
			// its neighbours below then closes the gap.
			if(this.head == node){
				this.head = this.head.next;
			}
			if(this.tail == node){
				this.tail = this.tail.previous;
			}
			if(this.toAddHead == node){
				this.toAddHead = this.toAddHead.next;
			}
			if(this.toAddTail == node){
				this.toAddTail = this.toAddTail.previous;
			}
			if(node.previous != null){
				node.previous.next = node.next;
			}
			if(node.next != null){
				node.next.previous = node.previous;
			}
			
			this.nodes.Remove(listener);
			
			// During a dispatch the node keeps next so the calling loop can carry on; dispose
			// would clear it.
			if(this.dispatching){
				this.listenerNodePool.cache(node);
			}else{
				this.listenerNodePool.dispose(node);
			}

		    this._numListeners --;
		}
		
		return this;
	}
	
	public virtual SignalBase removeAll()
	{
		ListenerNode node;
		// Disposed nodes lose next, so a removeAll called from a listener ends the current
		// dispatch after that listener.
		while(this.head != null) 
		{
			node = head;
			this.head = this.head.next;
			this.nodes.Remove(node.listener);
			this.listenerNodePool.dispose(node);
			node.previous = node.next=null;
		}
		this.tail = this.toAddHead = this.toAddTail = null;
		this._numListeners = 0;
		
		return this;
	}
}
