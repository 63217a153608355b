// Stand-ins for the sign-in, leaderboard, sharing, store-rating and ad services (not rebuilt): each
// prints one line saying what it was asked, and nothing else.
using System;
using UnityEngine;

public static class Utilities
{
	public static void EnablePlusOneButton(bool enable, int size, int annotation, int x, int y)
	{
		Console.WriteLine("[services] +1 button enabled " + enable);
	}

	public static void PostScore(int score, int leaderboard)
	{
		Console.WriteLine("[services] post score " + score + " to leaderboard " + leaderboard);
	}

	public static void Share(string text)
	{
		Console.WriteLine("[services] share \"" + text + "\"");
	}

	public static void GotoRating()
	{
		Console.WriteLine("[services] open store rating");
	}

	public static void ShowLeaderBoard(int leaderboard)
	{
		Console.WriteLine("[services] show leaderboard " + leaderboard);
	}

	public static void EndSessionLog()
	{
		Console.WriteLine("[services] end session log");
	}
}

public class MPServices
{
	public static readonly MPServices Instance = new MPServices();

	public void SignIn()
	{
		Console.WriteLine("[services] sign in");
	}
}

public class FullScreenAdController : MonoBehaviour
{
}

// Shows no ad: tells its delegate that the interstitial started and, a moment later, that the user
// closed it.
public class TGCustomAds : MonoBehaviour
{
	GameObject m_delegate;

	public void SetDelegate(GameObject go)
	{
		m_delegate = go;
	}

	public void ShowInterstitial()
	{
		Console.WriteLine("[ads] show interstitial");
		if (m_delegate)
			m_delegate.SendMessage("OnCustomCustomFullScreenAdsStartedFromTGCustomAds");
		Invoke("CloseInterstitial", 1f);
	}

	void CloseInterstitial()
	{
		if (m_delegate)
			m_delegate.SendMessage("OnCustomCustomFullScreenAdsClosedFromTGCustomAds");
	}
}
