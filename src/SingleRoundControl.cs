/*
 * Builds 30 single round buttons on first enable and refreshes them from the selected single
 * season's records on every enable. The season must hold at least 30 round records.
 */
using UnityEngine;
using System.Collections.Generic;

public class SingleRoundControl : MonoBehaviour
{
    public Transform buttonPrefab;
    public Transform parentsObj;
    List<SingleRoundInfo> buttonList;

    private void OnEnable()
    {
        if (buttonList == null)
        {
            buttonList = new List<SingleRoundInfo>();

            for (int i = 0; i < 30; i++)
            {
                var roundButton = Instantiate(buttonPrefab) as Transform;
                roundButton.SetParent(parentsObj);
                roundButton.localScale = Vector3.one;
                SingleRoundInfo script = roundButton.GetComponent<SingleRoundInfo>();
                buttonList.Add(script);
            }
        }
        SyncRound();
    }

    void SyncRound()
    {
        // currentSeasonNum reads the single season only in single mode; in other modes it is -1.
        var userSeasonInfo = DataClass.Instance.userData.recordData.singleSeasonInfo[DataClass.Instance.gameData.currentSeasonNum];

        for (int i = 0; i < buttonList.Count; i++)
        {
            buttonList[i].UpdateInfo(userSeasonInfo.roundInfo[i]);
        }
    }
}
