/*
 * Builds 30 hunting round buttons under parentsObj the first time it is enabled. On every enable,
 * it refreshes them from the records of the selected hunting season.
 */
using UnityEngine;
using System.Collections.Generic;

public class HuntingRoundControl : MonoBehaviour
{

    public Transform buttonPrefab;
    public Transform parentsObj;
    List<HuntingRoundInfo> buttonList;

    private void OnEnable()
    {
        if (buttonList == null)
        {
            buttonList = new List<HuntingRoundInfo>();

            // The fixed 30 buttons mean SyncRound reads roundInfo[0] through roundInfo[29], so a
            // season needs at least 30 round records.
            for (int i = 0; i < 30; i++)
            {
                var roundButton = Instantiate(buttonPrefab) as Transform;
                roundButton.SetParent(parentsObj);
                roundButton.localScale = Vector3.one;
                HuntingRoundInfo script = roundButton.GetComponent<HuntingRoundInfo>();
                buttonList.Add(script);
            }
        }
        SyncRound();
    }

    void SyncRound()
    {
        // currentSeasonNum follows gameMode, so a hunting season must be selected with the mode
        // set to hunting; otherwise the index is -1.
        var userSeasonInfo = DataClass.Instance.userData.recordData.huntingSeasonInfo[DataClass.Instance.gameData.currentSeasonNum];

        for (int i = 0; i < buttonList.Count; i++)
        {
            buttonList[i].UpdateInfo(userSeasonInfo.roundInfo[i]);
        }
    }
}
