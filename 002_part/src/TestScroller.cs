/*
 * Adds a ClubMenu component to its own GameObject at runtime, when Start runs.
 */
using UnityEngine;

[System.Serializable]
public class TestScroller : MonoBehaviour
{

    public TestScroller()
    {
    }
    

    public virtual void Start()
    {
        ClubMenu menuPanel = this.gameObject.AddComponent<ClubMenu>();
    }

    public virtual void Update()
    {
    }

    public virtual void Main()
    {
    }

}
