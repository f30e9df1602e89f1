/*
 * Moves running players toward a target at their run speed and picks a directional running
 * animation from each step. init must run before Start, which collects every Running under the
 * engine's entity parent that also has animation, position, player, config and pause components.
 * Each frame, an unpaused running node within 0.01 of its target plays the wait label. Any other
 * running node steps toward the target, snaps onto it if the step would pass it, and is clamped to
 * the player's bounds.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[System.Serializable]

public class RunningSystem : MonoBehaviour
{

    public List<RunningNode> nodeList;

    private Engine engine;
    private Vector3d movement;
    private Vector3d toTarget;
    private RunningNode node;
    /// <summary>
    /// slope is about 2.857 and slopeInverse 0.35. The lines y = ±slope·x and y = ±slopeInverse·x
    /// split the plane into the eight sectors tested by getAnimationLabel.
    /// </summary>
    private readonly double slope;
    private readonly double slopeInverse;

    public RunningSystem()
    {
        movement = new Vector3d ();
        toTarget = new Vector3d ();

        // These are used in converting the movement vector to animation labels
        slope = 4 / 1.4f;
        slopeInverse = 1 / slope;

        nodeList = new List<RunningNode>();
    }

    public virtual void init (Engine engine)
    {
        this.engine = engine;
    }
 
    public virtual void Start ()
    {
        foreach (Running nodeGameObject in engine.entityParent.GetComponentsInChildren<Running>())
        {
            PlayerAnimation animation = nodeGameObject.GetComponent<PlayerAnimation> ();
            Position position = nodeGameObject.GetComponent<Position> ();
            Player player = nodeGameObject.GetComponent<Player> ();
            PlayerConfigComponent config = nodeGameObject.GetComponent <PlayerConfigComponent> ();
            Pause pause = nodeGameObject.GetComponent <Pause> ();

            if( animation && position && player && config && pause)
            {
                nodeList.Add (new RunningNode (nodeGameObject, animation, position, player, config.playerConfig, pause));
            }
        }
    }
     
    public virtual void Update ()
    {
        for (int i = 0; i < nodeList.Count; i++)
        {
            float time = Time.deltaTime;
            node = nodeList [i];
          
            if( node.pause.paused )
            {
                continue;
            }

            if (!node.runner.isRunning )
            {
                continue;
            }

            // A node that has arrived keeps isRunning set and only switches to the wait label.
            if (!node.position.point.nearTo(node.runner.target, 0.01f))
                moveTowardsTarget(node, time);
            else
                node.animation.label = node.animation.waitLabel;

        }      
        
    }

    /// <summary>
    /// Picks a label by testing y against the four sector lines in order, so the first match wins
    /// on a shared boundary. Example: x 1, y 1 lies between 0.35 and 2.857, giving
    /// runRightDiagonal; x 0 with y 1 falls through to runBackward, and x 0 with y -1 gives
    /// runForward.
    /// </summary>
    private string getAnimationLabel(double x, double y){
        double xSlope = slope * x;
        double xSlopeInverse = slopeInverse * x;
        string label = null;

        if(y >= xSlopeInverse && y <= xSlope || y <= -xSlopeInverse && y >= -xSlope)
            label = "runRightDiagonal";
        else if(y >= -xSlopeInverse && y <= -xSlope || y <= xSlopeInverse && y >= xSlope)
            label = "runLeftDiagonal";
        else if(y >= xSlope && y >= -xSlope)
            label = "runBackward";
        else if(y <= xSlope && y <= -xSlope)
            label = "runForward";
        else if(y <= -xSlopeInverse && y >= xSlopeInverse)
            label = "runRight";
        else if(y <= xSlopeInverse && y >= -xSlopeInverse)
            label = "runLeft";

        return label;
    }
    
    private void moveTowardsTarget (RunningNode node, double time)
    {
        
        double runSpeed = node.skills.runSpeed;

        Point3d position = node.position.point;
        Point3d target = node.runner.target;

        position.vectorTo (target, movement);

        // The step length is runSpeed times the unscaled frame time, so runSpeed is in units per
        // second.
        movement.normalize ().scaleBy (runSpeed * time);

        // Multiplying by courtSide mirrors the step for players at either end, so both get the
        // same labels for the same run relative to their side.
        node.animation.label = getAnimationLabel (movement.x * node.player.courtSide, movement.y * node.player.courtSide);

        position.incrementBy (movement);

        position.vectorTo (target, toTarget);

        // After the step, a negative dot product means the target now lies behind the step, so it
        // was overshot. Example: a target 0.5 away and a 0.8 step leave it 0.3 behind, and the
        // position snaps onto it.
        if (movement.dotProduct (toTarget) < 0)
        {
            position.x = target.x;
            position.y = target.y;
            position.z = target.z;
        }
 
 


        // keep within the bounds
        if (position.x < node.player.bounds.left)
            position.x = node.player.bounds.left;
        else if (position.x > node.player.bounds.right)
            position.x = node.player.bounds.right;
        
        // Here top acts as the lower y limit and bottom as the upper one.
        if (position.y < node.player.bounds.top)
            position.y = node.player.bounds.top;
        else if (position.y > node.player.bounds.bottom)
            position.y = node.player.bounds.bottom;       
    }
}
