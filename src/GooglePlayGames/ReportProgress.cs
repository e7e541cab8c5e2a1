using System;
using GooglePlayGames.BasicApi.Multiplayer;
using UnityEngine;

namespace GooglePlayGames
{
	/// <summary>
	/// Delegate that reports progress on an incremental achievement ID.
	/// </summary>
	/// <param name="id">Identifier.</param>
	/// <param name="progress">Progress so far.</param>
	/// <param name="callback">A callback to call when the progress has been persisted by the API.  
	/// The parameter will be <c>true</c> if the report succeeded.</param>
	internal delegate void ReportProgress(string id, double progress, Action<bool> callback);
}
