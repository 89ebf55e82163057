using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.IO;
using System.Runtime.Serialization.Json;
using System.Text;
using Genesis.M4.Web.Data;
using Genesis.M4.BusinessLogic;
using Genesis.M4.Events;
using EVDALIX.UI;
using EVDALIX.Games.I0;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;


namespace Genesis.M4.Web.Client{
public class JsonRestClient : MonoBehaviour {
	private const string _applicationType = "application/json";
    public EventHandler<PostEventArgs> postResponse;
	protected string _username;
	protected string _password;
    protected string _urlRoot;
	protected string _partnerToken;
	private string _gameIdentifier = string.Empty;
	private string _adminToken = string.Empty;
	private object _tokenLock = new object();
	private const string _expiredTokenError = "Expired token";
	private const string _invalidTokenError = "Invalid token";

    public JsonRestClient() {}
    
	public string Username{
		set{this._username = value;}
	}

	public string Password{
		set{
			this._password = value; 
		}
	}
	public string PartnerToken{
		set{this._partnerToken = value;}
	}
	public string GameId {
		get {return _gameIdentifier;}
		set {_gameIdentifier = value;}
	}
	
	public string urlRoot{
		set{this._urlRoot = value;}
	}

	public string GetToken(string url){
		lock(this._tokenLock){
			if (!string.IsNullOrEmpty(this._adminToken) == false)
			{
				try
				{
					_DoLogin(url);
				}
				catch (WebException wx)
				{
					GenericResponse resp = this.GetErrorFromEx(wx);
                    if(resp.success==false){
                        string reason = resp.error.Reason;
                        switch(reason)
                        {
                        case "Invalid Password":
                            throw new GameException("Invalid password");     
                        case "Invalid user":
                            throw new GameException("Invalid user");  
                        }
                    }
				}

			}
			return this._adminToken;
		}
	}

	private IEnumerator runLogin(string url){
		LoginReq req = new LoginReq();
		req.partnerToken = this._partnerToken;
		req.deviceId="";
		req.authentication = new Authentication();
		req.authentication.Type = "Username & Password";
		req.authentication.Svalue = this._username;
		req.authentication.Pvalue = this._password;
		string data = ToJsonString(req);
		ASCIIEncoding encoding=new ASCIIEncoding();
		byte[] bodyBytes=encoding.GetBytes(data);
		Dictionary<string,string> headers = new Dictionary<string,string>();
		headers.Add("Accept","application/json");
		headers.Add("Content-Type","application/json");
		headers.Add("X-Genesis-Partner","apiTest");
		WWW w = new  WWW(url,bodyBytes,headers);
		yield return w;
		if (w.error != null){
			yield break;
		}

		char[] charsToTrim = {'\"'};
		var tokenString = w.text.Trim(charsToTrim);
		TokenResp resp = new TokenResp();
		resp.token = tokenString;
		lock(this._tokenLock){
			this._adminToken = resp.token;
		}
		#if UNITY_EDITOR
		Debug.Log ("Logged in successfully");
		#endif
	}

	private void _DoLogin(string url){//NOTE: do not check or set _adminToken
		StartCoroutine(this.runLogin(url));
	}

	private IEnumerator handleError(string sError, string sURL)
	{
		//General escape messages 
		if (_expiredTokenError == sError || _invalidTokenError == sError) {
			yield return this.runLogin(sURL);
		} else {
			if (sError == "Connecting")
				UIBaseLayout<SlotSystemDialogMessage>.Instance.ShowSystemMessage(SlotSystemDialogMessage.E_SystemMessageId.eReConnecting, string.Empty);
			else
				UIBaseLayout<SlotSystemDialogMessage>.Instance.ShowSystemMessage(SlotSystemDialogMessage.E_SystemMessageId.eConnectionError, "-11");
		}
	}

	private void PostCompleted()
	{
		UIBaseLayout<SlotSystemDialogMessage>.Instance.CloseSystemMessage();
	}

	public static string ToJsonString(object o){
		JsonSerializer serializer = new JsonSerializer();
		serializer.Converters.Add(new JavaScriptDateTimeConverter()); 
		serializer.NullValueHandling = NullValueHandling.Ignore; 
		serializer.ContractResolver = new CamelCase();
		StringWriter sw = new StringWriter();
		JsonWriter writer = new JsonTextWriter(sw);
		serializer.Serialize(writer, o);
		return sw.ToString();
	}

