/*
 * Keeps one season button per entry in the hunting season records and refreshes each button from
 * its season whenever this object is enabled.
 */
using UnityEngine;
using System.Collections.Generic;

public class HuntingSeasonControl : MonoBehaviour
{
    public Transform seasonPrefab;
    public Transform parentsObj;
    List<ButtonToHuntingSeasonAndMainEvent> buttonList;

    private void OnEnable()
    {
        if (buttonList == null)
        {
            buttonList = new List<ButtonToHuntingSeasonAndMainEvent>();
        }
        SyncSeason();
    }

    void SyncSeason()
    {
        var userRecord = DataClass.Instance.userData.recordData;

        // Adds buttons, or destroys them from the front of the list, until the count matches the
        // records; then button i shows season i.
        if (buttonList.Count < userRecord.huntingSeasonInfo.Count)
        {
            int count = userRecord.huntingSeasonInfo.Count - buttonList.Count;
            for (int i = 0; i < count; i++)
            {
                var thisSeason = Instantiate(seasonPrefab) as Transform;
                thisSeason.SetParent(parentsObj);
                ButtonToHuntingSeasonAndMainEvent script = thisSeason.GetComponent<ButtonToHuntingSeasonAndMainEvent>();
                buttonList.Add(script);
            }
        }
        else if (buttonList.Count > userRecord.huntingSeasonInfo.Count)
        {
            int count = buttonList.Count - userRecord.huntingSeasonInfo.Count;
            for (int i = 0; i < count; i++)
            {
                Destroy(buttonList[0].gameObject);
                buttonList.RemoveAt(0);
            }
        }

        for (int i = 0; i < buttonList.Count; i++)
        {
            buttonList[i].UpdateInfo(userRecord.huntingSeasonInfo[i]);
        }
    }
}
