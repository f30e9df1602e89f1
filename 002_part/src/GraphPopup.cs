/*
 * Shows a season graph popup that plots tournament results as either rank or points, with the
 * current season as a green polyline and the previous season as a grey one. create instantiates
 * the prefab, stores the results and draws once before hooking up the rank, points and help
 * buttons. The rank and points buttons redraw only when they change the mode. Each redraw toggles
 * the axis and button labels for the mode, deletes the old line segments and builds one
 * LineRenderer child per result.
 */
using UnityEngine;
using System.Collections.Generic;
public class GraphPopup : MonoBehaviour
{
	public tk2dTextMesh title;
	public bool isRankingGraph=false;
	
	public GameObject pointsAxesLabel;
	public GameObject rankAxesLabel;
	
	public GameObject pointsAxesNumbering;
	public GameObject rankAxesNumbering;
	
	public GameObject greenLine;
	public GameObject greyLine;
	
	public GameObject rankButtonText;
	public GameObject pointButtonText;
	
	public GameObject rankSelectedButtonText;
	public GameObject pointSelectedButtonText;
	
	public GameObject greyLegend;
	public GameObject greenLegend;
	
	GameObject greenLinePrefab;
	GameObject greyLinePrefab;
	
	public tk2dUIItem rankButton;
	public tk2dUIItem pointButton;
	public tk2dUIItem helpButton;
	
	/// <summary>
	/// Graph origin: the first segment of each line starts here, and the x and y values below are
	/// offsets from it.
	/// </summary>
	Vector3 zeroPoint=new Vector3(-19.5f,-8.9f,0);
	/// <summary>
	/// Key 0 holds the current season's List&lt;TournamentResult&gt; and key 1 the previous
	/// season's. When the dictionary is not empty, both keys must be present, because indexing a
	/// missing key throws.
	/// </summary>
	public Dictionary<int, System.Object> tournamentResults;
	
	public tk2dTextMesh greyLineLegendText;
	public tk2dTextMesh greenLineLegendText;
	
	public Signal0 helpButtonPressed;
	public GraphPopup()
	{            
		helpButtonPressed=new Signal0();
    }
	
	public static GraphPopup create(bool isRankingGraph, Dictionary<int, System.Object> tournamentResults, int currentSeasonId)
	{
		GraphPopup popup=(GraphPopup)STUtils.createObject("Components/GraphPopup", typeof(GraphPopup));
		popup.gameObject.name="GraphPopup";
		
		popup.isRankingGraph=isRankingGraph;
		popup.tournamentResults=tournamentResults;
		
		popup.title.text = currentSeasonId != 0 ? currentSeasonId.ToString() : string.Empty;
		
		popup.greenLinePrefab=(GameObject)Resources.Load("Entity/GreenLine", typeof(GameObject));
		popup.greyLinePrefab=(GameObject)Resources.Load("Entity/GreyLine", typeof(GameObject));
		
		// Draws before the button handlers are attached, so the first view follows the
		// isRankingGraph passed in.
		popup.setUpGraph();
		
		popup.rankButton.OnClick+=popup.onRankGraphSelected;
		popup.pointButton.OnClick+=popup.onPointsGraphSelected;
		popup.helpButton.OnClick+= popup.onHelpButtonPressed;
		
		return popup;
	}
	
    void onRankGraphSelected()
    {
    	if(isRankingGraph)
    		return;
    		
    	isRankingGraph=true;
    	setUpGraph();
    }
    
    void onPointsGraphSelected()
    {
    	if(!isRankingGraph)
    		return;
    		
    	isRankingGraph=false;
    	setUpGraph();
    }
    
    void onHelpButtonPressed()
    {
    	helpButtonPressed.dispatch();
    }    		
	