	public static T FromJsonString<T>(string json){
		JsonSerializer serializer = new JsonSerializer();
		serializer.Converters.Add(new JavaScriptDateTimeConverter()); 
		serializer.NullValueHandling = NullValueHandling.Ignore; 
		serializer.ContractResolver = new CamelCase();
		StringReader sr = new StringReader(json);
		JsonReader reader = new JsonTextReader(sr);
		return serializer.Deserialize<T>(reader);
	}

	protected IEnumerator runPost(string sPayload, string sURL)
	{
		ASCIIEncoding encoding = new ASCIIEncoding();
		byte[] bodyBytes = encoding.GetBytes(sPayload);
		Dictionary<string, string> headers = new Dictionary<string, string>();
		headers.Add("Accept", "application/json");
		headers.Add("Content-Type", "application/json");
		headers.Add("X-Genesis-Partner", "");
		headers.Add("X-Genesis-Token", GetToken(sURL.Replace(_urlRoot, "")));

		string gameId = "";
		if (!string.IsNullOrEmpty(this._gameIdentifier))
		{
			gameId = this._gameIdentifier;
		}
		else if (!string.IsNullOrEmpty(Globals.GameId))
		{
			gameId = Globals.GameId;
		}
		headers.Add("X-Genesis-Game", gameId);

		WWW w = new WWW(sURL, bodyBytes, headers);
        yield return w;
		
		if (w.error != null)
		{
		    string sError = w.error;
		    if (w.error.Equals("Request Timeout"))
		    {
		        sError = "Connecting";
		    }

		    if ((sError == "Connecting"))
		    {
                if (Globals.bSlotSceneReady)
		        {
		            yield break;
		        }
                EVDALIX.UI.UIBaseLayout<SlotSystemDialogMessage>.Instance.ShowConnectingMessage(-12);
                Debug.LogError("JsonRestClient.cs :: Error["+w.error+"] url["+sURL+"]");
            }
            //General escape messages 
            else if (_expiredTokenError == sError || _invalidTokenError == sError)
            {
                yield return StartCoroutine(handleError(sError.Trim(), sURL));
            }
            else
            {
                if (postResponse != null)
                {
                    GenericResponse responseInfo = new GenericResponse();
                    responseInfo.error = new Error();
                    responseInfo.error.ErrorCode = ErrorCode.General;
                    if (sURL.Contains("api/game/settlement"))
                    {
                        responseInfo.error.ErrorCode = ErrorCode.Settlement;
                    }
                    postResponse(this, new PostEventArgs(responseInfo));
                }
                else
                {
                	Debug.LogError("JsonRestClient.cs :: Error["+w.error+"] url["+sURL+"]");
                    UIBaseLayout<SlotSystemDialogMessage>.Instance.ShowSystemMessage(SlotSystemDialogMessage.E_SystemMessageId.eConnectionError, "-11");
                
                    if (sURL.Contains("api/game/settlement"))
                    {
                        DebugLogOnScreen.Instance.ShowDebugLogMessage("广播报错！");
                    }
                }
            }
			yield break;
		}

		UIBaseLayout<SlotSystemDialogMessage>.Instance.CloseSystemMessage();

        string value = w.text;
        
        if(GeneralUtils.IsB9Game)
        {
            value = value.ConverTo<KLPClient.BookKeepingParser>().json;
            
            int start = value.IndexOf(",") + 1;
            
            if (start >= 0)
            {
                value = value.Insert(start, TrialState.IsTrial().ToString().ToLower() + ",");
            }
           
            if (value.IndexOf("\"credits\":") < 0)
                value = value.Replace(",\"trial\"",",\"credits\":1000000,\"trial\"");
            else
                value = value.Replace(",\"trial\"",",\"trial\"");
            
        }
		if (postResponse != null){
			GenericResponse responseInfo = new GenericResponse(){ raw=value };
			postResponse(this, new PostEventArgs(responseInfo));
		}else{
			UIBaseLayout<SlotSystemDialogMessage>.Instance.ShowSystemMessage(SlotSystemDialogMessage.E_SystemMessageId.eConnectionError, "-11");
			Debug.LogError("Communication Problem.  PostEventHandler was NULL in the JsonRestClient.cs!  URL: "+sURL);
		}
        Debug.LogError("RAW ["+value+"]");
	}

