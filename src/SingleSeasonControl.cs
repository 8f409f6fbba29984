/*
 * Keeps one season button for each entry in the player's single-play season records, and brings
 * the buttons up to date each time the panel is enabled.
 */
using UnityEngine;
using System.Collections.Generic;

public class SingleSeasonControl : MonoBehaviour {

	public Transform seasonPrefab;

	public Transform parentsObj;

	List<ButtonToSingleSeasonAndMainEvent> buttonList;

	void OnEnable() {
		// The list survives disables, so buttons made on earlier enables are reused.
		if(buttonList == null) {
			buttonList = new List<ButtonToSingleSeasonAndMainEvent>();
		}
		SyncSeason();
	}

	void SyncSeason () {
		// 스테이지 갯수와 일치
		GameRecordData recordData = DataClass.Instance.userData.recordData;
		if(buttonList.Count < recordData.singleSeasonInfo.Count) {
			int insertNum = recordData.singleSeasonInfo.Count - buttonList.Count;
			for(int i=0;i<insertNum;i++) {
				Transform seasonBtn = Instantiate(seasonPrefab) as Transform;
				seasonBtn.SetParent(parentsObj);
				ButtonToSingleSeasonAndMainEvent btn = seasonBtn.GetComponent<ButtonToSingleSeasonAndMainEvent>();
				buttonList.Add(btn);
			}
		}
		else if(buttonList.Count > recordData.singleSeasonInfo.Count) {
			// Extra buttons are removed from the front. With 5 buttons and 3 seasons, the first
			// two go and the other three show seasons 0 to 2.
			int deleteNum = buttonList.Count - recordData.singleSeasonInfo.Count;
			for(int i=0;i<deleteNum;i++) {
				Destroy(buttonList[0].gameObject);
				buttonList.RemoveAt(0);
			}
		}
		for(int i=0;i<buttonList.Count;i++) {
			buttonList[i].UpdateInfo(recordData.singleSeasonInfo[i]);
		}
	}

}
