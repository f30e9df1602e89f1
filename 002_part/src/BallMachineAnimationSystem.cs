/*
 * Picks a facing sprite for each ball machine every frame, based on where its hitting target lies
 * across the court. init must supply the engine before Start runs, because Start looks for ball
 * machines under the engine's entity parent. Start keeps only machines that also carry hitting,
 * events, display and pause components, and Update then walks those nodes.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

[Serializable]
public class BallMachineAnimationSystem : MonoBehaviour
{
  private Engine engine;
  public List<BallMachineAnimationNode> nodeList;

  public BallMachineAnimationSystem() : base()
  {
    this.nodeList = new List<BallMachineAnimationNode>();
  }

  //UNITY FUNCTIONS

  public virtual void init(Engine engine)
  {
    this.engine = engine;
  }
  
  public virtual void Start()
  {
    BallMachine[] ballMachineList = (engine.entityParent as Component).GetComponentsInChildren<BallMachine>();
    for (int i = 0; i < ballMachineList.Length; i++)
    {
      BallMachine ballMachine = ballMachineList[i];
      Hitting hitting = ballMachine.GetComponent(typeof(Hitting)) as Hitting;
      PlayerEvents events = ballMachine.GetComponent(typeof(PlayerEvents)) as PlayerEvents;
      STDisplay display = ballMachine.GetComponent(typeof(STDisplay)) as STDisplay;
      Pause pause = ballMachine.GetComponent(typeof(Pause)) as Pause;
      // Unity components test as false when absent, so a machine missing any of these four never
      // gets a node and is never animated.
      if (hitting && events && display && pause)
        nodeList.Add(new BallMachineAnimationNode(ballMachine, hitting, events, display, pause));
    }
  }

  public virtual void Update()
  {
    BallMachineAnimationNode node = null;
    for (int i = 0; i < nodeList.Count; i++)
    {
      node = nodeList[i];
      // A paused machine keeps whatever sprite it showed last.
      if (node.pause.paused)
          continue;

      //logic to animate the ball machine here
      if(node.hitting.target.x > GameSize.courtWidthHalf/2) (node.display.displayObject.GetComponent(typeof(tk2dSprite)) as tk2dSprite).SetSprite("machine_tall_right");
      else if(node.hitting.target.x < -GameSize.courtWidthHalf/2) (node.display.displayObject.GetComponent(typeof(tk2dSprite)) as tk2dSprite).SetSprite("machine_tall_left");
      else (node.display.displayObject.GetComponent(typeof(tk2dSprite)) as tk2dSprite).SetSprite("machine_tall_front");


    }
  }
}
