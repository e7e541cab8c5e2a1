/*
 * Stores a referrer string pushed from native code and raises onMessageReceive. It sends the
 * referrer as a GET request to a log URL built from the game id, the device UUID and the referrer
 * resource.
 */
using Percent.Http;
using UnityEngine;
using UnityEngine.Events;

namespace Percent
{
	public class AndroidReferrerRequester : HttpsClient
	{
		public UnityEvent onMessageReceive;

		private string message;

		public void onNativeMessageReceive(string message)
		{
			this.message = message;
			onMessageReceive.Invoke();
		}

		internal void request()
		{
			sendGETRequest(getUrl(), doTest: false);
		}

		private string getUrl()
		{
			string url = HttpsClient.resolve(PercentHttpConfig.GET_REQ_LOG);
			HttpsClient.addResource(ref url, Config.GAME_ID);
			HttpsClient.addResource(ref url, UUIDLoader.uuid);
			HttpsClient.addResource(ref url, PercentHttpConfig.REQ_RESOURCE_REFERRER);
			Parameter parameter = new Parameter(url);
			// This uses the last stored message, which stays null until onNativeMessageReceive has
			// run.
			parameter.addParamater("referrer", message);
			return parameter.getUrl();
		}
	}
}
