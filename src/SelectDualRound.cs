/*
 * Builds 30 dual round slots on first enable and re-initialises them from the selected dual
 * season's records on every enable. Each slot needs a round record, so the season must have at
 * least 30 of them.
 */
using UnityEngine;
using System.Collections.Generic;

public class SelectDualRound : MonoBehaviour
{
    public Transform buttonPrefab;
    public Transform parentsObj;
    List<SelectDualSlot> buttonList;

    private void OnEnable()
    {
        if (buttonList == null) {
            buttonList = new List<SelectDualSlot>();

            for (int i = 0; i < 30; i++) {
                var roundButton = Instantiate(buttonPrefab) as Transform;
                roundButton.SetParent(parentsObj);
                roundButton.localScale = Vector3.one;
                SelectDualSlot script = roundButton.GetComponent<SelectDualSlot>();
                buttonList.Add(script);
            }
        }
        SyncRound();
    }

    void SyncRound() {
        // currentSeasonNum reads the dual season only when gameMode is dual; in other modes it is
        // -1.
        var userSeasonInfo = DataClass.Instance.userData.recordData.dualSeasonInfo[DataClass.Instance.gameData.currentSeasonNum];

        for (int i = 0; i < buttonList.Count; i++) {
            buttonList[i].Init(userSeasonInfo.roundInfo[i]);
        }
    }
}
