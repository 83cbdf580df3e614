/*
 * Wraps Google Play Games sign-in, profile lookup, leaderboard scores and achievements behind one
 * lazily created shared instance. InitializeGPGS must run first: it activates PlayGamesPlatform as
 * Social.Active, which the casts in the sign-out and achievement methods rely on, and then starts
 * sign-in. Sign-in starts a 10-second LogInTimeOut coroutine on the User singleton, and
 * LoginCallBackGPGS stops it, stores the player id on success and then calls ServerConnect. Most
 * methods first check Social.localUser.authenticated and do nothing or return null when it is
 * false, and report outcomes are only logged.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class GooglePlayGameManager
{
	// ===============  Instance  ===============
	static GooglePlayGameManager Getinstance = null; 
	/// <summary>
	/// Created on first access with no locking, so every caller shares this one object and its
	/// leaderboard tables.
	/// </summary>
	public static GooglePlayGameManager Instance														
	{																				
		get																			
		{																			
			if(null == Getinstance)													
				Getinstance = new GooglePlayGameManager();
			return Getinstance;
		}
	}

	public void InitializeGPGS()
	{
		// GPGS 초기화
		PlayGamesPlatform.Activate();
		LoginGPGS();
	}

	// 인증
	public void LoginGPGS()
	{
		// When the user is already authenticated, no timeout is started and the callback does not
		// run again, so ServerConnect is not repeated.
		if(!Social.localUser.authenticated)
		{
			// Started before Authenticate so that even a callback that arrives at once can stop
			// it. The coroutine name must match the one stopped in LoginCallBackGPGS.
			Singleton<User>.Instance.StartCoroutine("LogInTimeOut", 10.0f);
			// GPGS 로그인 인증요청
			Social.localUser.Authenticate(LoginCallBackGPGS);
		}
	}

	// 로그아웃
	public void LogOutGPGS()
	{
		if(Social.localUser.authenticated)
		{
			((PlayGamesPlatform)Social.Active).SignOut();
		}
	}

	// 프로필 이미지
	public Texture2D GetImageGPGS()
	{
		if(Social.localUser.authenticated)
		{
			return Social.localUser.image;
		}
		else
			return null;
	}


	// 닉네임
	public string GetNameGPGS()
	{
		if(Social.localUser.authenticated)
		{
			return Social.localUser.userName;
		}
		else
			return null;
	}

	// id
	public string GetIDGPGS()
	{
		if(Social.localUser.authenticated)
		{
			return Social.localUser.id;
		}
		else
			return null;
	}

	public void LeaderBoardReportScore(int value, string leaderBoardID)
	{
		if(Social.localUser.authenticated)
		{
			// The int score is widened to long for ReportScore, and success or failure is only
			// written to the log.
			Social.ReportScore(value, leaderBoardID, success => 
			                   {Debug.Log(success);                        
			});
		}
	}

	public void SectionLeaderBoardReportScore(Section section, int stage, long value)
	{
		if(Social.localUser.authenticated)
		{
			// stage is 1-based, so stage 1 reads index 0 of that section's table. A section not
			// listed here reports nothing.
			if(section == Section.Grassland)
				Social.ReportScore(value, grassLeaderboardID[stage-1], success => 
				                   {Debug.Log(success);                        
				});
			else if(section == Section.Desert)
				Social.ReportScore(value, desertLeaderboardID[stage-1], success => 
				                   {Debug.Log(success);                        
				});
			else if(section == Section.Jungle)
				Social.ReportScore(value, jungleLeaderboardID[stage-1], success => 
				                   {Debug.Log(success);                        
				});
			else if(section == Section.Lava)
				Social.ReportScore(value, lavaLeaderboardID[stage-1], success => 
				                   {Debug.Log(success);                        
				});
			else if(section == Section.Ice)
				Social.ReportScore(value, iceLeaderboardID[stage-1], success => 
				                   {Debug.Log(success);                        
				});
			else if(section == Section.Chaos)
				Social.ReportScore(value, chaosLeaderboardID[stage-1], success => 
				                   {Debug.Log(success);                        
				});
		}
	}

	public void AchievementReportProgress(string achievementID, double progress)
	{
		if(Social.localUser.authenticated)
		{
			Social.ReportProgress(achievementID, progress, success => 
			                      {Debug.Log(success);                        
			});
		}
	}

	public void AchievementIncrease(string achievementID, int steps)
	{
		if(Social.localUser.authenticated)
		{
			((PlayGamesPlatform)Social.Active).IncrementAchievement(achievementID, steps, success => 
			                                                {Debug.Log(success);                        
			});
		}
	}

	// 주어진 id 의 업적 획득
	public GooglePlayGames.BasicApi.Achievement LoadAchievement(string achievementID)
	{
		// The cast requires InitializeGPGS to have activated PlayGamesPlatform first.
		return ((PlayGamesPlatform)Social.Active).GetAchievement(achievementID);
	}

	// 모든 업적의 정보 받아옴.
	public void LoadAchievements()
	{
		((PlayGamesPlatform)Social.Active).LoadAchievements(achievements =>
                                              {
			if (achievements.Length > 0) 
			{
				Debug.Log("Got " + achievements.Length + " achievement instances");
				string myAchievements = "My achievements:\n";
				foreach (IAchievement achievement in achievements)
					myAchievements += string.Format("\t{0} {1} {2} {3}\n", achievement.id, achievement.percentCompleted, achievement.completed, achievement.lastReportedDate);
				Debug.Log(myAchievements);
			}
			else
				Debug.Log("No achievements returned");
		});
	}

	public double LoadAchievementProgress(string achievementID)
	{
		// -1 marks that no progress value has been found yet.
		double progress = -1;
		((PlayGamesPlatform)Social.Active).LoadAchievements(achievements =>
		                                      {
			if (achievements.Length > 0) 
			{
				// Once any achievements arrive, an id that is not among them yields 0 rather than
				// -1.
				progress = 0;
				Debug.Log("Got " + achievements.Length + " achievement instances");
				string myAchievements = "My achievements:\n";
				foreach (IAchievement achievement in achievements)
				{
					if(achievementID == achievement.id)
					{
						progress = achievement.percentCompleted;
					}
				}
				Debug.Log(myAchievements);
			}
			else
				Debug.Log("No achievements returned");
		});

		// Runs when the callback has not set progress by the time LoadAchievements returns, so the
		// platform's cached entry supplies the percentage instead.
		if(progress < 0)
		{
			GooglePlayGames.BasicApi.Achievement cached = ((PlayGamesPlatform)Social.Active).GetAchievement(achievementID);
			// For example, an incremental achievement at 3 of 10 steps gives 3 * 100.0 / 10 =
			// 30.0, and a non-incremental one gives 100.0 if unlocked, else 0.0. With no cached
			// entry, -1 is returned.
			if(cached != null)
				progress = (cached.IsIncremental && cached.TotalSteps > 0) ? cached.CurrentSteps * 100.0 / cached.TotalSteps : (cached.IsUnlocked ? 100.0 : 0.0);
		}
		return progress;
	}

	// 업적 UI로 이동
	public void ShowAchievmentUI()
	{
		Social.ShowAchievementsUI();
	}

	//리더보드 UI로 이동
	public void ShowLeaderBoard()
	{
		Social.ShowLeaderboardUI();
	}

	public void LoginCallBackGPGS(bool result)
	{
		// Stops the timeout started in LoginGPGS, whatever the result.
		Singleton<User>.Instance.StopCoroutine("LogInTimeOut");
		if(result)
		{
			Singleton<User>.Instance.SetUserID(Social.localUser.id);
		}

		// Called on both success and failure; on failure no user id is set here.
		Singleton<User>.Instance.ServerConnect();
	}

	/// <summary>
	/// Per-section leaderboard ids, indexed by stage minus one in SectionLeaderBoardReportScore.
	/// </summary>
	string[] grassLeaderboardID = 
	{
	};
	
	string[] desertLeaderboardID = 
	{
	};
	
	string[] jungleLeaderboardID = 
	{
	};
	
	string[] lavaLeaderboardID = 
	{
	};

	 
	string[] iceLeaderboardID = 
	{
	};
	
	string[] chaosLeaderboardID = 
	{
	};

}
