/*
 * A singleton HTTP client that keeps only one request in flight. Each public Req method builds a
 * parameter dictionary and calls Request, which queues it. ExecuteRequest dequeues the next one
 * only while mActivatedRequestInfo is null. SendRequest serializes the parameters to JSON,
 * AES-encrypts them and posts them as the MSG field through the shared WWWManager.
 * CallbackLoadComplete decrypts the reply, CheckErrorPopup decides between passing it on,
 * resending or showing a retry popup, and Response invokes the caller's callback, clears the
 * active request and starts the next queued one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class Server {

	/// <summary>
	/// One queued call: its packet type, its parameters and the callback to invoke with the reply.
	/// </summary>
	private class RequestData
	{
		public PacketType type = PacketType.TestMsg;
		public Dictionary<string,object> dicParam = null;
		public ResponseCallback responseCallback = null;

		public RequestData(PacketType packet_type,Dictionary<string,object> dic_params,ResponseCallback callback)
		{
			type = packet_type;
			dicParam = dic_params;
			responseCallback = callback;
		}
	}
	
	enum PacketType
	{
		TestMsg,
		Login,
		Registration,
		RankingInfo,
		StartGameOfRanking,
		EndGameOfRanking,
		ReceiveReward,
		RestoreBattleCount,
		SaveGameData,
		LoadGameData,
	}

	private Queue<RequestData> queueRequestInfos = new Queue<RequestData>();
	//Open또는 InGame으로 이동하는값이 true. RebirthCard같은 이동하지않는 정보는 false
	private Dictionary<PacketType,KeyValuePair<string,bool>> dicRespondData = new Dictionary<PacketType, KeyValuePair<string, bool>>();
	
	static private Server mInstance = null;
	
	#region Const Var
	private const string DEFAULT_HEADER_KEY = "Content-Type";
	private const string DEFAULT_HEADER_VALUE = "application/x-www-form-urlencoded";
	private const string DEFAULT_SERVER = "http://game-server.example";
	/// <summary>
	/// SendRequest increments mRetryCount before each send, so it is at least 1 when a reply is
	/// checked. A failed reply therefore reaches the popup branch of CheckErrorPopup, not the
	/// silent resend.
	/// </summary>
	private const int DEFAULT_RETRY_REQ_COUNT = 0;
	private int mRetryCount = DEFAULT_RETRY_REQ_COUNT;

	private const float DEFAULT_TIME_OUT = 31;
	private int mTimeOutCount = 0;
	#endregion
	
	#region Var
	/// <summary>
	/// The failure paths null mActivatedRequestInfo, and this copy lets NetworkErrorRetryCallback
	/// resend the same request.
	/// </summary>
	private RequestData mActivatedRequestInfoBackup = null;
	private RequestData mActivatedRequestInfo = null;
	VoidDelegate mCallbackDisconnect = null;
	VoidDelegate mCallbackPrevDisconnect = null;
	private string mBaseUrl = null;
	private bool m_isResetIDNeed = false;
	private bool m_isNoneRetry = false;
	#endregion
	
	#region Delegate
	public delegate void ResponseCallback(bool is_success,int error_code,string responcse_data);
	public delegate void VoidDelegate();
	#endregion
	
	//싱글
	static public Server Instance{
		// Created on the first access. The constructor registers the URLs and installs the timeout
		// callback on WWWManager.
		get{
			if( mInstance == null )
			{
				mInstance = new Server();	
			}
			return mInstance;
		}
	}
	/// <summary>
	/// Always reports the Main store type.
	/// </summary>
	public static GalnevexCommon.eStoreType StoreType{
		get{return GalnevexCommon.eStoreType.Main;}
	}
	
	/// <summary>
	/// Assigns the shared WWWManager timeout callback, replacing any earlier value. Constructing a
	/// second Server redirects timeouts to the new instance.
	/// </summary>
	public Server()
	{
		RegisterURLs();
		WWWManager.Instance.timeout_time = DEFAULT_TIME_OUT;
		WWWManager.Instance.CallbackTimeOut = new WWWManager.CallbackLoadComplete(CallbackTimeOut);
	}
	//모든 대기상태 Clear.
	public void StopAll()
	{
		// Drops the active request and all queued ones without calling their callbacks. In-flight
		// loads are not cancelled here; CheckErrorPopup calls StopAllLoadWWW separately.
		mActivatedRequestInfo = null;
		mTimeOutCount = 0;
		queueRequestInfos.Clear();
	}
	/// <summary>
	/// While set, CheckErrorPopup hands failures straight to the callback. Response clears the flag
	/// after every reply, so it covers a single response.
	/// </summary>
	public void SetNoneRetry(bool isNoneRetry)
	{
		m_isNoneRetry = isNoneRetry;
	}
	public void SetDisconnectCallback(VoidDelegate callback_prev,VoidDelegate callback)
	{
		mCallbackDisconnect = callback;
		mCallbackPrevDisconnect = callback_prev;
	}
	/// <summary>
	/// Must be called before any request with a relative path, because GetUrl calls TrimEnd on
	/// mBaseUrl.
	/// </summary>
	public void SetBaseUrl(string url)
	{
		mBaseUrl = url;
	}

	#region Request
	//패킷 주소 등록.<-일단 패킷하고 서버Url주소 프로토콜번호가 1:1일치하기때문에 또는 맥락적으로 일치하기때문에 패킷갯수대로 주소를 등록한다. 프로토콜 번호가 깨질경우 Url도 수정하면된다.
	private void RegisterURLs()
	{
		//이동해야하는값을 체크해세요. True/False
		SetURL(PacketType.TestMsg			,"homelessserver"				,0,true);
		// These two entries use the enum name in lowercase, giving "registration" and "login".
		SetURL(PacketType.Registration		,PacketType.Registration.ToString().ToLower()	,0,true);
		SetURL(PacketType.Login				,PacketType.Login.ToString().ToLower()			,0,true);
		SetURL(PacketType.RankingInfo		,"viewrankinginfo"				,0,true);
		SetURL(PacketType.StartGameOfRanking,"startgameofranking"			,0,true);
		SetURL(PacketType.EndGameOfRanking	,"endgameofranking"				,0,true);
		SetURL(PacketType.ReceiveReward		,"receiverewardofranking"		,0,true);
		SetURL(PacketType.RestoreBattleCount,"restorebattlecount"			,0,true);
		SetURL(PacketType.SaveGameData		,"savegamedata"			,0,true);
		SetURL(PacketType.LoadGameData		,"loadgamedata"			,0,true);
	}
	//패킷 등록.
	private void SetURL(PacketType type,string url,float delay,bool move2title)
	{
		// The first registration of a type wins and later duplicates are ignored. GetUrl reads
		// only the path (Key) of the stored pair.
		if( dicRespondData.ContainsKey(type) == false )
			dicRespondData.Add(type,new KeyValuePair<string, bool>(url,move2title));
	}
	//패킷을 전송준비한다. 
	private void Request(PacketType type,Dictionary<string,object> dic_params, ResponseCallback callback)
	{
		// The new request starts at once only when the client is idle. Otherwise it waits until
		// Response calls ExecuteRequest.
		RequestData data = new RequestData(type,dic_params,callback);
		queueRequestInfos.Enqueue(data);
		
		if( mActivatedRequestInfo == null )
			ExecuteRequest();
	}
	private void ExecuteRequest()
	{
		if( mActivatedRequestInfo != null || queueRequestInfos.Count == 0 )
			return;
		
		// The retry count is reset for each new request taken from the queue.
		mRetryCount = DEFAULT_RETRY_REQ_COUNT;
		mActivatedRequestInfo = queueRequestInfos.Dequeue();
		mActivatedRequestInfoBackup = mActivatedRequestInfo;
		SendRequest();
	}
	private void SendRequest()
	{
		if( mActivatedRequestInfo == null )
			return;
		// Incremented on every send, resends included.
		mRetryCount++;

		// The whole parameter dictionary travels encrypted inside the single MSG form field.
		string strData = MiniJSON.Json.Serialize(mActivatedRequestInfo.dicParam);
		strData = GameDefine.Define.AES_Encrypt(strData);
		
		// Header and post data are set on WWWManager's shared request object before LoadWWWAsync
		// uses it.
		WWWManager.Instance.WWWRequest.AddHeaderData(DEFAULT_HEADER_KEY,DEFAULT_HEADER_VALUE);
		WWWManager.Instance.WWWRequest.AddPostData("MSG",strData);
		WWWManager.Instance.LoadWWWAsync(GetUrl(mActivatedRequestInfo.type),true,new WWWManager.CallbackLoadComplete(CallbackLoadComplete));
	}
	//패킷번호에 따른 서버 주소를 얻는다.
	private string GetUrl(PacketType type)
	{
		// A type that is not registered throws KeyNotFoundException. A path that WWWManager treats
		// as absolute is returned unchanged.
		KeyValuePair<string,bool> pairData = dicRespondData[type];
		string url = pairData.Key;
		
		if( WWWManager.IsProtocolPath(url) == true )
		{
			return url;
		}
		
		// Joins with exactly one slash: base "api/" and path "/login" give "api/login".
		StringBuilder sb = new StringBuilder();
		sb.Append(mBaseUrl.TrimEnd(new char[]{'/'}));
		sb.Append("/");
		sb.Append(url.TrimStart(new char[]{'/'}));
		return sb.ToString();
	}
	//패킷에 대한 처리
	private void CallbackTimeOut(WWWManager.WWWObject wwwobject)
	{
		if( mActivatedRequestInfo == null )
			return;
		
		// A timeout goes through the same CheckErrorPopup decision as a failed load with no data,
		// but it never reaches Response.
		bool is_www_success = false;
		string strRetData = null;

		if( CheckErrorPopup(is_www_success,strRetData) == false)
		{
		}
		else
		{
			mActivatedRequestInfo = null;
		}
	}
	private void CallbackLoadComplete(WWWManager.WWWObject wwwobject)
	{
		bool is_www_success = false;
		string strRetData = null;
		
		// Only a successful load resets mTimeOutCount and decrypts the body; on failure strRetData
		// stays null.
		if( WWWManager.IsSuccessWWWObject(wwwobject) == true )
		{
			is_www_success = true;
			mTimeOutCount = 0;
			
			strRetData = GameDefine.Define.AES_Decrypt(wwwobject.www.text);
		}
		// A false result sends even failed loads to Response, so the caller's callback still runs.
		// CheckErrorPopup returns true only after it has resent.
		if( CheckErrorPopup(is_www_success,strRetData) == false)
		{
			Response(is_www_success,strRetData);
		}
		else
		{
			mActivatedRequestInfo = null;
		}
	}
	private void Response(bool is_www_success,string response_data)
	{
		// The none-retry flag is cleared after every response, including failed ones.
		m_isNoneRetry = false;

		if( mActivatedRequestInfo != null )
		{
			int nResult = 0;
			if( is_www_success == true )
			{
				// The reply must be a JSON object that contains result. With {"result":1}, nResult
				// is 1, and that value is compared with eErrorCode_Success. A failed load leaves
				// nResult at 0.
				var dict = MiniJSON.Json.Deserialize(response_data) as Dictionary<string,object>;
				if( dict.ContainsKey(NetCommon.PacketKey.Result))
					nResult = Convert.ToInt32(dict[ NetCommon.PacketKey.Result ]);
			}
			if( mActivatedRequestInfo.responseCallback != null )
				mActivatedRequestInfo.responseCallback(nResult == (int)NetCommon.eErrorCode.eErrorCode_Success , nResult, response_data);
		}		
		
		// Clearing the active request before ExecuteRequest is what lets the next queued request
		// start.
		mActivatedRequestInfo = null;

		ExecuteRequest();
	}
	#endregion
	private void NetworkErrorRetryCallback()
	{
		// StopAll has already cleared the queue, so only this one request is resent; anything
		// queued before the failure is gone.
		mActivatedRequestInfo = mActivatedRequestInfoBackup;//재시도.
		mTimeOutCount = 0;
		GameRuns.Instance.ShowLoadingBar(true);
		SendRequest();
	}
	private void RetryCancelCallback()
	{
		// A cancelled request is dropped without calling its callback.
		mActivatedRequestInfo = null;
		mTimeOutCount = 0;
		
		GameRuns.Instance.ShowLoadingBar(false);
	}
	
	//에러 창 표시및 재시도 처리.
	private bool CheckErrorPopup(bool is_www_success,string response_data)
	{
		// A reply counts as an error only when the load failed and no data came back.
		if( is_www_success == true || string.IsNullOrEmpty(response_data) == false )
			return false;
		
		// In a scene whose name contains GameLogo, failures skip the popup and go to the callback.
		if( Application.loadedLevelName.Contains("GameLogo"))//접속 씬일때는 에러 출력하지 않고 접속시도
			return false;
		
		if( m_isNoneRetry == true )
		{
			//Protocol Callback 에서 NetError에 리턴을 하거나 CloseConnection를 다시 접속시킬수있음.
			return false;
		}

		// Stops all loads and queued requests first, so nothing else completes before the user
		// chooses retry or cancel on the two-button box.
		if( mRetryCount > 0 )
		{
			WWWManager.Instance.StopAllLoadWWW();//리트라이 전까지 앞에 요청한것들이 처리가 모두 끝나지 않도록 중지.
			StopAll();//남아있는 요청은 모두 중지.
			GameRuns.Instance.ShowLoadingBar(false);
			
			UIPanelMessageBox messagebox = GameRuns.Instance.GetPanel<UIPanelMessageBox>("PanelMessageBox", true);
			messagebox.Show(UIPanelMessageBox.eType.TowButto,Localization.Get("OK"),Localization.Get("NetErrorRetry"),new GameDefine.Define.voidDelegate( NetworkErrorRetryCallback ),new GameDefine.Define.voidDelegate( RetryCancelCallback ));
			return false;
		}
		
		// The silent-resend path, reached only while mRetryCount is 0.
		SendRequest();
		
		return true;//한번더 시도한다.
	}

	#region DirectRequst
	//서버에 HTTP Request를 보낸다. - 연결중 팝업 메시지 출력, Progress바 관련 처리없음. RetryCount증가 하지않으며, 에러 출력 하지 않음. Callback에 실패.
	IEnumerator RequestDirect(string url,string msg,Server.ResponseCallback callback)
	{
		// Skips the queue and encryption: msg is posted as given, and the reply is parsed as plain
		// JSON.
		WWWForm form = new WWWForm();

		form.AddField("MSG", msg);
		
		WWW www = new WWW (url, form);
		
		yield return www;
		
		if (www.error == null)
		{
			var dict = MiniJSON.Json.Deserialize(www.text) as Dictionary<string,object>;
			// Convert.ToString(true) yields "True", so a boolean true in the capitalized Result
			// key counts as success.
			string strResult = Convert.ToString( dict["Result"] );
			callback( strResult == "True",0,www.text);
		}
		else
		{
			// On a transport error the callback receives false and error code 0.
			callback(false,0,www.text);
		}
	}
	#endregion

	#region Extension
	public bool InvalidateSeed(Dictionary<string,object> dict)
	{
		// Accepts only a strictly larger seed: with a stored 5, a reply carrying 5 returns false,
		// while 6 stores 6 and returns true. A reply without Seed returns true.
		int nBeforeSeed = GameDefine.Define._Seed;

		if(dict.ContainsKey("Seed") )
		{
			int nSeed = System.Convert.ToInt32(dict["Seed"]);

			if(nBeforeSeed >= nSeed)//기존 시드와 변동된 시드가 같으면 제거. 이전 시도에 대한 응답은 무시해야한다.
				return false;
			GameDefine.Define._Seed = nSeed;
		}
		
		return true;
	}
	#endregion

	
	#region External Request
	public void ReqTestMsgPost(string pid,string gameName,ResponseCallback callback)
	{
		var dic = new Dictionary<string,object>();
		dic.Add (NetCommon.PacketKey.PID, pid);
		dic.Add (NetCommon.PacketKey.GameName, gameName);
		Request(PacketType.TestMsg,dic, callback);
	}
	public void ReqLogin(string pid,int osType,string gameName,string userName,int buildNo,ResponseCallback callback)
	{
		var dic = new Dictionary<string,object>();
		// PID and UserName are added only when isValidString(..., 1) accepts them; the other
		// fields are always sent.
		if( GameDefine.Define.isValidString(pid, 1) )
			dic.Add (NetCommon.PacketKey.PID, pid);
		if( GameDefine.Define.isValidString(userName, 1) )
			dic.Add (NetCommon.PacketKey.UserName, userName);
		dic.Add (NetCommon.PacketKey.GameName, gameName);

		dic.Add (NetCommon.PacketKey.OSType, osType);
		dic.Add (NetCommon.PacketKey.BuildNo, buildNo);
		

		Request(PacketType.Login,dic, callback);
	}
	public void ReqRegistration(string userName,int osType,ResponseCallback callback)
	{
		var dic = new Dictionary<string,object>();
		dic.Add (NetCommon.PacketKey.UserName, userName);
		dic.Add (NetCommon.PacketKey.OSType, osType);
		
		Request(PacketType.Registration,dic, callback);
	}
	public void ReqViewRankingInfo(string pid,string userName,int osType,ResponseCallback callback)
	{
		var dic = new Dictionary<string,object>();
		dic.Add (NetCommon.PacketKey.PID, pid);
		dic.Add (NetCommon.PacketKey.UserName, userName);
		dic.Add (NetCommon.PacketKey.OSType, osType);

		Request(PacketType.RankingInfo,dic, callback);
	}
	public void ReqStartGameOfRanking(string pid,ResponseCallback callback)
	{
		var dic = new Dictionary<string,object>();
		dic.Add (NetCommon.PacketKey.PID, pid);
		Request(PacketType.StartGameOfRanking,dic, callback);
	}
	public void ReqEndGameOfRanking(string pid,int cpoint,int killCount,ResponseCallback callback)
	{
		var dic = new Dictionary<string,object>();
		dic.Add (NetCommon.PacketKey.PID, pid);
		// The killCount argument is sent under the BattleLv key.
		dic.Add (NetCommon.PacketKey.Point, cpoint);
		dic.Add (NetCommon.PacketKey.BattleLv, killCount);
		Request(PacketType.EndGameOfRanking,dic, callback);
	}
	public void ReqReceiveReward(string pid,ResponseCallback callback)
	{
		var dic = new Dictionary<string,object>();
		dic.Add (NetCommon.PacketKey.PID, pid);
		Request(PacketType.ReceiveReward,dic, callback);
	}
	public void ReqRestoreBattleCount(string pid,ResponseCallback callback)
	{
		var dic = new Dictionary<string,object>();
		dic.Add (NetCommon.PacketKey.PID, pid);
		Request(PacketType.RestoreBattleCount,dic, callback);
	}
	public void ReqSaveGameData(string gameid,string data,ResponseCallback callback)
	{
		var dic = new Dictionary<string,object>();
		dic.Add (NetCommon.PacketKey.PlayerGameID, gameid);
		dic.Add (NetCommon.PacketKey.GameData, data);
		Request(PacketType.SaveGameData,dic, callback);
	}
	public void ReqLoadGameData(string gameid,ResponseCallback callback)
	{
		var dic = new Dictionary<string,object>();
		dic.Add (NetCommon.PacketKey.PlayerGameID, gameid);
		Request(PacketType.LoadGameData,dic, callback);
	}
	#endregion
}
