/*
 * Opens the solution window through the game manager, and plays a solution video by opening a web
 * URL built from the selected section, stage and level. The video ID is looked up in a fixed
 * three-dimensional table. Playing a video is reported to analytics when an analytics instance
 * exists.
 */
using UnityEngine;

public class Solution : Singleton<Solution>
{
	/// <summary>
	/// Video IDs indexed as [section, local stage minus one, level]: 6 sections, 8 stages each and
	/// 3 levels per stage, stored as obscured strings.
	/// </summary>
	CodeStage.AntiCheat.ObscuredTypes.ObscuredString[,,] _url = new CodeStage.AntiCheat.ObscuredTypes.ObscuredString[,,]
	{
		{
			{ "Jnufjp-HGMg","l4w-v4Q5598","IbK7vHvyRkY" },
			{ "5ks16r1Fm78","HPWcDAp7-tw","TNPZcRtmoEA" },
			{ "P2t0pVQnaWo","w0s50FK-OFw","t1TIxJ5vEH0" },
			{ "PoXdSZSKA3Q","ijIBCt0HYs8","3qW2D0qVMjM" },
			{ "VP5uUlwcCyM","1FfAGANp8iU","p-UD7wdG8WM" },
			{ "RNXi8bBUgOE","tu3lPBFdqB8","5RhM0esuLXo" },
			{ "0Coosexpt6I","-HKxx7XwK7w","Q2DZvfPwOyg" },
			{ "1g4-9cL5Kbk","K-nP01rqWDM","lQoxQEs0bSk"}
		},

		{
			{ "285fLMLtykk","Jx23nBFbKgM","QUSL9uFlBM8"},
			{ "Bz2B6ky5zLQ","mRykj8n7IBI","tSKpnYPfsB0"},
			{ "7RYih1qLFAM","TO94Yfi_FQ4","vvVJ00XDmqU"},
			{ "PCIDAa60M58","mwkeYRvc1ZQ","oYfyqOW39aU"},
			{ "PDFf3I8fTlw","nufLKzQ_288","Xcc37T8Hhx4"},
			{ "Wauw2flR43U","A1AeuuD9E0Q","JKIkkWgAEpU"},
			{ "gz72m1u755I","qcI6Fu4Xy00","ustPtRRjwrk"},
			{ "9PNceVoy22g","B5UNaz9J950","vyALKdEAzaI"}
		},

		{
			{ "TH4gkOYlCFg","GywH4UBXdm4","9yR8KORVdjw"},
			{ "L2UjC5hAMpo","EsjQ_hzKoUs","JecY-tvuMjc"},
			{ "1BiVOfObhto","EUtxupuwshA","22vbKl44nro"},
			{ "QojEIrYX5Vg","cQcj3QM07nk","BdTU9BZjPlY"},
			{ "87KYZDWOnv4","0CqcTZ2038k","jquTWuLndOc"},
			{ "ar6AodG_lgE","kT-UA5IiCEw","zX-mghcEafw"},
			{ "5yF5gKWEc-c","nWG012cDLRw","L14-O9RAslk"},
			{ "h5ON-I5qDTI","4NJYlmXSXZ0","L-0uFBSZljE"}
		},

		{
			{ "LroTITgEVFU","Idec3PT6480","CfsWQtLT6iw"},
			{ "EEz4ClMROws","PIks84BLVjg","h5dQBGmy3nU"},
			{ "wwAAZR7MZFU","nvWGk6V8qks","vO4Tp06XFYM"},
			{ "_E-IEHyIXwA","YwUGMT41klY","fmWRKyZoBlM"},
			{ "AmD6PY-m2jk","diZGsOg2nTQ","bj_Ms4rpF-0"},
			{ "hebShcW-Pgs","qaFxl-1O_zM","MJcUyoefT6k"},
			{ "PfqD8JnfLQo","9IVIxPHDIKQ","qEoRo48tm1U"},
			{ "gUBFyXmVaQw","UCU1-drYJrc","7gDf4Bjghhc"}
		},

		{
			{ "tRX5jy6xKpc","U1Ox4v4Auvo","GarDs6Js-NA"},
			{ "mArWC3fEEAs","XVnr1o9JcZc","75S9xytrpyQ"},
			{ "bjxDZyAKqwU","0e4QzpAnVkY","LK7ufJcZqPc"},
			{ "68D6qmbeCMc","MJCM7dc5q9I","h19B2qs5R68"},
			{ "1-zejdr6cks","QsY94-bgdKU","BJJGpotkyN8"},
			{ "OkpqssYqJeE","trw3j5cIJ3o","VYB1x4_q9L8"},
			{ "","","" },
			{ "","","" }
		},

		{
			{ "mx2aaFm3GPU","QI9kGlOYMSE","gMQHGwTRdpo"},
			{ "k4SJJ7nKuDw","d4gGI57WnH0","tDGEeizJI6g"},
			{ "tBaG76PIMyo","lEGfbwopcD4","vYm5_fS7l_s"},
			{ "rd3lMix1rJg","M172yHP6aZo","I-ZeQz7GUgM"},
			{"pSO0X4489dM", "3-6pARTapuU", "j6QsNxgnR2c" },
			{"", "", "" },
			{"", "", "" },
			{"", "", "" }						
		}
	};



	/// <summary>
	/// Asks the game manager to show the solution panel by passing true.
	/// </summary>
	public void OpenSolutionWindow()
	{
		Singleton<GameManager>.Instance.OpenSolution(true);
	}

	public void PlayVideo()
	{
		// The local stage is 1-based, so one is subtracted. For example, section 2, local stage 1
		// and level 0 read _url[2,0,0]. Indices outside 6x8x3 throw IndexOutOfRangeException
		// before any URL opens.
		Application.OpenURL("https://www.youtube.com/watch?v=" + _url[(int)Singleton<StageManager>.Instance.GetSelectSection(), Singleton<StageManager>.Instance.GetSelectLocalStage() - 1, (int)Singleton<StageManager>.Instance.GetSelectLevel()]);
		// The URL has already opened at this point, so the analytics call is skipped only when no
		// analytics instance is present.
		if (Singleton<MyAnalytics>.Instance != null)
		{
			Singleton<MyAnalytics>.Instance.PlaySolution();
		}
	}
}
