/*
 * Runs the loading scene. On start it checks the storage permissions, shows a notice if any are
 * missing, and after waitTime turns the start button on. Pressing the button goes through each
 * missing permission with a request dialog, one at a time. Only when all are granted does it sign
 * in (on Android) and load sceneName asynchronously while widening the gauge. permissionList is
 * shared by the check coroutines, the dialog callbacks and RequestResult.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// LoadScene.cs - 메인메뉴에서 본격적으로 게임을 시작하는 로딩씬 스크립트 입니다.
/// - 스캔 및 게임 실행에 필요한 권한요청창
/// - 각종 씬별 로딩 처리 중 대표적인 프로그레스바 형태의 로딩처리가 구현되어 있습니다.
/// </summary>
public class LoadScene : MonoBehaviour {

	//이동 할 씬 이름
	public string sceneName;
	//게이지용 막대오브젝트
	public GameObject gaugeObj;
	//시작버튼 이펙트 오브젝트
	public GameObject effect;
	//팝업용 다이얼로그
	public Dialogue dialogue;
	public DCTab interect;

	//로딩팝업 닫히는 시간
	public float waitTime = 1f;

	//권한확인에 사용되는 변수
	private float startTime;
	/// <summary>
	/// Set once the first permission check ends; Update clears it after waitTime seconds and turns
	/// the button on, so that happens only once.
	/// </summary>
	private bool isStart;
	private List<Permission> permissionList;

	/// <summary>
	/// Holds one group of Android permissions with the text for its request dialog. isCheck becomes
	/// true when the check result arrives; isPermission keeps the latest check or request result.
	/// </summary>
	class Permission
	{
		public PermissionPlugin.AndroidPermission[] permissions;

		public bool isCheck;
		public bool isPermission;
		public string msg;
		public string title;
		System.Action<bool> requestAction;

		public Permission(PermissionPlugin.AndroidPermission[] pm, string title, string msg)
		{
			this.permissions = pm;
			this.title = title;
			this.msg = msg;
			this.isCheck = false;
			this.isPermission = false;
		}

		public void CheckPermission()
		{
			Debug.Log(title + " CheckPermission");

			// CheckPermissionResult removes itself when the result comes, so each call adds a
			// subscription that lasts only until that result.
			PermissionManager.Instance.OnCheckPermissions.OnAction += CheckPermissionResult;
			PermissionManager.Instance.CheckPermissions(permissions);
		}
		void CheckPermissionResult(bool result)
		{
			Debug.Log(title + " CheckPermissionResult : " + result);
			PermissionManager.Instance.OnCheckPermissions.OnAction -= CheckPermissionResult;
			isCheck = true;
			isPermission = result;
		}
		public void RequestPermission(System.Action<bool> handler)
		{
			Debug.Log(title + " RequestPermission");

			// Kept so the result is passed on once and then cleared.
			requestAction = handler;
			PermissionManager.Instance.OnRequestPermissions.OnAction += RequestPermissionResult;
			PermissionManager.Instance.RequestPermissions(permissions);
		}

		void RequestPermissionResult(bool result)
		{
			Debug.Log(title + " RequestPermissionResult : " + result);
			PermissionManager.Instance.OnRequestPermissions.OnAction -= RequestPermissionResult;
			isPermission = result;
			if(requestAction != null)
			{
				requestAction(result);
				requestAction = null;
			}
		}
	}

	void Start () {

		dialogue.gameObject.SetActive(false);
		// Width 0 hides the gauge until StartLoad widens it.
		gaugeObj.transform.localScale = new Vector3(0f, 1f, 1f);
		interect.TabSelect(-1);
		effect.SetActive(false);

		string title = Localization.Get("storage");
		string msg = Localization.Get("storageCon");
		permissionList = new List<Permission>();
		PermissionPlugin.AndroidPermission[] storage = { PermissionPlugin.AndroidPermission.READ_EXTERNAL_STORAGE, PermissionPlugin.AndroidPermission.WRITE_EXTERNAL_STORAGE };
		permissionList.Add(new Permission(storage, title, msg));

		// The button stays off until this check ends and waitTime passes; see Update.
		StartCoroutine("CheckPermissions");
	}

	void TurnOnBtn()
	{
		effect.SetActive(false);
		interect.TabSelect(0);
	}

	public IEnumerator StartLoad(string strSceneName)
	{
		yield return new WaitForSeconds(0.1f);

		AsyncOperation async = Application.LoadLevelAsync(strSceneName);
		while(!async.isDone)
		{
			// The gauge width is 80% of the load progress, e.g. progress 0.5 gives width 0.4.
			gaugeObj.transform.localScale = new Vector3(async.progress * 0.8f, 1f, 1f);
			yield return true;
		}
	}

	#region 필수권한요청
	IEnumerator CheckPermissions()
	{
		for (int i = 0; i < permissionList.Count; i++)
		{
			// Waits for each check to end before starting the next, so results arrive in list
			// order.
			yield return StartCoroutine(CheckPermissionsTry(i));
		}

		for (int i = 0; i < permissionList.Count; i++)
		{
			// One notice is enough even if several permissions are missing, hence the break; its
			// callback does nothing.
			if (permissionList[i].isPermission == false)
			{
				//띄우기
				dialogue.gameObject.SetActive(true);
				dialogue.Init(Localization.Get("permission"), null, Localization.Get("permissionCon"), Localization.Get("ok"), string.Empty, (int num) =>
				{}, string.Empty, string.Empty);
				break;
			}					
		}
		yield return null;

		startTime = Time.time;
		isStart = true;
	}

	IEnumerator CheckPermissionsTry(int order)
	{
		if (permissionList[order].isCheck == false)
		{
			permissionList[order].CheckPermission();
		}
		// Polls once per frame until CheckPermissionResult sets isCheck.
		while (true)
		{
			if (permissionList[order].isCheck == true)
			{
				break;
			}
			yield return null;
		}
	}

	/// <summary>
	/// Returns true only when every permission is granted. Otherwise it shows the dialog for the
	/// first missing one and returns false, and the flow goes on in RequestResult. Button 0
	/// requests the permission; any other button restores the start button.
	/// </summary>
	bool RequestPermissions()
	{
		for (int i = 0; i < permissionList.Count; i++)
		{
			Debug.Log("permissionList[" + i + "].isPermission : " + permissionList[i].isPermission);

			if (permissionList[i].isPermission == false)
			{
				//띄우기
				dialogue.gameObject.SetActive(true);
				dialogue.Init(permissionList[i].title, null, permissionList[i].msg, Localization.Get("request"), Localization.Get("close"), (int num) =>
				{
					if (num == 0)
					{
						// The method returns right after showing the dialog, so i still points at
						// this permission when the button is pressed.
						permissionList[i].RequestPermission(RequestResult);
					}
					else
					{
						this.TurnOnBtn();
					}
				}, string.Empty, string.Empty);
				return false;
			}
		}

		return true;
	}

	void RequestResult(bool result)
	{
		Debug.Log("RequestResult : " + result);
		if (result)
		{
			// A grant moves on to the next missing permission; once none remain, login and loading
			// start.
			if (RequestPermissions())
			{
				//로딩창씬이동
				SignToSocialInLoading();
			}
		}
		else
		{
			//텍스트 원복
			this.TurnOnBtn();
		}
	}
	#endregion

	public void ButtonAct_Start()
	{
		effect.SetActive(true);
		interect.TabSelect(1);

		if (RequestPermissions())
		{
			//로딩창씬이동
			SignToSocialInLoading();
		}
	}

	#region 구글로그인
	public void SignToSocialInLoading()
	{
		// On Android the scene loads after the login answer, whether or not login succeeded.
		if (Application.platform == RuntimePlatform.Android)
		{
			GPLoginHandler instance = GPLoginHandler.NewGPLoginHandler(LoginReceiveInLoading);
			instance.Login();
		}
		else
		{
			StartCoroutine(StartLoad(sceneName));
		}
	}

	void LoginReceiveInLoading(bool isLogin)
	{
		if (isLogin)
		{
			// Achievements are loaded only after a successful login.
			SocialManager.Instance.LoadAchievement();
		}
		StartCoroutine(StartLoad(sceneName));
	}
	#endregion

	void Update () {
		if(isStart && Time.time > startTime + waitTime)
		{
			isStart = false;
			TurnOnBtn();
		}
	}
}
