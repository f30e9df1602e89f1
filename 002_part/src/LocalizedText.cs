/*
 * On Start, uses the current text of an attached tk2dTextMesh or CCText as a StringsStore key and
 * replaces it with the lookup, skipping CCText objects tagged "clothTile".
 */
using System;
using UnityEngine;
[Serializable]
public class LocalizedText : MonoBehaviour
{
    public virtual void Start(){
        var textMesh = gameObject.GetComponent<tk2dTextMesh>();
        if ( textMesh != null)
            textMesh.text = StringsStore.Get(textMesh.text);


        var textMesh_1 = gameObject.GetComponent<CCText>();
        if ( textMesh_1 != null  && textMesh_1.tag != "clothTile"){
            textMesh_1.Text = StringsStore.Get(textMesh_1.Text);
        }
    }

}
