/*
 * Steps through a fixed ring of venue ids and draws each venue's court sprite on this object. Next
 * and previous wrap around at both ends of the list.
 */
using UnityEngine;

[System.Serializable]
public class CourtsTest : MonoBehaviour
{
    public int currentCourt = 0;
    public GameObject courtGameObject = null;
    public VenueConfig currentVenue;
	public string[] courts = new string[]{"training","park","wimbledon","rolandGarros","melbournePark","flushingMeadows", "masters","madrid","parkGrass","queens"};

    public CourtsTest()
    {
    }

    public virtual void Start()
    {
        courtGameObject = this.gameObject;
        // The venue is read once, for the starting court only.
        currentVenue = Venues.getVenue(courts[currentCourt]);
        loadCourt(currentCourt);
    }

    public virtual void Update()
    {
    }

    public virtual void loadCourt(int current)
    {
        // The sprite collection path is built from the venue's display name.
        BitmapSprite.AddSprite("SpriteCollections/Court "+Venues.idToUI(courts[current]), Venues.getVenue(courts[current]).display1, courtGameObject);
    }

    public virtual void loadNextCourt()
    {
        // Wraps forward: from 9 it becomes 10 % 10 = 0.
        currentCourt= ++currentCourt%courts.Length;
        loadCourt(currentCourt);
    }
	
	public virtual void loadPreviousCourt()
	{
		// Wraps backward: from 0 it becomes 10 + 0 - 1 = 9.
		currentCourt= (currentCourt-1>=0) ? currentCourt-1 : courts.Length + currentCourt-1;
		loadCourt(currentCourt);
	}
	
	 public virtual void flipCourt()
	{
		// Toggles between sprite ids 0 and 1; any other id becomes 0.
		courtGameObject.GetComponent<tk2dSprite>().spriteId = (courtGameObject.GetComponent<tk2dSprite>().spriteId == 0) ? 1: 0;
	}
}
