/*
 * Drives the trail renderers of every flaming-ball entity found under the engine's entity parent.
 * init must run before Start, because Start reads that parent and builds one node per entity that
 * carries all four needed components. Each frame, Update can swap a node's current and previous
 * trail pairs on request. It mirrors a change of the trail flag onto the display, then shows
 * either the on or the off trail to match the flame flag, keeping the position on the ball.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


[System.Serializable]
public class FlameTrailSystem : MonoBehaviour
{
	/// <summary>
	/// Filled once in Start, only with entities that had display, pause, ball-wrapper and position
	/// components.
	/// </summary>
	public List<FlameTrailNode> nodeList = new List<FlameTrailNode>();
	private Engine engine;

	private TrailRenderer
	currentFlameOff;
	TrailRenderer
	currentFlameOn;

	private FlameTrailNode node;

	public virtual void  init(Engine engine){this.engine=engine;}

	public virtual void  Start ()
	{
		FlameTrail[] nodes=this.engine.entityParent.GetComponentsInChildren<FlameTrail>();
		for(var i=0;i<nodes.Length;i++)
		{
			FlameTrail node=nodes[i];
			STDisplay display=node.GetComponent<STDisplay>();
			Pause pause=node.GetComponent<Pause>();
			BallEntityWrapper ballWrapper=node.GetComponent<BallEntityWrapper>();
			Position position=node.GetComponent<Position>();
			if(display!=null && pause!=null && ballWrapper!=null && position!=null)
			{
				nodeList.Add(new FlameTrailNode(node,display,pause,ballWrapper,position));
			}
		}
	}

	public virtual void  Update ()
	{
		float time=UnityEngine.Time.deltaTime*STCommon.frameRateMulitipler;
		for (int i=0; i<nodeList.Count; i++) {
			node=nodeList[i];
			// On reEnable the current pair is hidden and the previous pair shown, then the pairs
			// trade places. The old current pair becomes the hidden last pair, the old last pair
			// becomes current, and the position jumps to the ball so the new trail starts there.
			if(node.flame.reEnable)
			{
				DisableTrail(node.flame.currentFlameOn);
				DisableTrail(node.flame.currentFlameOff);
				EnableTrail(node.flame.lastFlameOn);
				EnableTrail(node.flame.lastFlameOff);
				TrailRenderer swap=node.flame.lastFlameOff;
				node.flame.lastFlameOff=node.flame.currentFlameOff;
				node.flame.currentFlameOff=swap;
				swap=node.flame.lastFlameOn;
				node.flame.lastFlameOn=node.flame.currentFlameOn;
				node.flame.currentFlameOn=swap;
				node.position.point.assign(node.ballWrapper.position);
				node.flame.reEnable=false;
			}
			currentFlameOff=node.flame.currentFlameOff;
			currentFlameOn=node.flame.currentFlameOn;

			if(node.pause.paused){return;}
			// A change of trailOn is handled on its own before any trail is drawn. Turning on
			// clears locationSet, so the following frame only sets that flag, and trails appear
			// one frame after that.
			if(node.flame.trailOn!=node.display.visible)
			{
				if(node.flame.trailOn)
				{
					node.flame.locationSet=false;
					node.display.visible=true;
				}
				else
				{
					node.display.visible=false;
					DisableTrail(currentFlameOff);
					DisableTrail(currentFlameOn);
				}
				break;
			}
			if(node.flame.trailOn)
			{
				if(!node.flame.locationSet)
				{
					node.flame.locationSet=true;
					break;
				}
				else
				{
					node.position.point.assign(node.ballWrapper.position);
					if(node.flame.flameOn)
					{
						DisableTrail(currentFlameOff);
						EnableTrail(currentFlameOn);
					}
					else
					{
						DisableTrail(currentFlameOn);
						EnableTrail(currentFlameOff);
					}
				}
			}
			else
			{
				DisableTrail(currentFlameOff);
				DisableTrail(currentFlameOn);
			}
		}
	}

	/// <summary>
	/// An active trail keeps 0.2 seconds of points; DisableTrail sets time to 0 as well as
	/// deactivating the object.
	/// </summary>
	private void  EnableTrail(TrailRenderer trail)
	{
		trail.gameObject.SetActive (true);
		trail.time=0.2f;
	}

	private void  DisableTrail(TrailRenderer trail)
	{
		trail.gameObject.SetActive (false);
		trail.time=0;
	}

}
