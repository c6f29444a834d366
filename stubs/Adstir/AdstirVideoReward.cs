// Stand-in for the Adstir video-reward SDK. No ad network is here: a spot given to Init loads on
// a later frame, other spots fail; Show of a loaded spot plays a video of a few seconds of game
// time. Callbacks always come on a later frame, never inside the call.
using System;
using System.Collections.Generic;
using UnityEngine;

public class AdstirVideoReward
{
	private const float VideoSeconds = 3f;
	private static readonly HashSet<int> _Spots = new HashSet<int>();
	private static readonly HashSet<int> _Loaded = new HashSet<int>();

	public static Action<int> OnLoad, OnFailToLoad, OnStart, OnComplete, OnCancel, OnClose;

	public static void SetMediaUserID(string id) { Debug.Log("Adstir: media user " + id); }

	public static void Init(string media, int[] spots)
	{
		Debug.Log("Adstir: init " + media);
		_Spots.Clear();
		_Loaded.Clear();
		_Spots.UnionWith(spots);
	}

	public static void Load(int spot)
	{
		Engine.Schedule(0, () =>
		{
			if (_Spots.Contains(spot)) { _Loaded.Add(spot); OnLoad?.Invoke(spot); }
			else { OnFailToLoad?.Invoke(spot); }
		});
	}

	public static void Show(int spot)
	{
		if (!_Loaded.Remove(spot))
		{
			Engine.Schedule(0, () => OnFailToLoad?.Invoke(spot));
			return;
		}
		Debug.Log("Adstir: video playing");
		Engine.Schedule(0, () => OnStart?.Invoke(spot));
		Engine.Schedule(VideoSeconds, () =>
		{
			OnComplete?.Invoke(spot);
			OnClose?.Invoke(spot);
		});
	}
}
