/*
 * On start, sends three Analytics custom events (start, clear, exit) for each stage, all with zero
 * metrics. Stage numbers are i*100 + j*10 + k, e.g. i=2, j=1, k=1 gives "211 stageStart"; the
 * loops cover 3 × 8 × 3 = 72 stages from 211 to 483, 216 events in all.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Analytics;

public class Test2 : MonoBehaviour {
	void Start () {
		var pencilNumber = 0;
		var playTime = 0.0f;
		var retryCount = 0;
		var solutionCount = 0;
		var loadCount = 0;

		for(var i = 2;i <= 4;i ++) {
			for(var j = 1;j <= 8;j ++) {
				for(var k = 1;k <= 3;k ++) {
					var stageNumber = i * 100 + j * 10 + k;

					var stageStart = (stageNumber.ToString()) + " stageStart";
					Dictionary<string,object> temp = new Dictionary<string,object>();
					temp.Add("pencilNumber",pencilNumber);
					Analytics.CustomEvent(stageStart,temp);

					var stageClear = (i * 100 + j * 10 + k).ToString() + " stageClear";
					// A fresh dictionary per event keeps each payload separate instead of adding
					// duplicate keys to one.
					temp = new Dictionary<string,object>();
					temp.Add("pencilNumber",pencilNumber);
					temp.Add("playTime",playTime);
					temp.Add("retryCount",retryCount);
					temp.Add("solutionCount",solutionCount);
					temp.Add("loadCount",loadCount);
					Analytics.CustomEvent(stageClear,temp);

					var stageExit = (i * 100 + j * 10 + k).ToString() + " stageExit";
					temp = new Dictionary<string,object>();
					temp.Add("pencilNumber",pencilNumber);
					temp.Add("playTime",playTime);
					temp.Add("retryCount",retryCount);
					temp.Add("solutionCount",solutionCount);
					temp.Add("loadCount",loadCount);
					Analytics.CustomEvent(stageExit,temp);
				}
			}
		}
	}
}
