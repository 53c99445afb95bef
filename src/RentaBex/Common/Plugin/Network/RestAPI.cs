/*
 * Wraps a REST backend over BestHTTP. Each request gets an HTTPS URI built from the configured
 * host, an optional bearer token and a user agent, and its outcome is turned into C# events handed
 * to an event manager's queue instead of being invoked inside the response callback. Two private
 * RequestCall families do the sending. The first sends form or JSON bodies and sorts responses by
 * parsing the body as ApiResponseError; the OAuth token, user search, account, password, showcase,
 * achievement list, game-data read and avatar calls use it. The second sends a raw JSON string and
 * sorts responses by HTTP status; the award, leaderboard, rank, game-data post and delete calls
 * use it. Every request checks its TLS chain with the nested CustomVerifier against pinned public
 * keys from NetworkParameters.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using RentaBex.Common.Plugin.Domain;
using RentaBex.Common.Plugin.Manager.Event;
using RentaBex.Common.Plugin.Utils;
using RentaBex.CrossPromo.Plugin.Domain;
using TorsaNix.Foundation;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Crypto.Tls;
using RentaBex.Common.Plugin.Domain.Data;
using BestHTTP;
using UnityEngine;

namespace RentaBex.Common.Plugin.Network
{
	/// <summary>
	/// One instance keeps the state that all calls share: the network parameters, a single
	/// certificate verifier, the tokens from the last successful token grant, and the platform and
	/// language path segments used by the showcase endpoints. Handlers are read when a response
	/// arrives, so a subscriber must be attached before that point to be notified.
	/// </summary>
	public class RestAPI
	{
		/// <summary>
		/// Tag passed to GalterixLogger by the constructor.
		/// </summary>
		public const string DebugModuleName = "RestAPI";

		private NetworkParameters _networkParameters;
		/// <summary>
		/// Built once in the constructor and attached to every request, so all calls share the same
		/// pinning rules.
		/// </summary>
		private CustomVerifier _customVerifyer;
		/// <summary>
		/// Overwritten by each successful client-credentials, password or refresh-token grant and
		/// then passed on to that call's success event.
		/// </summary>
		private AuthenticationTokens _authenticationTokens;

		/// <summary>
		/// Store identifier placed in the showcase URLs, fixed in the constructor from the running
		/// platform.
		/// </summary>
		private string _platform;
		/// <summary>
		/// Two-letter language code placed in the showcase URLs; SetLanguage replaces it.
		/// </summary>
		private string _language;

		/// <summary>
		/// Sent as the game query parameter by GetAchievement.
		/// </summary>
		private const string GAME_ID = "Carcassonne";

		/// <summary>
		/// {0} is the leaderboard name and {1} the period; "me" lets the server take the user from
		/// the access token.
		/// </summary>
		private const string ENDPOINT_LEADERBOARD_PUT = "/main/v1/user/me/scores/Carcassonne/{0}/{1}";
		/// <summary>
		/// Same path as ENDPOINT_LEADERBOARD_PUT but with an explicit user id in {0}, so the name
		/// and period move to {1} and {2}.
		/// </summary>
		private const string ENDPOINT_LEADERBOARD_PUT_USER = "/main/v1/user/{0}/scores/Carcassonne/{1}/{2}";

		/// <summary>
		/// Same format as the per-user PUT path, read with GET by GetScoreLeaderboard.
		/// </summary>
		private const string ENDPOINT_LEADERBOARD_GET_USER = "/main/v1/user/{0}/scores/Carcassonne/{1}/{2}";
		/// <summary>
		/// Whole-board listing: {0} is the leaderboard name and {1} the period.
		/// </summary>
		private const string ENDPOINT_LEADERBOARD_GET_ALL = "/main/v1/game/Carcassonne/leaderboards/{0}/{1}";
		/// <summary>
		/// {0} is "established" or "provisional", chosen in GetGameRanks.
		/// </summary>
		private const string ENDPOINT_GAME_RANKS = "/main/v1/game/Carcassonne/rank/{0}";
		/// <summary>
		/// {0} is the user id as digits.
		/// </summary>
		private const string ENDPOINT_USER_RANK = "/main/v1/user/{0}/rank/Carcassonne";

		/// <summary>
		/// Member names are lowercase because period.ToString() is written straight into URL paths,
		/// so renaming a member changes the endpoint that is called.
		/// </summary>
		public enum ELeaderboardPeriod
		{
			ever,
			week,
			day
		}

		public RestAPI(NetworkParameters networkParameters)
		{
			this._networkParameters = networkParameters;
			// A null only gets logged. Construction goes on, and the first request then fails in
			// GetApiUri when it reads RestAPIHostName.
			if (this._networkParameters == null)
			{
				GalterixLogger.Error(DebugModuleName, "NetworkParameters is missing (Create > NetworkParameters)", null);
			}

			// The verifier keeps the same parameters object, so it reads its pin list from there
			// on every handshake.
			this._customVerifyer = new CustomVerifier(networkParameters);

			// iOS maps to "appstore" and Android to "googleplay"; every other platform, editor and
			// desktop included, falls through to "steam".
			RuntimePlatform platform = Application.platform;
			if (platform != RuntimePlatform.IPhonePlayer)
			{
				if (platform != RuntimePlatform.Android)
				{
					this._platform = "steam";
				}
				else
				{
					this._platform = "googleplay";
				}
			}
			else
			{
				this._platform = "appstore";
			}

			// Taken from the device language once here. Only showcase requests built after a later
			// SetLanguage call see a new value.
			this.SetLanguage(Application.systemLanguage);
			GalterixLogger.Info(DebugModuleName, "REST API initialized", new Hashtable() { { "Platform", this._platform }, { "Language", this._language } });
		}

		#region Connection

		/// <summary>
		/// Raised only by Connect, the client-credentials grant, which is kept apart from user
		/// sign-in events.
		/// </summary>
		public event Action<AuthenticationTokens> ConnectionSuccessEvent;

		/// <summary>
		/// GetAvatar appends the numeric id with no separator, so id 42 gives "/main/v1/user/42".
		/// </summary>
		private const string ENDPOINT_USER = "/main/v1/user/";

		/// <summary>
		/// The server resolves "me" from the token; PostGameData and DeleteGameData write here.
		/// </summary>
		private const string ENDPOINT_MY_GAMEDATA = "/main/v1/user/me/data/Carcassonne";
		/// <summary>
		/// {0} is a user id. Both GetGameData overloads read through this path.
		/// </summary>
		private const string ENDPOINT_USER_GAMEDATA = "/main/v1/user/{0}/data/Carcassonne";

		#endregion

		#region SearchUser

		/// <summary>
		/// Carries only the first user returned by SearchByEmail.
		/// </summary>
		public event Action<ApiResponseUser> EmailFoundEvent;

		/// <summary>
		/// Raised when the search result holds an empty users array.
		/// </summary>
		public event Action EmailNotFoundEvent;

		/// <summary>
		/// Carries only the first user returned by SearchByLogin, including wildcard searches.
		/// </summary>
		public event Action<ApiResponseUser> LoginFoundEvent;

		public event Action LoginNotFoundEvent;

		#endregion
		#region Authentication

		/// <summary>
		/// Shared by the password grant and the refresh-token grant, so a handler cannot tell which
		/// one succeeded.
		/// </summary>
		public event Action<AuthenticationTokens> AuthenticationSuccessEvent;

		/// <summary>
		/// Carries the server's error_description text.
		/// </summary>
		public event Action<string> AuthenticationErrorEvent;

		#endregion

		#region Creation account

		/// <summary>
		/// Carries a user built from the id and login name in the creation response.
		/// </summary>
		public event Action<ApiResponseUser> AccountCreatedEvent;

		/// <summary>
		/// Carries the whole error object, so the UI can inspect error_code as well as the text.
		/// </summary>
		public event Action<ApiResponseError> AccountCreationErrorEvent;

		#endregion

		#region Lost password

		/// <summary>
		/// Raised with no payload once the password DELETE succeeds; the response body is ignored.
		/// </summary>
		public event Action LostPasswordEmailSentEvent;

		public event Action<string> LostPasswordErrorEvent;
		#endregion
		#region Error

		/// <summary>
		/// Fallback channel: it gets the no-response message on every request, and any failure
		/// whose call has no error callback of its own.
		/// </summary>
		public event Action<string> ErrorEvent;

		/// <summary>
		/// Invoked directly rather than through QueueEvent, so its handlers run inside the response
		/// callback and not in the event queue.
		/// </summary>
		public event Action RequestTimedOutEvent;

		#endregion

		#region Cross promo

		/// <summary>
		/// Fed by BannerRequest and RaiseReceivingProductEvent.
		/// </summary>
		public event Action<Product> ReceivingProductEvent;

		/// <summary>
		/// Fed by MoreGameRequest, InterstitialRequest and RaiseReceivingGroupProductEvent.
		/// </summary>
		public event Action<GroupProduct> ReceivingGroupProductEvent;

		#endregion

		public void SetLanguage(SystemLanguage language)
		{
			// Only showcase URLs built after this call use the new code.
			this._language = LanguageHelper.Get2LetterISOCodeFromSystemLanguage(language);
		}

		private string GetUserAgent()
		{
			// Produces "product/version platform/ Unity/engine-version", where platform is the
			// RuntimePlatform member name. Nothing is written after its slash.
			return string.Format("{0}/{1} {2}/ Unity/{3}", new object[]
			{
				Application.productName,
				Application.version,
				Application.platform,
				Application.unityVersion
			});
		}

		private void QueueEvent(Action action)
		{
			// A null delegate means no subscribers, so nothing is queued. Dispatch is deferred to
			// the CoreApplication event manager. The later sections call
			// EventManager.Instance.QueueEvent directly and do not go through this check.
			if (action != null)
			{
				CoreApplication.Instance.EventManager.QueueEvent(action);
			}
		}

		private void QueueEvent<T>(Action<T> action, T parameter)
		{
			// Same null-subscriber skip as the parameterless overload. The parameter is handed to
			// the queue together with the delegate.
			if (action != null)
			{
				CoreApplication.Instance.EventManager.QueueEvent<T>(action, parameter);
			}
		}

		#region HTTPRequests

		private HTTPRequest RequestCallGet(string accessToken, string endpoint, Action<ApiResponse> onSuccess, Action<ApiResponseError> error = null)
		{
			// GET sends no body, so the JSON flag passed here has no effect; default request and
			// response logging is on.
			return this.RequestCall(accessToken, endpoint, true, null, true, HTTPMethods.Get, onSuccess, error);
		}

		private HTTPRequest RequestCallPost(string accessToken, string endpoint, bool transformParametersToJson, Hashtable parameters, bool useDefaultLogs, Action<string> onSuccess, Action<ApiResponseError> error = null)
		{
			// Hands the raw response text to the caller; the OAuth calls use it to parse
			// AuthenticationTokens themselves.
			return this.RequestCall(accessToken, endpoint, transformParametersToJson, parameters, useDefaultLogs, HTTPMethods.Post, onSuccess, error);
		}
		
		private HTTPRequest RequestCallPost(string accessToken, string endpoint, bool transformParametersToJson, Hashtable parameters, bool useDefaultLogs, Action<ApiResponse> onSuccess, Action<ApiResponseError> error = null)
		{
			// The caller receives the data field of the unwrapped ApiResponseContainer instead of
			// text.
			return this.RequestCall(accessToken, endpoint, transformParametersToJson, parameters, useDefaultLogs, HTTPMethods.Post, onSuccess, error);
		}

		private HTTPRequest RequestCallDelete(string accessToken, string endpoint, Action<ApiResponse> onSuccess, Action<ApiResponseError> error = null)
		{
			// The first RequestCall only writes a body for POST, so this DELETE goes out with
			// none.
			return this.RequestCall(accessToken, endpoint, false, null, true, HTTPMethods.Delete, onSuccess, error);
		}

		private HTTPRequest RequestCall(string accessToken, string endpoint, bool transformParametersToJson, Hashtable parameters, bool useDefaultLogs, HTTPMethods httpMethod, Action<string> onSuccess, Action<ApiResponseError> onError = null)
		{
			// Sorts each response by body content, not by status: an error_description means
			// failure, text that cannot be parsed means failure, anything else means success. The
			// same logParams table is used in the sender log and the receiver log.
			Uri apiUri = this.GetApiUri(endpoint);

			// Captured by the response closure. Keys are added later with Hashtable.Add, which
			// throws on a duplicate, so each key may be added only once per request.
			Hashtable logParams = new Hashtable() { { "method", httpMethod.ToString().ToUpper() }, { "uri", apiUri.ToString() } };

			HTTPRequest requestCall = new HTTPRequest(apiUri, httpMethod, (HTTPRequest req, HTTPResponse resp) =>
			{
				// With no response object, ErrorEvent gets the method and URI. The per-call
				// onError is never invoked in this case.
				if (resp == null)
				{
					GalterixLogger.Error("RestAPI.receiver", "No response", logParams);
					QueueEvent(ErrorEvent, "RestAPI.receiver: No response Methode: " + logParams["method"].ToString() + " Uri: " + logParams["uri"].ToString());
					return;
				}
				// Every body, successful ones too, is first read as ApiResponseError. JsonUtility
				// fills only matching fields, so a normal body yields an object whose
				// error_description is empty.
				ApiResponseError dataError = null;
				bool isValidJSON = false;
				try
				{
					dataError = JsonUtility.FromJson<ApiResponseError>(resp.DataAsText);
					isValidJSON = true;
				}
				catch (Exception ex)
				{
					// A parse exception leaves isValidJSON false and dataError null, which selects
					// the branch for text that cannot be parsed.
					Debug.LogError(ex.Message);
					Debug.LogError(ex.StackTrace);
				}

				// The HTTP status is not consulted: a 200 body carrying error_description counts
				// as a failure, and a 500 with valid JSON lacking one counts as a success.
				if (dataError != null && !String.IsNullOrEmpty(dataError.error_description))
				{
					// Gated because the OAuth and account calls pass useDefaultLogs false so their
					// parameters and replies stay out of the log.
					if (useDefaultLogs)
					{
						logParams.Add("error_code", dataError.error_code);
						logParams.Add("error_description", dataError.error_description);

						GalterixLogger.Error("RestAPI.receiver", "Request Failure", logParams);
					}
					// A per-call onError takes precedence. ErrorEvent receives the description
					// only when no onError was given and it has subscribers; otherwise the error
					// is dropped.
					if (onError == null && (object)this.ErrorEvent != null)
					{
						QueueEvent(ErrorEvent, dataError.error_description);
					}
					else if (onError != null)
					{
						onError(dataError);
					}
				}
				else if (!isValidJSON && dataError == null)
				{
					// Same routing as above, but the raw body text is what reaches ErrorEvent.
					if (onError == null && (object)this.ErrorEvent != null)
					{
						QueueEvent(ErrorEvent, resp.DataAsText);
					}
					else if (onError != null)
					{
						// Builds an error for the callback: the body text becomes the description,
						// error_code is "-1" and status is -1.
						dataError = new ApiResponseError();
						dataError.error_description = resp.DataAsText;
						dataError.error_code = "-1";
						dataError.status = -1;
						dataError.error = "JSON parse error: Invalid value";
						onError(dataError);
					}
				}
				else
				{
					if (useDefaultLogs)
					{
						// Logs the whole body of a successful response, which is why the
						// secret-bearing calls switch default logs off.
						logParams.Add("result", resp.DataAsText);
						GalterixLogger.Info("RestAPI.receiver", "Request Success", logParams);
					}
					// The timeout event replaces onSuccess only when it has subscribers; otherwise
					// onSuccess runs even for a timed-out request.
					if (req.State == HTTPRequestStates.TimedOut && this.RequestTimedOutEvent != null)
					{
						RequestTimedOutEvent();
					}
					else
					{
						// Not null-checked. Every wrapper in this class supplies a success
						// callback.
						onSuccess(resp.DataAsText);
					}
				}
			});

			//adds the tokens in the request header
			if (!String.IsNullOrEmpty(accessToken))
			{
				// The scheme word is lowercase "bearer". A null or empty token skips the header,
				// which is how the OAuth grants, passing string.Empty, go out without one.
				requestCall.AddHeader("Authorization", "bearer " + accessToken);
			}

			//adds a specific user agent
			requestCall.AddHeader("User-Agent", this.GetUserAgent());

			//Handles post specific data
			if (httpMethod == HTTPMethods.Post)
			{
				// Only POST reaches this block, so GET and DELETE from this family never get a
				// body or a Content-Type.
				requestCall.AddHeader("Cache-Control", "no-cache");

				// The Content-Type chosen here must match the encoding picked below from the same
				// flag.
				if (transformParametersToJson)
				{
					requestCall.AddHeader("Content-Type", "application/json; charset=UTF-8");
				}
				else
				{
					requestCall.AddHeader("Content-Type", "application/x-www-form-urlencoded");
				}

				if (parameters != null)
				{
					if (transformParametersToJson)
					{
						// MiniJSON keeps value types, so CreateAccount's newsletter true becomes a
						// JSON boolean rather than the text "True". Hashtable key order is not
						// fixed.
						string serialized = MiniJSON.Json.Serialize(parameters);
						requestCall.RawData = System.Text.Encoding.UTF8.GetBytes(serialized);
					}
					else
					{
						// Every key must be a string or the foreach cast throws. Each value is
						// sent as its ToString() text, so a null value throws here.
						foreach (string key in parameters.Keys)
						{
							requestCall.AddField(key, parameters[key].ToString());
						}
					}
				}
			}

			// BestHTTP consults a custom verifier through its BouncyCastle TLS stack, which
			// UseAlternateSSL selects; both settings together put CustomVerifier in the handshake.
			requestCall.CustomCertificateVerifyer = this._customVerifyer;
			requestCall.UseAlternateSSL = true;

			if (useDefaultLogs)
			{
				// The parameters table is logged in full, so any call whose parameters hold a
				// secret has to pass useDefaultLogs false.
				logParams.Add("parameters", parameters);
				GalterixLogger.Info("RestAPI.sender", "Sending Request", logParams);
			}

			// Send returns at once. The returned request is handed back before any callback has
			// run.
			requestCall.Send();

			return requestCall;
		}

		private HTTPRequest RequestCall(string accessToken, string endpoint, bool transformParametersToJson, Hashtable parameters, bool useDefaultLogs, HTTPMethods httpMethod, Action<ApiResponse> onSuccess, Action<ApiResponseError> error = null)
		{
			// Adapts a text callback to an ApiResponse callback. Non-empty text is parsed as
			// ApiResponseContainer and its data is passed on; empty text skips parsing and passes
			// the data of a freshly constructed container.
			return this.RequestCall(accessToken, endpoint, transformParametersToJson, parameters, useDefaultLogs, httpMethod, (string response) =>
			{
				ApiResponseContainer responseContainer = new ApiResponseContainer();
				if (!String.IsNullOrEmpty(response))
				{
					responseContainer = JsonUtility.FromJson<ApiResponseContainer>(response);
				}

				onSuccess(responseContainer.data);
			}, error);
		}

		#endregion

		protected Uri GetApiUri(string endpoint)
		{
			return new Uri(string.Format("https://{0}{1}", this._networkParameters.RestAPIHostName, endpoint));
		}

		/// <summary>
		/// Request a Client Token
		/// </summary>
		/// <returns></returns>
		public HTTPRequest Connect()
		{
			// Client-credentials grant: the app authenticates without a user, and the tokens reach
			// ConnectionSuccessEvent.
			string endpoint = "/main/v2/oauth/token";

			// Sent as form fields, because the call below passes false for the JSON flag.
			Hashtable parameters = new Hashtable() { { "grant_type", "client_credentials" }, { "client_id", this._networkParameters.ClientId }, { "client_secret", this._networkParameters.ClientSecret } };
			bool useDefaultLogs = false; // MUST be false to keep client_secret confidential

			// The log copy drops client_secret, while the original table still carries it in the
			// request body.
			Hashtable logParams = parameters.Clone() as Hashtable;
			logParams.Remove("client_secret");
			logParams.Add("uri", this.GetApiUri(endpoint));

			GalterixLogger.Info("RestAPI.sender", "Authenticating", logParams);

			// An empty access token means no Authorization header, since the grant is what issues
			// a token.
			return this.RequestCallPost(string.Empty, endpoint, false, parameters, useDefaultLogs, (string responseText) =>
			{
				// Replaces any tokens stored by an earlier grant before the event is queued.
				this._authenticationTokens = JsonUtility.FromJson<AuthenticationTokens>(responseText);

				logParams.Add("expires_in", this._authenticationTokens.expires_in);
				logParams.Add("scope", this._authenticationTokens.scope);

				GalterixLogger.Info("RestAPI.receiver", "Authentication successful", logParams);
				QueueEvent(ConnectionSuccessEvent, this._authenticationTokens);
			}, (ApiResponseError dataError) =>
			{
				logParams.Add("error_description", dataError.error_description);
				GalterixLogger.Error("RestAPI.receiver", "Authentication failed", logParams);

				// Callers get a fixed key instead of the server's text, and on ErrorEvent instead
				// of a dedicated event.
				QueueEvent(ErrorEvent, "RESTAPI_CONNECTION_FAILED");
			});
		}

		#region SearchUser

		public HTTPRequest SearchByEmail(string accessToken, string email)
		{
			// The address is escaped, so "a+b@c" is sent as "a%2Bb%40c" and "+" is not read as a
			// space.
			string endpoint = string.Format("/main/v1/users?email={0}", Uri.EscapeDataString(email));

			return RequestCallGet(accessToken, endpoint, (ApiResponse data) =>
			{
				// Only users[0] is reported; any further matches are ignored.
				if (data.users.Length > 0)
				{
					var user = data.users[0];
					QueueEvent(EmailFoundEvent, user);
				}
				else
				{
					this.QueueEvent(this.EmailNotFoundEvent);
				}
			});
		}

		public HTTPRequest SearchByLogin(string accessToken, string login, bool useWildcardAtTheEnd)
		{
			// The wildcard is escaped too. With "bob" and the flag set, the query is
			// "login=bob%25", which the server decodes to "bob%".
			string endpoint = string.Format("/main/v1/users?login={0}{1}", Uri.EscapeDataString(login), useWildcardAtTheEnd ? Uri.EscapeDataString("%") : string.Empty);

			return RequestCallGet(accessToken, endpoint, (ApiResponse data) =>
			{
				// As with email search, only users[0] reaches the event.
				if (data.users.Length > 0)
				{
					var user = data.users[0];
					QueueEvent(LoginFoundEvent, user);
				}
				else
				{
					this.QueueEvent(this.LoginNotFoundEvent);
				}
			});
		}

		#endregion

		#region Authentication

		public HTTPRequest Authentication(string login, string password)
		{
			// Resource-owner password grant on the same token endpoint that Connect uses.
			string endpoint = "/main/v2/oauth/token";

			Hashtable parameters = new Hashtable() {
				{ "grant_type", "password" },
				{ "client_id", this._networkParameters.ClientId },
				{ "client_secret", this._networkParameters.ClientSecret },
				{ "username", login },
				{ "password", password },
			};
			bool useDefaultLogs = false; // MUST be false to keep client_secret and password confidential

			// The log copy drops both client_secret and password; the username is still logged.
			Hashtable logParams = parameters.Clone() as Hashtable;
			logParams.Remove("client_secret");
			logParams.Remove("password");
			logParams.Add("uri", this.GetApiUri(endpoint));

			GalterixLogger.Info("RestAPI.sender", "Authenticating", logParams);

			return this.RequestCallPost(string.Empty, endpoint, false, parameters, useDefaultLogs, (string responseText) =>
			{
				this._authenticationTokens = JsonUtility.FromJson<AuthenticationTokens>(responseText);

				logParams.Add("expires_in", this._authenticationTokens.expires_in);
				logParams.Add("scope", this._authenticationTokens.scope);

				GalterixLogger.Info("RestAPI.receiver", "Authentication successful", logParams);
				// The tokens go out on the same event the refresh-token grant uses.
				QueueEvent(AuthenticationSuccessEvent, this._authenticationTokens);
			}, (ApiResponseError dataError) =>
			{
				logParams.Add("error_description", dataError.error_description);
				GalterixLogger.Error("RestAPI.receiver", "Authentication failed", logParams);

				QueueEvent(AuthenticationErrorEvent, dataError.error_description);
			});
		}

		public HTTPRequest AuthenticationWithRefreshToken(string refreshToken)
		{
			// Exchanges a refresh token for new tokens. Success and failure share the events of
			// the password grant.
			string endpoint = "/main/v2/oauth/token";

			Hashtable parameters = new Hashtable() {
				{ "grant_type", "refresh_token" },
				{ "client_id", this._networkParameters.ClientId },
				{ "client_secret", this._networkParameters.ClientSecret },
				{ "refresh_token", refreshToken },
			};
			bool useDefaultLogs = false; // MUST be false to keep client_secret and refresh_token confidential

			// The refresh token is secret as well, so it is removed from the log copy alongside
			// client_secret.
			Hashtable logParams = parameters.Clone() as Hashtable;
			logParams.Remove("client_secret");
			logParams.Remove("refresh_token");
			logParams.Add("uri", this.GetApiUri(endpoint));

			GalterixLogger.Info("RestAPI.sender", "Authenticating", logParams);

			return this.RequestCallPost(string.Empty, endpoint, false, parameters, useDefaultLogs, (string responseText) =>
			{
				this._authenticationTokens = JsonUtility.FromJson<AuthenticationTokens>(responseText);

				logParams.Add("expires_in", this._authenticationTokens.expires_in);
				logParams.Add("scope", this._authenticationTokens.scope);

				GalterixLogger.Info("RestAPI.receiver", "Authentication successful", logParams);
				QueueEvent(AuthenticationSuccessEvent, this._authenticationTokens);
			}, (ApiResponseError dataError) =>
			{
				logParams.Add("error_description", dataError.error_description);
				GalterixLogger.Error("RestAPI.receiver", "Authentication failed", logParams);

				QueueEvent(AuthenticationErrorEvent, dataError.error_description);
			});
		}

		#endregion

		#region Creation account

		public HTTPRequest CreateAccount(string accessToken, string login, string password, string email, bool subscribeNewsletter)
		{
			// Account creation authenticates with the caller's token, unlike the token grants.
			string endpoint = "/main/v1/user";

			Hashtable parameters = new Hashtable() {
				{ "login_name", login },
				{ "password", password },
				{ "email", email },
				{ "newsletter", subscribeNewsletter },
			};
			bool useDefaultLogs = false; // MUST be false to keep password and email confidential

			// The log copy keeps only login_name and newsletter.
			Hashtable logParams = parameters.Clone() as Hashtable;
			logParams.Remove("password");
			logParams.Remove("email");
			logParams.Add("uri", this.GetApiUri(endpoint));

			GalterixLogger.Info("RestAPI.sender", "Creating account", logParams);

			// Unlike the token grants this sends a JSON body and reads the ApiResponse wrapper.
			return this.RequestCallPost(accessToken, endpoint, true, parameters, useDefaultLogs, (ApiResponse data) =>
			{
				GalterixLogger.Info("RestAPI.receiver", "Account created", logParams);
				// Only the id and login name from the response reach subscribers.
				ApiResponseUser user = new ApiResponseUser(data.user_id, data.login_name);
				QueueEvent(AccountCreatedEvent, user);
			}, (ApiResponseError dataError) =>
			{
				logParams.Add("error_code", dataError.error_code);
				logParams.Add("error_description", dataError.error_description);
				GalterixLogger.Error("RestAPI.receiver", "Account creation failed", logParams);

				// The whole error object is forwarded so that error_code reaches the UI.
				QueueEvent(AccountCreationErrorEvent, dataError);
			});
		}

		#endregion

		#region Lost password

		public HTTPRequest ResetPassword(string accessToken, int userID)
		{
			// The user id goes into the path unescaped, which is harmless for an int.
			string endpoint = string.Format("/main/v1/user/{0}/password", userID);

			// A DELETE on the user's password resource. The success path ignores the response
			// data.
			return RequestCallDelete(accessToken, endpoint, (ApiResponse data) =>
			{
				QueueEvent(LostPasswordEmailSentEvent);
			}, (ApiResponseError dataError) =>
			{
				// Only the description text is forwarded to subscribers.
				QueueEvent(LostPasswordErrorEvent, dataError.error_description);

			});
		}

		#endregion

		#region Cross promo 

		/// <summary>
		/// Shows small banner
		/// </summary>
		/// <param name="accessToken"></param>
		public void BannerRequest(string accessToken)
		{
			// Platform and language fill the path. For instance "googleplay" and "fr" give
			// "/main/v2/showcase/banner/googleplay/fr/".
			string endpoint = string.Format("/main/v2/showcase/banner/{0}/{1}/", this._platform, this._language);

			RequestCallGet(accessToken, endpoint, (ApiResponse data) =>
			{
				// A single product reaches subscribers. Errors have no callback here, so they go
				// to ErrorEvent.
				this.RaiseReceivingProductEvent(data.product);
			});
		}

		/// <summary>
		/// Shows more games, under options or titlescene (with the option connected)
		/// </summary>
		/// <param name="accessToken"></param>
		/// <param name="moreGamesFilters"></param>
		/// <param name="nbCol"></param>
		public void MoreGameRequest(string accessToken, MoreGamesFilters moreGamesFilters, int nbCol)
		{
			// The tag is the filter's enum name in lowercase and is not escaped; nbCol is sent as
			// a decimal integer.
			string endpoint = string.Format("/main/v2/showcase/games/{0}/{1}/?tag={2}&nbcol={3}", this._platform, this._language, moreGamesFilters.ToString().ToLower(), nbCol);

			RequestCallGet(accessToken, endpoint, (ApiResponse data) =>
			{
				GroupProduct groupProduct = new GroupProduct();
				// The requested filter is stored on the result so handlers can tell which list has
				// arrived.
				groupProduct.Filters = moreGamesFilters;
				groupProduct.products = data.products;
				this.RaiseReceivingGroupProductEvent(groupProduct);
			});
		}

		/// <summary>
		/// Shows popup of more games.
		/// </summary>
		/// <param name="accessToken"></param>
		/// <param name="nbCol"></param>
		public void InterstitialRequest(string accessToken, int nbCol)
		{
			// Same showcase call without a tag. The result is marked MoreGamesFilters.None to set
			// it apart from filtered lists.
			string endpoint = string.Format("/main/v2/showcase/interstitial/{0}/{1}/?nbcol={2}", this._platform, this._language, nbCol);

			RequestCallGet(accessToken, endpoint, (ApiResponse data) =>
			{
				GroupProduct groupProduct = new GroupProduct();
				groupProduct.products = data.products;
				groupProduct.Filters = MoreGamesFilters.None;
				this.RaiseReceivingGroupProductEvent(groupProduct);
			});
		}

		public void RaiseReceivingGroupProductEvent(GroupProduct groupProduct)
		{
			// Public so code outside this class can publish a product list through the same queued
			// event.
			this.QueueEvent<GroupProduct>(this.ReceivingGroupProductEvent, groupProduct);
		}

		public void RaiseReceivingProductEvent(Product product)
		{
			// Public counterpart for single products, queued like the banner result.
			this.QueueEvent<Product>(this.ReceivingProductEvent, product);
		}

		#endregion

		//~~~~~~~~~~~~~~~~~~~
		//     ACHIEVEMENT
		//~~~~~~~~~~~~~~~~~~~

		public event Action<string> AwardRemovedSuccessEvent;
		/// <summary>
		/// Carries the award tag that was sent, not anything taken from the response.
		/// </summary>
		public event Action<string> AwardUnlockSuccessEvent;
		/// <summary>
		/// Carries the award tag and a "(code) description" text. RemoveAward failures are reported
		/// here as well.
		/// </summary>
		public event Action<string, string> AwardUnlockFailEvent;
		/// <summary>
		/// Filled by GetAchievementSuccess from the decoded awards array.
		/// </summary>
		public event Action<List<AwardStructure>> AchievementUnlockedListEvent;
		/// <summary>
		/// Raised both when the body cannot be decoded and for request errors passed through
		/// GetAchievementError.
		/// </summary>
		public event Action<ApiResponseError> AchievementErrorUnlockedListEvent;

		#region HTTPRequests

		/// <summary>
		/// Generic Call Request
		/// </summary>
		/// <param name="accessToken"></param>
		/// <param name="endpoint"></param>
		/// <param name="httpMethod"></param>
		/// <param name="jsonData"></param>
		/// <param name="dataResponse"></param>
		/// <param name="error"></param>
		/// <returns></returns>
		private HTTPRequest RequestCall(string accessToken, string endpoint, HTTPMethods httpMethod, string jsonData, Action<string> dataResponse, Action<ApiResponseError> error = null)
		{
			// Second request family, which sorts by status only: 200, 201 and 204 are successes,
			// and everything else becomes an ApiResponseError whose error field holds the raw body
			// and whose other fields stay default. Callbacks therefore re-parse error as JSON.
			// Nothing is logged by default.
			if (ApplicationManager.useDebugLog)
			{
				UnityEngine.Debug.LogWarning("+++++++++++++++++++++++++ RequestCall +++++++++++++++++++++++++++++++");
			}
			Uri apiUri = this.GetApiUri(endpoint);

			Hashtable logParams = new Hashtable() { { "method", httpMethod.ToString().ToUpper() }, { "uri", apiUri.ToString() } };

			HTTPRequest requestCall = new HTTPRequest(apiUri, httpMethod, (HTTPRequest req, HTTPResponse resp) =>
			{
				// Same no-response handling as the first family: ErrorEvent gets the method and
				// URI, and the error callback is skipped.
				if (resp == null)
				{
					GalterixLogger.Error("RestAPI.receiver", "No response", logParams);
					QueueEvent(ErrorEvent, "RestAPI.receiver: No response Methode: " + logParams["method"].ToString() + " Uri: " + logParams["uri"].ToString());
					return;
				}

				// A 400 is only logged here; it still drops into the error branch below.
				if (resp.StatusCode == 400)
				{
					Debug.LogError("URI::: " + apiUri + " ------------- METHOD::: " + httpMethod);
				}

				// A 204 reaches dataResponse with empty text, so success callbacks must accept an
				// empty body.
				if (resp.StatusCode == 204 || resp.StatusCode == 200 || resp.StatusCode == 201)
				{
					// Same rule as the first family: the timeout event replaces the success
					// callback only when it has subscribers.
					if (req.State == HTTPRequestStates.TimedOut && this.RequestTimedOutEvent != null)
					{
						RequestTimedOutEvent();
					}
					else
					{
						dataResponse(resp.DataAsText);
					}
				}
				else
				{
					ApiResponseError dataError = new ApiResponseError();
					// Only the raw body is stored. error_code, error_description and status keep
					// their defaults for every caller.
					dataError.error = resp.DataAsText;

					// Per-call error callback first; otherwise the raw body goes to ErrorEvent
					// when it has subscribers.
					if (error == null && (object)this.ErrorEvent != null)
					{
						EventManager.Instance.QueueEvent<string>(this.ErrorEvent, dataError.error);
					}
					else if (error != null)
					{
						error(dataError);
					}
				}

			});

			//adds the tokens in the request header
			if (!String.IsNullOrEmpty(accessToken))
			{
				// As in the first family, an empty token omits the header.
				requestCall.AddHeader("Authorization", "bearer " + accessToken);
			}

			//adds a specific user agent
			requestCall.AddHeader("User-Agent", this.GetUserAgent());

			//Handles post, put and delete specific data
			if (httpMethod == HTTPMethods.Post || httpMethod == HTTPMethods.Put || httpMethod == HTTPMethods.Delete)
			{
				// PUT and DELETE carry a JSON body here as well. jsonData must be non-null for
				// these methods, because Encoding.GetBytes throws on null; GET skips the block, so
				// null is fine there.
				requestCall.AddHeader("Cache-Control", "no-cache");
				requestCall.AddHeader("Content-Type", "application/json; charset=UTF-8");
				requestCall.RawData = System.Text.Encoding.UTF8.GetBytes(jsonData);
			}

			// Every request in this family is pinned through the shared verifier in the same way.
			requestCall.CustomCertificateVerifyer = this._customVerifyer;
			requestCall.UseAlternateSSL = true;

			// The request is returned without waiting for a response.
			requestCall.Send();

			return requestCall;
		}

		#endregion

		//JSON :
		// {"achievements":[{"achievement": "SimpleCityConstruction" }]}
		public void UnlockAward(string accessToken, string aAward)
		{
			// "me" ties the award to the token's user, so a private user token is expected here.
			string endpoint = "/main/v1/user/me/awards";

			// The tag goes into an achievements array built by hand as a single-element list, in
			// the layout shown above.
			string data = "{ \"achievements\":[{\"achievement\": \"" + aAward + "\" }]}";
			// The award is unlocked with a POST; success forwards only the tag.
			RequestCall(accessToken, endpoint, HTTPMethods.Post, data, (string responseText) =>
			{
				if (this.AwardUnlockSuccessEvent != null)
				{
					EventManager.Instance.QueueEvent<string>(this.AwardUnlockSuccessEvent, aAward);
				}
			}, (ApiResponseError dataError) =>
			{
				// The raw error body is re-parsed here, because the second family stores it
				// unparsed in dataError.error.
				bool objSerializationSucceeded = false;
				string error = String.Empty;
				string error_description = String.Empty;
				string error_code = String.Empty;
				string errorStatus = String.Empty;
				object objResult = BestHTTP.JSON.Json.Decode(dataError.error, ref objSerializationSucceeded);

				// The "as" cast yields null when the top level is not an object; values become
				// strings through Convert.ToString.
				Dictionary<string, string> dicResult = (objResult as Dictionary<string, object>)?.ToDictionary(pair => pair.Key, pair => Convert.ToString(pair.Value));

				// On a parse failure the method returns after a warning and queues no fail event.
				if (!objSerializationSucceeded || dicResult == null)
				{
					Debug.LogWarning("Could not parse JSON response!");
					return;
				}

				// Each missing key falls back to "???" so the message below can always be
				// formatted.
				if (!dicResult.TryGetValue("error", out error))
				{
					error = "???";
				}
				if (!dicResult.TryGetValue("error_description", out error_description))
				{
					error_description = "???";
				}
				if (!dicResult.TryGetValue("error_code", out error_code))
				{
					error_code = "???";
				}
				if (!dicResult.TryGetValue("status", out errorStatus))
				{
					errorStatus = "???";
				}

				// Code 12 with description "Already unlocked" yields "(12) Already unlocked";
				// without either key it becomes "(???) ???".
				var resultMessage = string.Format("({0}) {1}", error_code, error_description);
				if (this.AwardUnlockFailEvent != null)
				{
					EventManager.Instance.QueueEvent<string, string>(this.AwardUnlockFailEvent, aAward, resultMessage);
				}
			});
		}

		//JSON :
		// HTTPMethods.Delete
		// "achievements": [
		//    {
		//    "achievement": "VeryStrangeBone"
		//    }
		// ]
		public void RemoveAward(string accessToken, string aAward)
		{
			// Same array body and endpoint as UnlockAward, sent as a DELETE, which is why this
			// family writes bodies for DELETE.
			string endpoint = "/main/v1/user/me/awards";

			string data = "{\"achievements\":[{\"achievement\": \"" + aAward + "\" }]}";
			RequestCall(accessToken, endpoint, HTTPMethods.Delete, data, (string responseText) =>
			{
				// Success uses the removal event; failure below shares AwardUnlockFailEvent and
				// the same "(code) description" formatting.
				if (this.AwardRemovedSuccessEvent != null)
				{
					EventManager.Instance.QueueEvent<string>(this.AwardRemovedSuccessEvent, aAward);
				}
			}, (ApiResponseError dataError) =>
			{
				bool objSerializationSucceeded = false;
				string error = String.Empty;
				string error_description = String.Empty;
				string error_code = String.Empty;
				string errorStatus = String.Empty;
				// Same decoding as in UnlockAward: no fail event when the body is not a JSON
				// object.
				object objResult = BestHTTP.JSON.Json.Decode(dataError.error, ref objSerializationSucceeded);

				Dictionary<string, string> dicResult = (objResult as Dictionary<string, object>)?.ToDictionary(pair => pair.Key, pair => Convert.ToString(pair.Value));

				if (!objSerializationSucceeded || dicResult == null)
				{
					Debug.LogWarning("Could not parse JSON response!");
					return;
				}

				if (!dicResult.TryGetValue("error", out error))
				{
					error = "???";
				}
				if (!dicResult.TryGetValue("error_description", out error_description))
				{
					error_description = "???";
				}
				if (!dicResult.TryGetValue("error_code", out error_code))
				{
					error_code = "???";
				}
				if (!dicResult.TryGetValue("status", out errorStatus))
				{
					errorStatus = "???";
				}

				var resultMessage = string.Format("({0}) {1}", error_code, error_description);
				if (this.AwardUnlockFailEvent != null)
				{
					EventManager.Instance.QueueEvent<string, string>(this.AwardUnlockFailEvent, aAward, resultMessage);
				}
			});
		}

		//Retrieve information on user awards.
		public HTTPRequest GetAchievement(string accessToken, int PlayerWWWId)
		{
			// The id is escaped though digits pass unchanged. Offset 0 and limit 40 are fixed, so
			// only that first window of awards is requested.
			string endpoint = string.Format("/main/v1/user/{0}/awards?game={1}&offset={2}&limit={3}", Uri.EscapeDataString(PlayerWWWId.ToString()), GAME_ID, 0, 40);

			// Uses the first family with GET and default logs off. The named methods below are the
			// two callbacks.
			return RequestCall(accessToken, endpoint, false, null, false, HTTPMethods.Get, GetAchievementSuccess, GetAchievementError);
		}

		//JSON :
		//{"info":"FS","status":200,"error":null,"data":{"awards":[{"id":34,"awarded_cet":"2016-11-11T11:31:48.519+00:00","awarded_ts":1478863908,"originality":null,"rarity":null,"info_id":null,"table_id":null,"tag":"AchievementStarter"},{"id":54,"awarded_cet":"2016-11-11T11:31:48.740+00:00","awarded_ts":1478863908,"originality":null,"rarity":null,"info_id":null,"table_id":null,"tag":"CarcassonneAchiev6"}]}}
		private void GetAchievementSuccess(string aJsonData)
		{
			// Runs only for responses without an error_description, because the first family
			// filtered those out. It walks data.awards and builds one AwardStructure per entry.
			bool objSerializationSucceeded = false;

			object objResult = BestHTTP.JSON.Json.Decode(aJsonData, ref objSerializationSucceeded);

			Dictionary<string, object> dicResult = objResult as System.Collections.Generic.Dictionary<string, object>;

			// An undecodable body goes to the error event with the raw text as its description.
			if (!objSerializationSucceeded)
			{
				ApiResponseError dataError = new ApiResponseError();
				dataError.error = "Json.Decode FAIL";
				dataError.error_description = aJsonData;
				EventManager.Instance.QueueEvent<ApiResponseError>(this.AchievementErrorUnlockedListEvent, dataError);
			}
			else
			{
				// Parsing is skipped when no one subscribes to the list event.
				if (this.AchievementUnlockedListEvent != null)
				{
					// The data and awards keys are read without checks, so a body lacking them
					// throws here.
					Dictionary<string, object> data = dicResult["data"] as System.Collections.Generic.Dictionary<string, object>;
					List<object> awards = data["awards"] as System.Collections.Generic.List<object>;

					List<AwardStructure> awardsList = new List<AwardStructure>();
					for (int i = 0; i < awards.Count; i++)
					{
						Dictionary<string, object> aAwardsElement = awards[i] as System.Collections.Generic.Dictionary<string, object>;
						AwardStructure currentAward = new AwardStructure();
						// BestHTTP's decoder gives numbers as doubles; 34.0 prints as "34", so
						// int.Parse accepts it. awarded_ts 1478863908 still fits in an int, whose
						// limit is 2147483647.
						currentAward.id = int.Parse(aAwardsElement["id"].ToString());
						// An ISO timestamp with an offset such as +00:00 is converted to local
						// time by DateTime.Parse.
						currentAward.awarded_cet = DateTime.Parse(aAwardsElement["awarded_cet"].ToString());
						currentAward.awarded_ts = int.Parse(aAwardsElement["awarded_ts"].ToString());
						// info_id and table_id keep their defaults when they are JSON null.
						// originality and rarity are not read at all.
						if (aAwardsElement["info_id"] != null)
						{
							currentAward.info_id = int.Parse(aAwardsElement["info_id"].ToString());
						}
						if (aAwardsElement["table_id"] != null)
						{
							currentAward.table_id = int.Parse(aAwardsElement["table_id"].ToString());
						}
						currentAward.tag = aAwardsElement["tag"].ToString();

						awardsList.Add(currentAward);
					}

					EventManager.Instance.QueueEvent<List<AwardStructure>>(this.AchievementUnlockedListEvent, awardsList);
				}
			}
		}

		private void GetAchievementError(ApiResponseError aApiResponseError)
		{
			// Request errors for the achievement list go to the same event as decode failures.
			EventManager.Instance.QueueEvent<ApiResponseError>(this.AchievementErrorUnlockedListEvent, aApiResponseError);
		}

		//~~~~~~~~~~~~~~~~~~~
		//     LEADERBOARD
		//~~~~~~~~~~~~~~~~~~~
		public event Action<int> OnPutScoreOnLeaderboardSucessEvent;
		public event Action<string> OnPutScoreOnLeaderboardFailEvent;
		/// <summary>
		/// Raised both by GetScoreLeaderboard, for one user, and by GetScoresLeaderboard, for a
		/// whole board, so handlers receive both kinds.
		/// </summary>
		public event Action<OnlineLeaderboardData> OnGetScoreOnLeaderboardSucessEvent;
		public event Action<string> OnGetScoreOnLeaderboardFailEvent;
		/// <summary>
		/// Raised by GetGameRanks with the decoded rank list.
		/// </summary>
		public event Action<OnlineRankData> OnGameRanksSucessEvent;
		public event Action<string> OnGameRanksFailEvent;
		/// <summary>
		/// Carries only the m_User entry of the decoded rank data.
		/// </summary>
		public event Action<OnlineRankData.PlayerRank> OnUserRankSucessEvent;
		public event Action<string> OnUserRankFailEvent;

		/// <summary>
		/// Put Score
		/// without WWWId of user
		/// </summary>
		/// <param name="accessTokenPrivate"></param>
		public void PutScoreLeaderboard(string accessTokenPrivate, int score, ELeaderboardPeriod period, string aLeaderboardName)
		{
			// Sends the score for the token's own user ("me").
			if (ApplicationManager.useDebugLog)
			{
				Debug.Log("RestAPI::PutScoreLeaderboard");
			}

			// For score 1250 the body is {"score":1250}.
			string data = "{\"score\":" + score.ToString() + "}";

			// Name "solo" with period week gives a path ending in "/solo/week".
			string endpoint = string.Format(ENDPOINT_LEADERBOARD_PUT, aLeaderboardName, period.ToString());

			if (ApplicationManager.useDebugLog)
			{
				Debug.Log(endpoint);
				Debug.Log(data);
			}
			// PUT through the second family. The success callback does nothing, so no success
			// event is raised.
			RequestCall(accessTokenPrivate, endpoint, HTTPMethods.Put, data, (string responseText) =>
			{
				return;
			}, (ApiResponseError dataError) =>
			{
				// Only dataError.error carries content here, because the second family sets no
				// other field.
				Debug.LogWarning(dataError.error + ", " + dataError.error_code + ", " + dataError.error_description + ", " + dataError.status);

				bool objSerializationSucceeded = false;

				object objResult = BestHTTP.JSON.Json.Decode(dataError.error, ref objSerializationSucceeded);

				Dictionary<string, string> dicResult = (objResult as Dictionary<string, object>)?.ToDictionary(pair => pair.Key, pair => Convert.ToString(pair.Value));

				if (!objSerializationSucceeded)
				{
					Debug.LogWarning("Could not parse JSON response!");
					return;
				}

				if (dicResult.ContainsKey("error_description"))
				{
				}
			});
		}

		/// <summary>
		/// Send the score in the leaderboard
		/// </summary>
		/// <param name="accessTokenPrivate"></param>
		/// <param name="score"></param>
		/// <param name="aLeaderboardName"></param>
		public void PutScoreLeaderboardEver(string accessTokenPrivate, int score, string aLeaderboardName)
		{
			// Same request as PutScoreLeaderboard with the period fixed to ever, so the path ends
			// in "/ever".
			if (ApplicationManager.useDebugLog)
			{
				Debug.Log("RestAPI::PutScoreLeaderboardEver");
			}

			string data = "{\"score\":" + score.ToString() + "}";

			string endpoint = string.Format(ENDPOINT_LEADERBOARD_PUT, aLeaderboardName, RestAPI.ELeaderboardPeriod.ever.ToString());

			if (ApplicationManager.useDebugLog)
			{
				Debug.LogWarning(endpoint);
				Debug.LogWarning(data);
			}

			// Success only logs the response when debug logging is on; no event follows.
			RequestCall(accessTokenPrivate, endpoint, HTTPMethods.Put, data, (string responseText) =>
			{
				if (ApplicationManager.useDebugLog)
				{
					Debug.Log(responseText);
				}
				return;
			}, (ApiResponseError dataError) =>
			{
				Debug.LogWarning(dataError.error + ", " + dataError.error_code + ", " + dataError.error_description + ", " + dataError.status);

				bool objSerializationSucceeded = false;

				object objResult = BestHTTP.JSON.Json.Decode(dataError.error, ref objSerializationSucceeded);

				Dictionary<string, string> dicResult = (objResult as Dictionary<string, object>)?.ToDictionary(pair => pair.Key, pair => Convert.ToString(pair.Value));

				if (!objSerializationSucceeded)
				{
					Debug.LogWarning("Could not parse JSON response!");
					return;
				}

				if (dicResult.ContainsKey("error_description"))
				{
				}
			});
		}

		/// <summary>
		/// Writes to an explicit user id instead of "me".
		/// </summary>
		public void PutScoreLeaderboard_Random(string accessTokenPrivate, int wwwID, ELeaderboardPeriod period, string aLeaderboardName)
		{
			if (ApplicationManager.useDebugLog)
			{
				Debug.LogWarning("RestAPI::PutScoreLeaderboard_Random");
			}
			// The int overload of Random.Range excludes its upper bound, so the score is drawn
			// from 1 to 999.
			string data = "{\"score\":" + UnityEngine.Random.Range(1, 1000).ToString() + "}";

			// The id fills {0}, and the name and period take {1} and {2}.
			string endpoint = string.Format(ENDPOINT_LEADERBOARD_PUT_USER, wwwID.ToString(), aLeaderboardName, period.ToString());

			if (ApplicationManager.useDebugLog)
			{
				Debug.LogWarning(endpoint);
			}
			// Like the other PUTs, success only logs and raises nothing.
			RequestCall(accessTokenPrivate, endpoint, HTTPMethods.Put, data, (string responseText) =>
			{
				if (ApplicationManager.useDebugLog)
				{
					Debug.LogWarning(responseText);
				}
				return;
			}, (ApiResponseError dataError) =>
			{
				Debug.LogWarning(dataError.error + ", " + dataError.error_code + ", " + dataError.error_description + ", " + dataError.status);

				bool objSerializationSucceeded = false;
				object objResult = BestHTTP.JSON.Json.Decode(dataError.error, ref objSerializationSucceeded);

				Dictionary<string, string> dicResult = (objResult as Dictionary<string, object>)?.ToDictionary(pair => pair.Key, pair => Convert.ToString(pair.Value));

				if (!objSerializationSucceeded)
				{
					Debug.LogWarning("Could not parse JSON response!");
					return;
				}

				if (dicResult.ContainsKey("error_description"))
				{
				}
			});
		}

		/// <summary>
		/// Reads one user's score, for the given id, leaderboard and period.
		/// </summary>
		public void GetScoreLeaderboard(string accessTokenPublic, int wwwID, ELeaderboardPeriod period, string aLeaderboardName)
		{
			if (ApplicationManager.useDebugLog)
			{
				Debug.Log("RestAPI::GetScoreLeaderboard");
			}

			string endpoint = string.Format(ENDPOINT_LEADERBOARD_GET_USER, wwwID, aLeaderboardName, period.ToString());

			if (ApplicationManager.useDebugLog)
			{
				Debug.LogWarning(endpoint);
			}
			// A GET with null body, which this family accepts because GET skips the body. No error
			// callback is given, so HTTP errors go to ErrorEvent.
			RequestCall(accessTokenPublic, endpoint, HTTPMethods.Get, null, (string responseText) =>
			{
				// Json string parsing to BestHTTP Dictionary Object
				bool objSerializationSucceeded = false;
				object objResult = BestHTTP.JSON.Json.Decode(responseText, ref objSerializationSucceeded);

				if (!objSerializationSucceeded)
				{
					Debug.LogWarning("RestAPI::GetGameData probleme with result");
					Debug.LogWarning("Could not parse JSON response!");
					// Failure sends the raw text on the fail event so the caller can see what came
					// back.
					EventManager.Instance.QueueEvent<string>(this.OnGetScoreOnLeaderboardFailEvent, responseText);
					return;
				}

				// Whatever Decode produced is passed to OnlineLeaderboardData; if the top level is
				// not an object, that is null.
				EventManager.Instance.QueueEvent<OnlineLeaderboardData>(this.OnGetScoreOnLeaderboardSucessEvent, new OnlineLeaderboardData(objResult as Dictionary<string, object>));
			}, null);
		}

		/// <summary>
		/// Reads a whole leaderboard for one period and reports on the same event pair as the
		/// single-user read.
		/// </summary>
		public void GetScoresLeaderboard(
			string accessTokenPublic,
			ELeaderboardPeriod period,
			string aLeaderboardName)
		{
			if (ApplicationManager.useDebugLog)
			{
				UnityEngine.Debug.LogWarning("RestAPI::GetScoresLeaderboard");
			}
			// {0} is the leaderboard name and {1} the lowercase period, for example a path ending
			// in "/solo/day".
			string endpoint = string.Format(ENDPOINT_LEADERBOARD_GET_ALL, aLeaderboardName, period.ToString());
			if (ApplicationManager.useDebugLog)
			{
				UnityEngine.Debug.LogWarning(endpoint);
			}
			RequestCall(accessTokenPublic, endpoint, HTTPMethods.Get, null, (string responseText) =>
			{
				// Json string parsing to BestHTTP Dictionary Object
				bool objSerializationSucceeded = false;
				object objResult = BestHTTP.JSON.Json.Decode(responseText, ref objSerializationSucceeded);
				Dictionary<string, object> dicResult = objResult as System.Collections.Generic.Dictionary<string, object>;

				if (!objSerializationSucceeded)
				{
					Debug.LogWarning("RestAPI::GetGameData probleme with result");
					Debug.LogWarning("Could not parse JSON response!");
					EventManager.Instance.QueueEvent<string>(this.OnGetScoreOnLeaderboardFailEvent, responseText);
					return;
				}

				//case result is OK we stock the data in an apropriate Object
				OnlineLeaderboardData leaderboardData = new OnlineLeaderboardData(dicResult);
				EventManager.Instance.QueueEvent<OnlineLeaderboardData>(this.OnGetScoreOnLeaderboardSucessEvent, leaderboardData);
			}, null);

		}

		/// <summary>
		/// Reads the game's rank list. By default the established list is requested; passing true
		/// asks for the provisional one.
		/// </summary>
		public void GetGameRanks(string accessTokenPublic, bool aProvisionalType = false)
		{
			if (ApplicationManager.useDebugLog)
			{
				UnityEngine.Debug.LogWarning("RestAPI::GetGameRanks");
			}

			string ProvisionalType = "established";
			if (aProvisionalType)
			{
				ProvisionalType = "provisional";
			}

			// The chosen word fills the one placeholder, for example ".../rank/provisional".
			string endpoint = string.Format(ENDPOINT_GAME_RANKS, ProvisionalType);

			if (ApplicationManager.useDebugLog)
			{
				UnityEngine.Debug.LogWarning(endpoint);
			}
			RequestCall(accessTokenPublic, endpoint, HTTPMethods.Get, null, (string responseText) =>
			{
				// Json string parsing to BestHTTP Dictionary Object
				bool objSerializationSucceeded = false;
				object objResult = BestHTTP.JSON.Json.Decode(responseText, ref objSerializationSucceeded);

				Dictionary<string, object> dicResult = objResult as System.Collections.Generic.Dictionary<string, object>;

				if (!objSerializationSucceeded)
				{
					Debug.LogWarning("RestAPI::GetGameData probleme with result");
					Debug.LogWarning("Could not parse JSON response!");
					EventManager.Instance.QueueEvent<string>(this.OnGameRanksFailEvent, responseText);
					return;
				}

				//case result is OK we stock the data in an apropriate Object

				OnlineRankData onlineRankData = new OnlineRankData(dicResult);
				// The whole decoded rank list reaches subscribers.
				EventManager.Instance.QueueEvent<OnlineRankData>(this.OnGameRanksSucessEvent, onlineRankData);
			}, null);

		}

		/// <summary>
		/// Reads one user's rank. It builds the full OnlineRankData and then publishes only its
		/// m_User entry.
		/// </summary>
		public void GetUserRank(string accessTokenPublic, int aWWWId)
		{
			if (ApplicationManager.useDebugLog)
			{
				UnityEngine.Debug.LogWarning("RestAPI::GetUserRank");
			}

			// The id is placed as digits; the user id is the only varying part of this path.
			string endpoint = string.Format(ENDPOINT_USER_RANK, aWWWId.ToString());

			if (ApplicationManager.useDebugLog)
			{
				UnityEngine.Debug.LogWarning(endpoint);
			}

			RequestCall(accessTokenPublic, endpoint, HTTPMethods.Get, null, (string responseText) =>
			{
				// Json string parsing to BestHTTP Dictionary Object
				bool objSerializationSucceeded = false;
				object objResult = BestHTTP.JSON.Json.Decode(responseText, ref objSerializationSucceeded);

				Dictionary<string, object> dicResult = objResult as System.Collections.Generic.Dictionary<string, object>;

				if (!objSerializationSucceeded)
				{
					Debug.LogWarning("RestAPI::GetGameData probleme with result");
					Debug.LogWarning("Could not parse JSON response!");
					EventManager.Instance.QueueEvent<string>(this.OnUserRankFailEvent, responseText);
					return;
				}

				//case result is OK we stock the data in an apropriate Object

				OnlineRankData onlineRankData = new OnlineRankData(dicResult);
				// Subscribers receive the PlayerRank alone, not the surrounding rank data.
				EventManager.Instance.QueueEvent<OnlineRankData.PlayerRank>(this.OnUserRankSucessEvent, onlineRankData.m_User);
			}, null);
		}

		//~~~~~~~~~~~~~~~~~~~
		//     GAME DATA
		//~~~~~~~~~~~~~~~~~~~
		public event Action<string> OnPostGameDataSuccessEvent;
		/// <summary>
		/// Carries the raw error body of a failed post.
		/// </summary>
		public event Action<string> OnPostGameDataFailEvent;
		/// <summary>
		/// Carries the decoded top-level object of the caller's own game data.
		/// </summary>
		public event Action<Dictionary<string, object>> OnGetGameDataSuccessEvent;
		public event Action<string> OnGetGameDataFailEvent;
		/// <summary>
		/// Carries the raw text together with the id it was requested for, so replies about several
		/// users can be matched up.
		/// </summary>
		public event Action<string, int> OnGetUserGameDataSuccessEvent;
		public event Action<string, int> OnGetUserGameDataFailEvent;

		/// <summary>
		/// Both avatar events carry the user id, since several avatar requests can be in flight.
		/// </summary>
		public event Action<int, string> OnGetUrlAvatarSucess;
		public event Action<int> OnGetUrlAvatarFail;

		/// <summary>
		/// Send data in Cloud.
		/// Private : Necessary to have a private token to do that
		/// </summary>
		/// <param name="accessTokenPrivate"></param>
		/// <param name="data"></param>
		public void PostGameData(string accessTokenPrivate, string data)
		{
			// The data string is sent unchanged as the JSON body of a POST to the caller's own
			// game-data resource.
			if (ApplicationManager.useDebugLog)
			{
				UnityEngine.Debug.Log("RestAPI::PostGameData");
			}

			RequestCall(accessTokenPrivate, ENDPOINT_MY_GAMEDATA, HTTPMethods.Post, data, (string responseText) =>
			{
				if (ApplicationManager.useDebugLog)
				{
					UnityEngine.Debug.Log(responseText);
				}

				if (this.OnPostGameDataSuccessEvent != null)
				{
					// The event echoes the posted data, not the response, so subscribers learn
					// which payload was stored.
					EventManager.Instance.QueueEvent<string>(this.OnPostGameDataSuccessEvent, data);
				}

				return;
			}, (ApiResponseError dataError) =>
			{
				UnityEngine.Debug.LogError("PostGameData " + data);

				UnityEngine.Debug.LogError(dataError.error);
				UnityEngine.Debug.LogError(dataError.error_code);
				UnityEngine.Debug.LogError(dataError.error_description);
				UnityEngine.Debug.LogError(dataError.status);
				// The fail event is queued before the decode attempt, so it fires whether or not
				// the error body is JSON.
				EventManager.Instance.QueueEvent<string>(this.OnPostGameDataFailEvent, dataError.error);
				bool objSerializationSucceeded = false;
				object objResult = BestHTTP.JSON.Json.Decode(dataError.error, ref objSerializationSucceeded);
				if (!objSerializationSucceeded)
				{
					UnityEngine.Debug.LogError("Could not parse JSON response!");
					return;
				}
			});
		}

		/// <summary>
		/// Get the gameData online
		/// Private : Necessary to have a private token to do that
		/// No extra field in this case
		/// </summary>
		/// <param name="accessToken"></param>
		public void GetGameData(string accessToken)
		{
			// The user id comes from the connected player in the NordadexManager persistence, so a
			// player must be connected before calling. This is the first family, so a response
			// carrying error_description goes to ErrorEvent.
			RequestCall(accessToken, string.Format(ENDPOINT_USER_GAMEDATA, MonoSingleton<NordadexManager>.Instance.VelsavikManager.Persistence.ConnectedPlayer.w_w_w_id), true, null, true, HTTPMethods.Get, (string responseText) =>
			{
				bool objSerializationSucceeded = false;
				object objResult = BestHTTP.JSON.Json.Decode(responseText, ref objSerializationSucceeded);
				Dictionary<string, object> dicResult = objResult as System.Collections.Generic.Dictionary<string, object>;
				if (!objSerializationSucceeded)
				{
					Debug.LogWarning("RestAPI::GetGameData probleme with result");
					EventManager.Instance.QueueEvent<string>(OnGetGameDataFailEvent, responseText);
					return;
				}

				// Subscribers receive the decoded dictionary rather than text.
				EventManager.Instance.QueueEvent<Dictionary<string, object>>(this.OnGetGameDataSuccessEvent, dicResult);
			}, null);
		}

		/// <summary>
		/// Get the gameData online for a users
		/// Private : Necessary to have a private token to do that
		/// No extra field in this case
		/// </summary>
		/// <param name="accessToken"></param>
		/// <param name="aWWWId"></param>
		public void GetGameData(string accessToken, int aWWWId)
		{
			// Same read for an explicit user id.
			string otherEndPoint = string.Format(ENDPOINT_USER_GAMEDATA, aWWWId);

			RequestCall(accessToken, otherEndPoint, true, null, true, HTTPMethods.Get, (string responseText) =>
			{
				bool objSerializationSucceeded = false;
				object objResult = BestHTTP.JSON.Json.Decode(responseText, ref objSerializationSucceeded);

				// The decode only validates the reply. On success the raw text, not the
				// dictionary, is published together with the id.
				if (!objSerializationSucceeded)
				{
					Debug.LogWarning("RestAPI::GetGameData probleme with result");
					Debug.LogWarning("Could not parse JSON response!");
					EventManager.Instance.QueueEvent<string, int>(OnGetUserGameDataFailEvent, responseText, aWWWId);
					return;
				}

				EventManager.Instance.QueueEvent<string, int>(this.OnGetUserGameDataSuccessEvent, responseText, aWWWId);
			}, null);
		}

		/// <summary>
		/// Delete the gameData online
		/// Private : Necessary to have a private token to do that
		/// No extra field in this case
		/// </summary>
		/// <param name="accessTokenPrivate"></param>
		public void DeleteGameData(string accessTokenPrivate, string json)
		{
			// A DELETE on the caller's own game data, with the caller's JSON as body. Success only
			// logs.
			RequestCall(accessTokenPrivate, ENDPOINT_MY_GAMEDATA, HTTPMethods.Delete, json, (string responseText) =>
			{
				if (ApplicationManager.useDebugLog)
				{
					Debug.LogWarning(responseText);
				}
			}, (ApiResponseError dataError) =>
			{
				Debug.LogWarning(dataError.error);
				Debug.LogWarning(dataError.error_code);
				Debug.LogWarning(dataError.error_description);
				Debug.LogWarning(dataError.status);

				bool objSerializationSucceeded = false;
				object objResult = BestHTTP.JSON.Json.Decode(dataError.error, ref objSerializationSucceeded);

				// Values are turned into strings so each one can be logged below; a top level that
				// is not an object gives null.
				Dictionary<string, string> dicResult = (objResult as Dictionary<string, object>)?.ToDictionary(pair => pair.Key, pair => Convert.ToString(pair.Value));

				if (!objSerializationSucceeded)
				{
					Debug.LogWarning("Could not parse JSON response!");
					return;
				}

				if (dicResult != null)
				{
					// Logs every value of the error object, one warning each.
					ICollection keys = dicResult.Keys;
					foreach (string key in keys)
					{
						Debug.LogWarning((dicResult[key]).ToString());
					}
				}
				else
				{
					Debug.LogWarning("Error request but no dataError");
				}
			});
		}

		public void GetAvatar(string accessToken, int PlayerWWWId)
		{
			// GET on "/main/v1/user/" plus the id. The avatar URL is taken from data.user.avatar.
			RequestCall(accessToken, ENDPOINT_USER + PlayerWWWId, true, null, true, HTTPMethods.Get, (string responseText) =>
			{
				bool objSerializationSucceeded = false;
				string urlAvatar = string.Empty;

				object objResult = BestHTTP.JSON.Json.Decode(responseText, ref objSerializationSucceeded);

				Dictionary<string, object> dicResult = objResult as System.Collections.Generic.Dictionary<string, object>;

				if (!objSerializationSucceeded)
				{
					Debug.LogWarning("RestAPI::GetAvatar probleme with result");

					EventManager.Instance.QueueEvent<int>(this.OnGetUrlAvatarFail, PlayerWWWId);
				}
				else
				{
					// The "data" key is read without a check, so it has to be present. The user
					// and avatar levels are checked, and a missing one raises the fail event with
					// the id.
					Dictionary<string, object> dataResult = dicResult["data"] as System.Collections.Generic.Dictionary<string, object>;

					if (dataResult.ContainsKey("user"))
					{
						Dictionary<string, object> userResult = dataResult["user"] as System.Collections.Generic.Dictionary<string, object>;

						if (userResult.ContainsKey("avatar"))
						{
							// The avatar value is cast to string and published with the id it was
							// asked for.
							EventManager.Instance.QueueEvent<int, string>(this.OnGetUrlAvatarSucess, PlayerWWWId, (string)userResult["avatar"]);
						}
						else
						{
							EventManager.Instance.QueueEvent<int>(this.OnGetUrlAvatarFail, PlayerWWWId);
						}
					}
					else
					{
						EventManager.Instance.QueueEvent<int>(this.OnGetUrlAvatarFail, PlayerWWWId);
					}
				}
			}, null);
		}

		/// <summary>
		/// BestHTTP certificate callback that accepts a chain only up to a pinned public key from
		/// NetworkParameters.
		/// </summary>
		private class CustomVerifier : ICertificateVerifyer
		{
			/// <summary>
			/// The reference comes from RestAPI's constructor; the pin list is read from it on
			/// every handshake.
			/// </summary>
			private NetworkParameters _networkParameters;

			public CustomVerifier(NetworkParameters networkParameters)
			{
				this._networkParameters = networkParameters;
			}

			#region ICertificateVerifyer implementation

			/// <summary>
			/// Walks the chain from the leaf, checking that each certificate is in date, that the
			/// leaf matches the host, and that each certificate is signed by the next one. It stops
			/// with true at the first certificate whose key is pinned. An empty chain or a chain
			/// with no pinned key returns false. With [leaf, intermediate, root] and the
			/// intermediate pinned, step 0 checks the leaf, and step 1 verifies the leaf with the
			/// intermediate's key and finds the pin; the root is never examined.
			/// </summary>
			public bool IsValid(Uri serverUri, X509CertificateStructure[] certs)
			{
				bool valid = false;
				Org.BouncyCastle.X509.X509Certificate previous = null;
				// The !valid condition ends the walk once a pin matches, so certificates above the
				// pinned one go unchecked.
				for (int index = 0; index < certs.Length && !valid; index++)
				{
					// The chain up to the pinned certificate must hold: each one in date and signed by the next, the first naming the server.
					Org.BouncyCastle.X509.X509Certificate certificate = new Org.BouncyCastle.X509.X509Certificate(certs[index]);
					// The host-name test runs only on the first certificate, where previous is
					// still null, using .NET's host matching on the re-encoded certificate.
					if (!certificate.IsValidNow || (previous == null && !System.Security.Cryptography.X509Certificates.X509CertificateLoader.LoadCertificate(certificate.GetEncoded()).MatchesHostname(serverUri.Host)))
					{
						return false;
					}
					if (previous != null)
					{
						try
						{
							// Checks that the certificate seen in the previous step was signed by
							// this certificate's key; Verify throws on a mismatch.
							previous.Verify(certificate.GetPublicKey());
						}
						catch (Exception)
						{
							return false;
						}
					}
					previous = certificate;
					// The key's bit string is compared as text, so pinned entries must be stored
					// in exactly this GetString form.
					string publicKey = certs[index].SubjectPublicKeyInfo.PublicKeyData.GetString();
					foreach (string keyCheck in this._networkParameters.RestAPIPinPublicKeys)
					{
						// An exact, case-sensitive match on any one pinned entry is enough.
						if (publicKey == keyCheck)
						{
							valid = true;
							break;
						}
					}
				}
				return valid;
			}

			#endregion
		}
	}
}
