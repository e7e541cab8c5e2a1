/*
 * Per-platform hooks for the Play Games client: build a PlatformConfiguration from client
 * settings, create a TokenClient with a reset flag, fetch player stats through a callback with a
 * status code, and set popup gravity.
 */
using System;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Multiplayer;
using GooglePlayGames.Native;
using GooglePlayGames.Native.PInvoke;
using UnityEngine;

namespace GooglePlayGames
{
	internal interface IClientImpl
	{
		// Methods
		PlatformConfiguration CreatePlatformConfiguration(PlayGamesClientConfiguration clientConfig);
		TokenClient CreateTokenClient(bool reset);
		void GetPlayerStats(IntPtr apiClientPtr, Action<CommonStatusCodes, GooglePlayGames.BasicApi.PlayerStats> callback);
		void SetGravityForPopups(IntPtr apiClient, Gravity gravity);
	}
}
