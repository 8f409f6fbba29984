/*
 * Handles the save and load buttons of the cloud save menu and closes the menu after either one.
 */
using UnityEngine;


public class SaveLoad : MonoBehaviour
{

    public void ButtonAct_Save()
    {
        Dialogue dlg = PrefabProvider.Instance.InstancePrefab("dlg", null, "UIAnchor").GetComponent<Dialogue>();
        dlg.Init(
            Localization.Get("cloudSave"),
            null,
            Localization.Get("cloudSaveSave"),
            Localization.Get("save"),
            Localization.Get("cancel"),
            (num) =>
            {
                // Choice 0 is the save button; the dialog's object is passed so the save waits
                // until that dialog is no longer active before taking its screenshot.
                if (num == 0)
                    SaveGameManager.Instance.ActionNewGameSaveRequest(dlg.gameObject);
            },
            null,
            null
        );

        GameObjectProvider.Instance.QuitObject(gameObject);
    }

    public void ButtonAct_Load()
    {
        SaveGameManager.Instance.LoadGame();

        GameObjectProvider.Instance.QuitObject(gameObject);
    }

}
