/*
 * Starts the score bonus time either by paying scoreAddBonusCost or by watching a rewarded ad.
 * Paying also saves user data; both paths close the dialog with the storyboard BACK event, and the
 * ad path starts the bonus only when the ad finishes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;


public class ScoreBonusDlg : MonoBehaviour
{
    const string UNITY_AD_EDITOR = "rewardedVideoZone";
    const string UNITY_AD = "reward";

    public DCCostControl costControl;
    public Button adButton;

    static System.Action wk;

    void OnEnable()
    {
        if (DataClass.Instance == null)
            return;

        costControl.Cost = DataClass.Instance.appData.scoreAddBonusCost;

        // The ad button is usable only if an ad for the placement is ready when the dialog opens.
        adButton.interactable = UnityAdsHelper.isReady(UnityAD_ID());
    }

    private string UnityAD_ID()
    {
        if (Application.isEditor)
            return UNITY_AD_EDITOR;
        else
            return UNITY_AD;
    }

    // 점수 보너스 버튼 누름
    public void ButtonAct_ScoreBonus()
    {
        UserData userData = DataClass.Instance.userData;
        // When the cost cannot be paid, the not-enough-credit popup is shown and no bonus starts.
        if (userData.ConsumeCost(DataClass.Instance.appData.scoreAddBonusCost))
        {
            ToasterMessage.Instance.SetSimpleMessage(Localization.Get("scoreBonusStarted"), string.Empty);

            DataClass.Instance.StartScoreBonusTime();
            DataClass.Instance.SaveUserData();

            GameObjectProvider.Instance.GetFSM("storyboard").SendEvent("BACK");
        }
        else
        {
            NotEnoughCredit.PopNotEnoughDig(DataClass.Instance.appData.scoreAddBonusCost);
        }
    }

    // 광고보기 버튼 누름
    public void ButtonAct_AD()
    {
        // Both handlers are added before showing the ad and each one removes both, so whichever
        // outcome arrives first detaches them and a later ad cannot fire them again.
        UnityAdsHelper.OnADFailed.OnAction += ADFailed;
        UnityAdsHelper.OnADFinished.OnAction += ADFinished;
        UnityAdsHelper.ShowAd(UnityAD_ID());
    }

    public void ButtonActSelect(int num)
    {
        GameObjectProvider.Instance.GetFSM("storyboard").SendEvent("BACK");
    }

    private void ADFinished()
    {
        UnityAdsHelper.OnADFailed.OnAction -= ADFailed;
        UnityAdsHelper.OnADFinished.OnAction -= ADFinished;

        DCAnimation.Stop(ToasterMessage.Instance.gameObject);
        // The toast is shown 0.5 seconds after the ad finishes; any pending animation on the
        // toaster is stopped first.
        DCAnimation.AddWaitAnim(ToasterMessage.Instance.gameObject, 0.5f, ()=>{
            ToasterMessage.Instance.SetSimpleMessage(Localization.Get("scoreBonusStarted"), string.Empty);
        });

        DataClass.Instance.StartScoreBonusTime();
        GameObjectProvider.Instance.GetFSM("storyboard").SendEvent("BACK");
    }

    private void ADFailed()
    {
        UnityAdsHelper.OnADFailed.OnAction -= ADFailed;
        UnityAdsHelper.OnADFinished.OnAction -= ADFinished;
    }
}
