/*
 * When enabled, shows the first friendVsType × 2 display objects and narrows the layout spacing by
 * 10 per shown object, so friendVsType 2 shows 4 objects with spacing 10.
 */
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// 친구맺기를 표시
/// </summary>
public class RoundInfoFriend : MonoBehaviour {

    public GameObject[] displayObj;
    public HorizontalLayoutGroup horLayout;

    private void OnEnable()
    {
        UpdateInfo();
    }

    private void UpdateInfo()
    {
        GameData gameData = DataClass.Instance.gameData;

        int num = gameData.friendVsType * 2;

        for (int i = 0; i < displayObj.Length; i++)
        {
            displayObj[i].SetActive(i < num);
        }

        horLayout.spacing = 50 - (num * 10);
    }
}