	void setUpGraph()
	{
		pointsAxesLabel.SetActive(!isRankingGraph);
		rankAxesLabel.SetActive(isRankingGraph);
		
		pointsAxesNumbering.SetActive(!isRankingGraph);
		rankAxesNumbering.SetActive(isRankingGraph);
		
		rankButtonText.SetActive(!isRankingGraph);
		pointButtonText.SetActive(isRankingGraph);
		
		rankSelectedButtonText.SetActive(isRankingGraph);
		pointSelectedButtonText.SetActive(!isRankingGraph);
		
		if(tournamentResults==null|| tournamentResults.Count==0)
		{
			greenLegend.SetActive(false);
			return;
		}
		
		int rank=63;
		int tournamentId=0;
		List<TournamentResult> currentSeason=(List<TournamentResult>)tournamentResults[0];
		List<TournamentResult> previousSeason=(List<TournamentResult>)tournamentResults[1];
		
		if(currentSeason==null || currentSeason.Count==0 )
		{
			greenLegend.SetActive(false);
			return;
		}
		greenLegend.SetActive(true);
		greenLineLegendText.text=currentSeason[0].seasonId.ToString();
		// Clears the green segments of the previous draw; grey ones are cleared only when the
		// previous season has entries.
		deleteChildGameObjects(greenLine);
		
		
		if(previousSeason!=null && previousSeason.Count > 0)
		{
			greyLegend.SetActive(true);
			greyLineLegendText.text= previousSeason[0].seasonId.ToString();
			deleteChildGameObjects(greyLine);
		}
		else
		{
			greyLegend.SetActive(false);
		}
		
		int i=0;
		GameObject prefab=null, go=null;
		Vector3 prevPoint=zeroPoint;
		Vector3 currPoint= Vector3.zero;
		LineRenderer lineRenderer=null;
		if(isRankingGraph)
		{
			for(i=0;i<currentSeason.Count;i++)
			{
				tournamentId=currentSeason[i].tournamentId;
				rank=currentSeason[i].rank;
				
				// x steps 1.4 units per tournament id and y rises 0.28 units per rank above 64, so
				// tournament 5 at rank 1 lands at (-12.5, 8.74). A z of -1 keeps green in front of
				// grey at 0.
				currPoint= new Vector3(-19.5f+tournamentId*1.4f,-8.9f+(64-rank)*0.28f,-1);
				
				// Each result adds one two-point segment from the previous point, so n results
				// give n segments starting at zeroPoint.
				go=(GameObject)Instantiate(greenLinePrefab);
				go.transform.parent=greenLine.transform;
				
				lineRenderer=go.GetComponent<LineRenderer>();
				
				lineRenderer.SetVertexCount(2);
				lineRenderer.SetPosition(0, prevPoint);
				lineRenderer.SetPosition(1, currPoint);
				
				prevPoint=currPoint;
			}
			
			if(previousSeason!=null)
			{
					greyLine.gameObject.SetActive(true);
					// Restarts at the origin so the grey line is not joined to the end of the
					// green one.
					prevPoint=zeroPoint;
					for(i=0;i<previousSeason.Count;i++)
					{
						tournamentId=previousSeason[i].tournamentId;
						rank=previousSeason[i].rank;
						
						currPoint= new Vector3(-19.5f+tournamentId*1.4f,-8.9f+(64-rank)*0.28f,0);
				
						go=(GameObject)Instantiate(greyLinePrefab);
						go.transform.parent=greyLine.transform;
						
						lineRenderer=go.GetComponent<LineRenderer>();
						
						lineRenderer.SetVertexCount(2);
						lineRenderer.SetPosition(0, prevPoint);
						lineRenderer.SetPosition(1, currPoint);
						
						prevPoint=currPoint;
					}
			}
		}
		else
		{
			prevPoint=zeroPoint;
			for(i=0;i<currentSeason.Count;i++)
			{
				tournamentId=currentSeason[i].tournamentId;
				int points= currentSeason[i].points;
				
				// Points above 2000 are capped so the line stays on the axis: 2000 points gives y
				// = -8.9 + 50 * 0.3542 = 8.81.
				if(points>2000)
					points=2000;
					
				currPoint= new Vector3(-19.5f+tournamentId*1.4f,-8.9f+points/40.0f*0.3542f,-1);
				
				go=(GameObject)Instantiate(greenLinePrefab);
				go.transform.parent=greenLine.transform;
				
				lineRenderer=go.GetComponent<LineRenderer>();
				
				lineRenderer.SetVertexCount(2);
				lineRenderer.SetPosition(0, prevPoint);
				lineRenderer.SetPosition(1, currPoint);
				
				prevPoint=currPoint;
			}
			
			if(previousSeason!=null)
			{
					prevPoint=zeroPoint;
					for(i=0;i<previousSeason.Count;i++)
					{
						tournamentId=previousSeason[i].tournamentId;
						int points= previousSeason[i].points;
						if(points>2000)
							points=2000;
						
						currPoint= new Vector3(-19.5f+tournamentId*1.4f,-8.9f+points/40.0f*0.3542f,0);
				
						go=(GameObject)Instantiate(greyLinePrefab);
						go.transform.parent=greyLine.transform;
						
						lineRenderer=go.GetComponent<LineRenderer>();
						
						lineRenderer.SetVertexCount(2);
						lineRenderer.SetPosition(0, prevPoint);
						lineRenderer.SetPosition(1, currPoint);
						
						prevPoint=currPoint;
					}
			}
		}
	}
	
	void deleteChildGameObjects(GameObject parentObject)
	{
		// The array is taken before any new segment is built, so only old segments are destroyed;
		// Destroy itself takes effect at the end of the frame.
		LineRenderer[] objsToDelete=parentObject.GetComponentsInChildren<LineRenderer>();
		
		for (int i = 0; i < objsToDelete.Length; i++)
		{
			Destroy(objsToDelete[i].gameObject);
		}
	}
		
	public virtual void Awake () {
		prepare ();
	}
	
	/// <summary>
	/// Empty overridable hook run from Awake.
	/// </summary>
	public virtual void prepare()
	{
	}
	
	
  	public virtual void show()
  	{
  		gameObject.SetActive(true);
  	}
  	
  	public virtual void hide()
  	{
  		gameObject.SetActive(false);
  	}
  	
  	/// <summary>
  	/// Returns the largest tournamentId; the list must hold at least one entry, because the first
  	/// is read without a check.
  	/// </summary>
  	int getMaxTournamentId(List<TournamentResult> tournamentResults)
  	{
  		int id=tournamentResults[0].tournamentId;
  		for(int i=1;i<tournamentResults.Count;i++)
  		{
  			if(id<tournamentResults[i].tournamentId)
  				id=tournamentResults[i].tournamentId;
  		}
  		
  		return id;
  	}
}
