/*
 * Reports game analytics events, mostly level progress, as name=value parameter strings that are
 * parsed and sent to Flurry, and reports purchases to MAT. The level helpers build comma-separated
 * parameter strings and pass them to Analytics, which turns them into a dictionary. Init starts
 * the Flurry session before events are logged.
 */
using UnityEngine;
using System.Collections.Generic;
using Analytics;
using MATSDK;
using Herocraft.Utils.MoneyFormat;
using System;

public class AnalyticManager
{
	const string ANDROID_API_KEY = "YOUR_FLURRY_API_KEY";
	const string IOS_API_KEY = "YOUR_FLURRY_API_KEY";
	
	public static void Init()
	{
		// The same class constants supply the Android and iOS keys for the session.
		Flurry.Instance.StartSession(ANDROID_API_KEY, IOS_API_KEY);
	}

	/// <summary>
	/// Events are dropped when Flurry.Instance is null. eventParams has the form "A=1,B=2".
	/// </summary>
	public static void Analytics(string eventName, string eventParams)
	{
		if (Flurry.Instance == null)
			return;

		Dictionary<string, string> eventParametres = new Dictionary<string, string>();

		string[] paramSet = eventParams.Split(',');
		foreach (string _paramSet in paramSet)
		{
			string[] param = _paramSet.Split('=');
			// Pieces without exactly one '=', such as "A" or "A=1=2", are skipped, as are pieces
			// with a name or value that is empty after trimming.
			if (param.Length == 2)
			{
				string paramName = param[0].Trim();
				string paramValue = param[1].Trim();

				if (paramName.Length > 0 && paramValue.Length > 0)
				{
					// Dictionary.Add throws on a repeated name, so each parameter name must appear
					// only once per string.
					eventParametres.Add(paramName, paramValue);
				}
			}
		}

		Flurry.Instance.LogEvent(eventName, eventParametres);
	}

	//http://developers.mobileapptracking.com/android-integration_v3/#eventitems
	public static void MatPurchaseEvent (string productID, string bugPrice)
	{
		try
		{
			MATEvent matEvent = new MATEvent("purchase");
			matEvent.eventItems = new MATItem[] {new MATItem(productID)};
			// The revenue comes from the formatted price text via MoneyForMat and double.Parse.
			// Any exception while building or sending the event, including a parse failure, is
			// caught and the purchase is not reported.
			matEvent.revenue = double.Parse(MoneyForMat.GetValue(bugPrice, true));
			matEvent.currencyCode = MoneyForMat.GetDescription(string.Empty, false);

			UnityEngine.Debug.Log("MatPurchaseEvent bugPrice="+bugPrice+";matEvent.revenue="+matEvent.revenue+";matEvent.currencyCode="+matEvent.currencyCode);
			MATBinding.MeasureEvent(matEvent);
		}
		catch(Exception)
		{

		}
    }

    /// <summary>
    /// Adds a leading zero to levels below 10, so level 7 gives "07" and level 12 gives "12".
    /// </summary>
    public static string GetLevelStr(int level)
    {
        string str = level.ToString();
        if (level < 10)
        {
            str = "0" + str;
        }
        return str;
    }

    public static void LevelStartAnalytics(int levelNum, int place)
    { // place == 0 - new, 1-gold, 2-silver; 3-bronze
        string strLevelNum = GetLevelStr(levelNum);

        // InetExist is 1 or 0, depending on Internet.inetExist when the call is made.
        string strParams = "InetExist=" + (Internet.inetExist ? 1 : 0);

        if (place == 0)
        {
            strParams += ",Level="+ strLevelNum;
            strParams += ",Level_replay=0,Level_replay_gold=0,Level_replay_silver=0,Level_replay_bronze=0";

        }
        else
        {
            // Any place other than 0 counts as a replay. With level 5 and place 2 this sends
            // Level=0, Level_replay=05 and Level_replay_silver=05, and the gold and bronze fields
            // stay 0.
            strParams += ",Level=0";
            strParams += ",Level_replay=" + strLevelNum;
            strParams += ",Level_replay_gold=" + (place == 1 ? strLevelNum : "0");
			strParams += ",Level_replay_silver=" + (place == 2 ? strLevelNum : "0");
            strParams += ",Level_replay_bronze=" + (place == 3 ? strLevelNum : "0");
        }

        Analytics("Level_Start", strParams);
    }

