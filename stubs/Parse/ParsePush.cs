// Stand-in for the Parse SDK's push receiver. The push service is not here: the console player
// delivers a push whose payload the user types.
using System;

namespace Parse
{
	public class ParsePushNotificationEventArgs : EventArgs
	{
		public string StringPayload { get; private set; }

		public ParsePushNotificationEventArgs(string payload) { StringPayload = payload; }
	}

	public static class ParsePush
	{
		public static event EventHandler<ParsePushNotificationEventArgs> ParsePushNotificationReceived;

		/// <summary>A push arrives (the stand-in's entry point, for the player).</summary>
		public static void Receive(string payload)
		{
			ParsePushNotificationReceived?.Invoke(null, new ParsePushNotificationEventArgs(payload));
		}
	}
}
