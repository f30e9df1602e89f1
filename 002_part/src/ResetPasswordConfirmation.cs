/*
 * Instantiates the reset-password confirmation prefab from Resources, and on Awake binds its
 * message text and OK button from the children named Message and OkButton.
 */
using System;

using UnityEngine;

[System.Serializable]
public class ResetPasswordConfirmation : MonoBehaviour
{
  public tk2dTextMesh message;
  public tk2dUIItem okButton;

  public static ResetPasswordConfirmation create()
  {
    GameObject o = Instantiate(Resources.Load("Components/ResetPasswordConfirmation", typeof(GameObject))) as GameObject;
    return o.GetComponent<ResetPasswordConfirmation>();
  }

  public virtual void Awake()
  {
    message = (tk2dTextMesh)gameObject.transform.FindChild("Message").GetComponent<tk2dTextMesh>();
    okButton = (tk2dUIItem)gameObject.transform.FindChild("OkButton").GetComponent<tk2dUIItem>();
  }
}
