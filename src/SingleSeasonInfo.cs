using UnityEngine;
using UnityEngine.UI;

public class SingleSeasonInfo : MonoBehaviour {

	public Text seasonNameText;
	public Text totalScore;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// seasonNum is zero-based; 0 shows as "SEASON 1".
	/// </summary>
	public void UpdateInfo ( int seasonNum ) {
		UserData user = DataClass.Instance.userData;
        seasonNameText.text = "SEASON " + (seasonNum+1);
		totalScore.text = user.recordData.GetSingleSasonScore(seasonNum) +"pts";
	}
}
