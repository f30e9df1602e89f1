/*
 * Projects each entity's world position onto the screen every frame and moves its display object,
 * and an optional shadow, to match. init must run before Start, which collects every STDisplay
 * under the engine's entity parent that has a Position. Update copies the visible flag onto the
 * active state of the display and the shadow. It projects through CameraSetup, divides by pixels
 * per meter to get scene units, flips the screen y, and then uses the world y as the z value for
 * layering. The shadow is projected at ground height and shrinks as the object rises.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[System.Serializable]

public class RenderSystem : MonoBehaviour
{
 
    public List<RenderNode> nodeList;
    public RenderNode node;

    public double time;
    public Point3d position;
    /// <summary>
    /// Scratch points are allocated once in the constructor and reused for every projection in
    /// Update.
    /// </summary>
    private Point3d screenPosition;
    private Point3d shadowPosition;

    public GameObject display;
    public GameObject shadow;

    private Engine engine;
    private double pixelsPerMeter;

    public RenderSystem()
    {
        screenPosition = new Point3d ();
        shadowPosition = new Point3d ();
        nodeList = new List<RenderNode>();
    }

    public virtual void init (Engine engine)
    {
        this.engine = engine;
    }



    public virtual void Start ()
    {

        pixelsPerMeter = ScreenSize.ppm;

        foreach (STDisplay nodeGameObject in engine.entityParent.GetComponentsInChildren<STDisplay> ())
        {
            Position position = nodeGameObject.GetComponent<Position> ();

            if (position)
                nodeList.Add (new RenderNode (nodeGameObject, position));

        }
    }
 
    public virtual void Update ()
    {
        time = Time.deltaTime * STCommon.frameRateMulitipler;
         
        for (int i = 0; i < nodeList.Count; i++)
        {
            node = nodeList [i];
 
            display = node.display.displayObject;
            shadow = node.display.shadow;
            position = node.position.point;

            // SetActive is called only when the flag differs from the current state, so nothing is
            // toggled in frames where it is unchanged.
            if (node.display.visible != display.activeInHierarchy)
            {
                display.SetActive (node.display.visible);

                if (shadow)
                    shadow.SetActive (node.display.visible);

            }

            // A node flagged noUpdate keeps its last screen x and y, but its depth below is still
            // written every frame.
            if (node.display.visible && !node.display.noUpdate)
            {

                CameraSetup.transform.transformPoint (position, screenPosition);

                screenPosition.project ();

                // Set the x position
                display.transform.position = new Vector3 ((float)(screenPosition.x / pixelsPerMeter), display.transform.position.y, display.transform.position.z);

                // Set the y position
                display.transform.position = new Vector3 (display.transform.position.x, (float)(-screenPosition.y / pixelsPerMeter), display.transform.position.z);

                 
                if (shadow)
                {
                    // The shadow takes the object's x and y with z set to zero, so it is projected
                    // to the ground point under the object.
                    shadowPosition.reset (position.x, position.y, 0);

                    CameraSetup.transform.transformPoint (shadowPosition, screenPosition);

                    screenPosition.project ();

                    // Set the x position
                    shadow.transform.position = new Vector3 ((float)(screenPosition.x / pixelsPerMeter), shadow.transform.position.y, shadow.transform.position.z);

                    // Set the y position
                    shadow.transform.position = new Vector3 (shadow.transform.position.x, (float)(-screenPosition.y / pixelsPerMeter), shadow.transform.position.z);

                }

            }
 
            // Depth comes from the world y, not from the projection, so it is written even for
            // hidden or noUpdate nodes.
            display.transform.position = new Vector3 (display.transform.position.x, display.transform.position.y, (float)position.y);

            if (shadow)
            {
                // The 0.01 offset keeps the shadow and the display from sharing the same z value.
                shadow.transform.position = new Vector3 (shadow.transform.position.x, shadow.transform.position.y, (float)(position.y + 0.01f));

                // depth shadow note this takes a position from 0 to 10
                shadow.transform.localScale = new Vector3 (Mathf.Lerp(1, 0.5f, (float)(position.z / 10)), shadow.transform.localScale.y, shadow.transform.localScale.z);
                // Example: position.z of 0 gives a scale of 1, 5 gives 0.75 and 10 gives 0.5.
                // Mathf.Lerp clamps t, so heights above 10 stay at 0.5 and heights below 0 stay at
                // 1.
                shadow.transform.localScale = new Vector3 (shadow.transform.localScale.x, Mathf.Lerp(1, 0.5f, (float)(position.z / 10)), shadow.transform.localScale.z);
            }
          
        }
 
    }
}
