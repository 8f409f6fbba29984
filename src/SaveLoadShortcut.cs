/*
 * Entry points for cloud save from other menus. Without a Google Play connection, both buttons
 * offer a login dialog. Once connected, one button opens the save/load menu and the other asks to
 * save directly. Login is started from the dialog callback through SocialManager.
 */
using UnityEngine;

public class SaveLoadShortcut : MonoBehaviour
{
    void OnEnable()
    {
        StopAllCoroutines();
    }

    public void ButtonActSaveLoad()
    {
        if (GooglePlayConnection.state != GPConnectionState.STATE_CONNECTED)
        {
            Dialogue dlg = PrefabProvider.Instance.InstancePrefab("dlg", null, "UIAnchor").GetComponent<Dialogue>();
            dlg.Init(
                Localization.Get("cloudSave"),
                SpriteProvider.Instance.GetSprite("icon-googlePlay"),
                Localization.Get("loginToGooglePlay"),
                Localization.Get("login"),
                Localization.Get("cancel"),
                Action_Login,
                null,
                null
            );

        }
        else
        {
            // Opens the save/load menu and closes the option object.
            GameObjectProvider.Instance.StartupObject("saveLoad");

            GameObjectProvider.Instance.QuitObject("option");
        }
    }


    public void ButtonAct_JustSave()
    {
        Dialogue dlg;
        if (GooglePlayConnection.state != GPConnectionState.STATE_CONNECTED)
        {
            dlg = PrefabProvider.Instance.InstancePrefab("dlg", null, "UIAnchor").GetComponent<Dialogue>();
            dlg.Init(
                Localization.Get("cloudSave"),
                SpriteProvider.Instance.GetSprite("icon-googlePlay"),
                Localization.Get("loginToGooglePlay"),
                Localization.Get("login"),
                Localization.Get("cancel"),
                Action_Login,
                null,
                null
            );
           
        }
        else
        {
            dlg = PrefabProvider.Instance.InstancePrefab("dlg", null, "UIAnchor").GetComponent<Dialogue>();
            dlg.Init(
                Localization.Get("cloudSave"),
                SpriteProvider.Instance.GetSprite("icon-googlePlay"),
                Localization.Get("cloudSaveSave"),
                Localization.Get("save"),
                Localization.Get("cancel"),
                (num) =>
                {
                    // The callback captures dlg and passes its object to SaveGameManager, which
                    // waits until that dialog is inactive before the screenshot and save.
                    if (num == 0)
                        SaveGameManager.Instance.ActionNewGameSaveRequest(dlg.gameObject);
                },
                null,
                null
            );
        }
    }

    private void Action_Login(int selectNum)
    {
        if (selectNum == 0)
        {
            // Choice 0 is the login button; while a connection is already in progress the request
            // is dropped instead of starting another sign-in.
            if (GooglePlayConnection.state == GPConnectionState.STATE_CONNECTING) return;

            SocialManager.Instance.SignToSocialAction(LogResult);
        }
    }

    /// <summary>
    /// Sign-in result callback; the result is not acted on here.
    /// </summary>
    private void LogResult(bool log)
    {

    }
}
