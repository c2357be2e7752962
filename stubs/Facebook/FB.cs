// Stand-in for the Facebook SDK: never logged in; calls that need a login answer as cancelled on a later frame.
using System;
using UnityEngine;

namespace Facebook.Unity
{
	public delegate void FacebookDelegate<T>(T result) where T : IResult;

	public interface IResult
	{
	}

	public interface IAppInviteResult : IResult
	{
	}

	public class CancelledResult : IAppInviteResult
	{
	}

	public static class FB
	{
		public static bool IsLoggedIn
		{
			get { return false; }
		}

		public static class Mobile
		{
			public static void AppInvite(Uri appLinkUrl, Uri previewImageUrl = null, FacebookDelegate<IAppInviteResult> callback = null)
			{
				Cancel(callback);
			}
		}

		private static void Cancel<T>(FacebookDelegate<T> callback) where T : IResult
		{
			if (callback != null)
			{
				Engine.Later(1, delegate { callback((T)(IResult)new CancelledResult()); });
			}
		}
	}
}
