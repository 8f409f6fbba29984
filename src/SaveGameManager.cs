using UnityEngine;
using System.Collections;

using System;

/// <summary>
/// Single instance made only in the start scene; it handles cloud save, load and conflicts through
/// the Google Play saved-games events.
/// </summary>
public class SaveGameManager : MonoBehaviour
{
    public static SaveGameManager Instance;
    bool isLoading;

    void Awake()
    {
        // Any copy outside the start scene, or a second copy, destroys itself before subscribing,
        // so each event has only one handler.
        if(GameObject.FindGameObjectWithTag("StartScene") == null || Instance != null) // Destroy this Object if this is not StartScene
        {
            Destroy(gameObject);
            return;
        }

        Instance = this;


        // 이벤트 관리 추가
        GooglePlaySavedGamesManager.ActionGameSaveLoaded += ActionGameSaveLoaded; // 스냅샷 하나가 불러와지면 동작
        GooglePlaySavedGamesManager.ActionConflict += ActionConflict; // 구글클라우드와 세이브데이터가 충돌났을때 동작
    }

    // 버튼클릭시 세이브 시도
    public void ActionNewGameSaveRequest(GameObject obj)
    {
        // obj is the confirm dialog; the save waits until it has closed so it is not in the
        // screenshot.
        StartCoroutine(this.MakeScreenshotAndSaveGameData(obj));
    }

    public void LoadGame()
    {
        // 유저캐릭터 데이터 로드를 시도, 로드가 완료되면 구글 클라우드에서 저장된 Save파일의 정보를 가져오게됨
        SA_Singleton<GooglePlaySavedGamesManager>.instance.LoadSpanshotByName("SaveData");

        CoverForDelay obj = PrefabProvider.Instance.InstancePrefab("cover", null, "UIAnchor").GetComponent<CoverForDelay>();
        obj.Init(Localization.Get("load"));
    }


    // -------------------------------- ↓ SAVE ↓ ------------------------------------
    private IEnumerator MakeScreenshotAndSaveGameData(GameObject obj)
    {
        // Waits one frame at a time while the dialog is still active.
        while (CheckDialogue(obj))
        {
           yield return null;
        }

        // 스크린샷 찍기, 한 프레임 기달리기 -> 기존 매뉴 UI 등이 비활성화 되고, 스크린샷 텍스쳐 생성되게, 아래 코루틴을 통해 30초 딜레이, 혹시라도 구글과의 통신에 에러가 발생할수 있으니
        yield return new WaitForEndOfFrame();
        int width = Screen.width;
        int height = Screen.height;
        Texture2D Screenshot = new Texture2D(width, height, TextureFormat.RGB24, false);
        Screenshot.ReadPixels(new Rect(0, 0, width, height), 0, 0); // Create screenshot texture
        Screenshot.Apply();
        // Starts the 30-second timeout and cover; ActionGameSaveResult stops it if the result
        // arrives first.
        StartCoroutine("CheckLoadingTime");

        UserData ud = DataClass.Instance.userData;

        string currentSaveName = "SaveData";
        // This description is stored with the snapshot; change it only together with anything that
        // reads it.
        string description = "archeryChampion3D";

        // 튜토리얼 진행중에 저장이 될수도있기 떄문에 userData자체를 저장하게 했음, userData안에 tutorialStep을 통해 현재 튜토리얼 진행도 저장됨

        TimeSpan ts = DateTime.Now - DateTime.FromOADate(ud.firstPlayTime);

        GooglePlaySavedGamesManager.ActionGameSaveResult += ActionGameSaveResult; // 저장시도가 끝나면 Result를 통해 후속작업 가능
        // Played time is sent in milliseconds since the first play, or 0 if firstPlayTime was
        // never set.
        SA_Singleton<GooglePlaySavedGamesManager>.instance.CreateNewSnapshot(currentSaveName, description, Screenshot, DCFileManager.ToByteArray<UserData>(ud), (ud.firstPlayTime == 0) ? 0 : (long)ts.TotalMilliseconds);

        // The texture is destroyed right after the call, so CreateNewSnapshot must have used it by
        // the time it returns.
        Destroy(Screenshot);
    }

