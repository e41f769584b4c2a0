// Stand-in for Steamworks.NET's SteamAPI and CallResult<T>: a call's result is answered on a later
// frame, when RunCallbacks runs (SteamManager.Update calls it every frame).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Steamworks
{
	public static class SteamAPI
	{
		static ulong lastCall;
		static readonly SortedDictionary<ulong, (object result, int frame)> answers = new SortedDictionary<ulong, (object, int)>();
		static readonly Dictionary<ulong, Action<object>> awaited = new Dictionary<ulong, Action<object>>();

		/// <summary>Delivers the answers of calls made on earlier frames to the CallResults awaiting them.</summary>
		public static void RunCallbacks()
		{
			foreach (ulong call in answers.Where(a => a.Value.frame < Time.frameCount).Select(a => a.Key).ToList())
			{
				object result = answers[call].result;
				answers.Remove(call);
				if (awaited.Remove(call, out Action<object> deliver)) deliver(result);
			}
		}

		internal static SteamAPICall_t Answer(object result)
		{
			answers[++lastCall] = (result, Time.frameCount);
			return new SteamAPICall_t(lastCall);
		}

		internal static void Await(SteamAPICall_t call, Action<object> deliver)
		{
			awaited[call.m_SteamAPICall] = deliver;
			_ = SteamManager.s_instance; // its Update runs RunCallbacks
		}

		internal static void Forget(SteamAPICall_t call) { awaited.Remove(call.m_SteamAPICall); }

		/// <summary>For the engine's reset: no call pending, the service read again from the new save folder.</summary>
		internal static void Reset()
		{
			answers.Clear();
			awaited.Clear();
			SteamUserStats.Unload();
			SteamManager.instance = null;
		}
	}

	public sealed class CallResult<T>
	{
		public delegate void APIDispatchDelegate(T param, bool bIOFailure);

		APIDispatchDelegate func;
		SteamAPICall_t call;

		public static CallResult<T> Create(APIDispatchDelegate func) => new CallResult<T> { func = func };

		/// <summary>Awaits the answer to a call; a call awaited before and not yet answered is forgotten.</summary>
		public void Set(SteamAPICall_t hAPICall, APIDispatchDelegate func = null)
		{
			if (func != null) this.func = func;
			SteamAPI.Forget(call);
			call = hAPICall;
			SteamAPI.Await(hAPICall, result => this.func((T)result, false));
		}
	}
}