    public static void LevelWinAnalytics(string level, bool isNewOpenLevel, int place, int failCounter, int time)
    {
	 	// Each win sends Level_Win or Level_Win_Replay, then one Level_Result event. New levels
	 	// also send the time and try events.
	 	if (isNewOpenLevel)
        {
            Analytics("Level_Win", "Level=" + level);
        }
        else
        {
			Analytics("Level_Win_Replay", "Level_replay=" + level);
        }

        string strParams = "InetExist=" + (Internet.inetExist ? 1 : 0);
		if (isNewOpenLevel)
        {
            strParams += ",Level="+level+",Level_replay=0";
		}
        else
        {
            strParams += ",Level=0,Level_replay=" + level;
        }

        // Any place other than 1 or 2 is reported as bronze.
        if (place==1)
        {
		 	Analytics("Level_Result_Gold", strParams);
		}
        else
        {
            if (place==2)
            {
		 		Analytics("Level_Result_Silver", strParams);
		 	}
	     	else
            {
		 		Analytics("Level_Result_Bronze", strParams);
		 	}
	 	}

		if (isNewOpenLevel)
        {
            // Only the bucket that holds time gets the level and the rest get "0". For example,
            // time 4 sets only Level_5min. A negative time fills no bucket.
            string strParamsTime = "Level_1min=" + (time <= 1 && time >= 0 ? level : "0") +
                                    ",Level_2min=" + (time <= 2 && time > 1 ? level : "0") +
                                    ",Level_3min=" + (time <= 3 && time > 2 ? level : "0") +
                                    ",Level_5min=" + (time <= 5 && time > 3 ? level : "0") +
                                    ",Level_7min=" + (time <= 7 && time > 5 ? level : "0") +
                                    ",Level_10min=" + (time <= 10 && time > 7 ? level : "0") +
                                    ",Level_15min=" + (time <= 15 && time > 10 ? level : "0") +
                                    ",Level_20min=" + (time <= 20 && time > 15 ? level : "0") +
                                    ",Level_30min=" + (time <= 30 && time > 20 ? level : "0") +
                                    ",Level_more30min=" + (time > 30 ? level : "0");

            Analytics("Level_Win_Time", strParamsTime);

            // failCounter counts failures before this win, so 0 means the first try. For example,
            // 5 or 6 sets Level_try7. A negative count fills no bucket.
            string strParamsTry = "Level_try1=" + (failCounter == 0 ? level : "0") +
                                    ",Level_try2=" + (failCounter == 1 ? level : "0") +
                                    ",Level_try3=" + (failCounter == 2 ? level : "0") +
                                    ",Level_try4=" + (failCounter == 3 ? level : "0") +
                                    ",Level_try5=" + (failCounter == 4 ? level : "0") +
                                    ",Level_try7=" + (failCounter <= 6 && failCounter > 4 ? level : "0") +
                                    ",Level_try10=" + (failCounter <= 9 && failCounter > 6 ? level : "0") +
                                    ",Level_try15=" + (failCounter <= 14 && failCounter > 9 ? level : "0") +
                                    ",Level_try20=" + (failCounter <= 19 && failCounter > 14 ? level : "0") +
                                    ",Level_try20more=" + (failCounter > 19 ? level : "0");

            Analytics("Level_Win_Try", strParamsTry);
        }
    }

	public static void LevelFailAnalytics(string level, bool isNewOpenLevel)
    {
        // New levels log Level_Lose with Level, and replays log Level_Lose_Replay with
        // Level_replay. Both include InetExist.
        if (isNewOpenLevel)
	    {
		    Analytics("Level_Lose", "Level=" + level + ",InetExist=" + (Internet.inetExist ? 1 : 0));
	    }
	    else
	    {
		    Analytics("Level_Lose_Replay", "Level_replay=" + level + ",InetExist=" + (Internet.inetExist ? 1 : 0));
	    }
    }

}