    private bool CheckDialogue(GameObject obj)
    {
        if (obj != null && obj.activeSelf)
            return true;

        return false;
    }

    // 30초 안에 저장이 되지 않으면 실패메시지 출력
    private IEnumerator CheckLoadingTime()
    {
        isLoading = true;
        
        CoverForDelay obj = PrefabProvider.Instance.InstancePrefab("cover", null, "UIAnchor").GetComponent<CoverForDelay>();
        obj.Init(Localization.Get("save"));

        // On timeout it drops the save-result listener and reports failure; a result arriving
        // later is ignored because isLoading is false.
        yield return new WaitForSeconds(30);

        isLoading = false;
        CoverForDelay.DestroyCover();
        GooglePlaySavedGamesManager.ActionGameSaveResult -= ActionGameSaveResult;

        if (ToasterMessage.Instance != null)
            ToasterMessage.Instance.SetSimpleMessage(Localization.Get("saveFailed"), string.Empty);
    }

    // 저장이 끝나면 결과에 따른 안내메시지 출력
    private void ActionGameSaveResult(GP_SpanshotLoadResult result)
    {
        // Ignores results that arrive after the timeout has already reported failure.
        if (!isLoading)
            return;

        StopCoroutine("CheckLoadingTime");
        CoverForDelay.DestroyCover();

        // Removed at once, so a later save adds a fresh listener without getting a double
        // callback.
        GooglePlaySavedGamesManager.ActionGameSaveResult -= ActionGameSaveResult; // 불필요한 동작방식이기 때문에 바로 리스너를 제거한다.

        if (ToasterMessage.Instance != null)
        {
            if (result.isSuccess)
            {
                ToasterMessage.Instance.SetSimpleMessage(Localization.Get("saveComplete"), string.Empty);
            }
            else
            {
                ToasterMessage.Instance.SetSimpleMessage(Localization.Get("saveFailed"), string.Empty);
            }
        }
    }


    // -------------------------------- ↓ LOAD ↓ ------------------------------------
    // 구글 클라우드에서 Save파일을 정상적으로 불러왔을때 레벨을 보여주는 팝업을 출력
    private void ActionGameSaveLoaded(GP_SpanshotLoadResult result)
    {
        CoverForDelay.DestroyCover();
    
        if(result.isSuccess) // result success
        {
            DialogueLoad obj = PrefabProvider.Instance.InstancePrefab("dlgLoad", null, "UIAnchor").GetComponent<DialogueLoad>();

            // Deserializing fails when the saved UserData layout does not match this build, so
            // that case shows an upgrade dialog.
            try
            {
                obj.Init(result.Snapshot.meta.CoverImageUrl, DCFileManager.ByteArrayToObject<UserData>(result.Snapshot.bytes));
            }
            catch
            {
              AndroidDialog dialog = AndroidDialog.Create("SaveData Error", "Save file version mismatch.\n Please upgrade this game");
              dialog.ActionComplete += OnDialogClose;
            }
        }
        else // result fail
        {
            // Any failed load is reported as having no save.
            ToasterMessage.Instance.SetSimpleMessage(Localization.Get("noSave"), string.Empty);
        }
    }

    private void OnDialogClose(AndroidDialogResult result)
    {
        // YES opens the store page and NO quits the app; any other result does nothing.
        switch(result)
        {
            case AndroidDialogResult.YES:
                Application.OpenURL(DCConst.androidShopURL);
                break;
            case AndroidDialogResult.NO:
                Application.Quit();
                break;
        }
    }



    // -------------------------------- ↓ CONFILCT ↓ ------------------------------------
    // 구클과의 데이터 충돌시 최신 데이터만 유효한 데이타로 판단하여 갱신시킨다.
    private void ActionConflict(GP_SnapshotConflict result)
    {
        CoverForDelay.DestroyCover();
        Debug.Log("ActionConflict_Conflict Detected: ");
        GP_Snapshot A = result.Snapshot;
        GP_Snapshot B = result.ConflictingSnapshot;

        GP_Snapshot m = A;
        // The snapshot modified last wins; on equal times the first snapshot is kept.
        if (A.meta.LastModifiedTimestamp < B.meta.LastModifiedTimestamp)
            m = B;

        result.Resolve(m);
    }
}
