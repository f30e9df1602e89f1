/// <summary>
/// Shows one leaderboard row: setPlayerRank writes the name and formats points and rank as plain
/// integers into three tk2d text meshes. The start and stop methods called from OnEnable and
/// OnDisable do nothing.
/// </summary>
[System.Serializable]
public class PlayerRankDisplay : UnityEngine.MonoBehaviour{
	public tk2dTextMesh displayName;
	public tk2dTextMesh points;	
	public tk2dTextMesh rank; //rank
	
	public PlayerRankDisplay():base() {
    }
    
    public virtual void Awake() {
    }        
    
    public virtual void setPlayerRank (string name, int pointInt, int rankInt) {
        displayName.text = name;
        points.text = string.Format("{0}",pointInt);
        rank.text = string.Format("{0}",rankInt);
    }
    
    public virtual void OnEnable () {
        this.start();
    }
    
    public virtual void OnDisable () {
        this.stop();
    }
    
    public virtual void start () {
    }
    
    public virtual void stop () {
    }
}