	public virtual void DoPost(object payload, string url){
		if (string.IsNullOrEmpty(url) == true)
		{
			throw new GameInitializationException("URI is required");
		}

		string sPayload = string.Empty;
		if (payload is string){
			sPayload = payload.ToString();
		}else{
			sPayload = ToJsonString(payload);
		}
		#if UNITY_EDITOR
		Debug.Log ("JSONRESTCLIENT DOPOST :: "+sPayload+" =>"+url);
		#endif
		StartCoroutine(this.runPost(sPayload,url));
	}

	private IEnumerator runGet(Dictionary<string,string> queryparams, string relativeUrl){
		yield return true;
		bool done=false;
		while (done==false){
			HttpWebRequest req = null;
			try{
				req = (HttpWebRequest) HttpWebRequest.Create(this._urlRoot + relativeUrl+queryparams);
				req.Method = "GET";
				string token = GetToken(relativeUrl);
				
				req.Headers.Add("X-Genesis-Token", token);
				
				HttpWebResponse response = (HttpWebResponse)req.GetResponse();
				using(Stream stream = response.GetResponseStream()){
					using(StreamReader rdr = new StreamReader(stream)){
					}
				}
				done = true;

			}catch(WebException wx){
				WebException we = wx;
				GenericResponse resp = this.GetErrorFromEx(we);
				string sError = resp.error.Reason;
				if (sError == _expiredTokenError){
					_DoLogin(relativeUrl);//OK to check token, this really doesnt matter if determining validity for logging in
				}else {
					throw new GameException(we.Message);
				}
			}
		}
	}

	public void DoGet(Dictionary<string,string> queryparams, string relativeUrl){
		StartCoroutine(this.runGet(queryparams, relativeUrl));
	}

	// Handle a WebException and create a GenericResponse with the error information populated
	public GenericResponse GetErrorFromEx(WebException we){
		if (we == null) {
			throw new GameException("No Response from Web Server");
		}
		if (we.Response == null) {
			throw new GameException("null response: "+we.Message);
		}
		if (we.Response.ContentType.Contains("json")) {
			using (StreamReader sr = new StreamReader (we.Response.GetResponseStream ())) {
				string rawResponse = sr.ReadToEnd ();
				GenericResponse resp = FromJsonString<GenericResponse> (rawResponse);
				return resp;
			}
		} else {
			throw new GameException("Bad server error: "+we.Message);
		}
	}

	/** Method to post data and read the response as a raw string
	 *  consumeEntireBody defaults to false.
	 **/
	public string DoRawPost(string url, string postData, string contentType, List<Property> headers){
		return DoRawPost(url, postData, contentType, headers, false);
	}

	/** Method to post data and read the response as a raw string **/
	public string DoRawPost(string url, string postData, string contentType, List<Property> headers, bool consumeEntireBody){
		if (string.IsNullOrEmpty(url) == true)
		{
			throw new GameInitializationException("URI is required");
		}
		try
		{
			byte[] bodyBytes=null;
			if (!string.IsNullOrEmpty(postData))
			{
				ASCIIEncoding encoding=new ASCIIEncoding();
				bodyBytes = encoding.GetBytes(postData);
			}
            
			HttpWebRequest request= (HttpWebRequest) WebRequest.Create(url);
			request.Method = "POST";
			
			if (bodyBytes!=null){
				request.ContentLength = bodyBytes.Length;
				if (!string.IsNullOrEmpty(contentType)){
					request.ContentType = contentType;
				}
			}else if (!string.IsNullOrEmpty(contentType) && headers==null){
				headers = new List<Property>();
			}

			if (headers!=null){
				if (headers.Count()>0){
					foreach(Property prop in headers){
						string name = prop.Name;
						string val = prop.Value;
						request.Headers.Add(name, val);
					}
				}
			}

			using (Stream stream = request.GetRequestStream()){
				if (bodyBytes!=null){
					stream.Write(bodyBytes, 0, bodyBytes.Length);
				}

				HttpWebResponse response = (HttpWebResponse) request.GetResponse();
				using(Stream body = response.GetResponseStream()){
					using(StreamReader rdr = new StreamReader(body)){
						return rdr.ReadToEnd();
					}
				}
			}
		}catch(WebException wx){
			WebException we = wx;
			GenericResponse resp = this.GetErrorFromEx(we);
			string sError = resp.error.Reason;
			if (sError == _expiredTokenError ||  sError == _invalidTokenError){
					_DoLogin(url);
					return null;
			}else{
				throw new GameException(sError);
			}
		}
	}
}
}
