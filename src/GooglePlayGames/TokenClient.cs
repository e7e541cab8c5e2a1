/*
 * Token client: the setters and AddOauthScopes choose what to request, such as auth code, email,
 * ID token, scopes, account, web client ID and popup hiding. FetchTokens and
 * GetAnotherServerAuthCode report through callbacks, and the Get methods read values back.
 */
using System;
using GooglePlayGames.BasicApi.Multiplayer;
using UnityEngine;

namespace GooglePlayGames
{
	internal interface TokenClient
	{
		// Methods
		void AddOauthScopes(params string[] scopes);
		void FetchTokens(bool silent, Action<int> callback);
		void GetAnotherServerAuthCode(bool reAuthenticateIfNeeded, Action<string> callback);
		string GetAuthCode();
		string GetEmail();
		string GetIdToken();
		void SetAccountName(string accountName);
		void SetHidePopups(bool flag);
		void SetRequestAuthCode(bool flag, bool forceRefresh);
		void SetRequestEmail(bool flag);
		void SetRequestIdToken(bool flag);
		void SetWebClientId(string webClientId);
		void Signout();
	}
}
