using UnityEngine;

public class BattleTipControll : MonoBehaviour {
	
	public UILabel m_MapName;
	public UILabel m_PointName;
	
	// Use this for initialization
	void Start () {
	        
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Shows both names as given; both labels must be assigned beforehand.
	/// </summary>
	public void SetName(string MapName, string PointName) {
		this.m_MapName.text = MapName;
		this.m_PointName.text = PointName;
	}
}
