/*
 * Passes a video share request on to the MyEveryPlay singleton.
 */
using UnityEngine;

public class Thumnail : MonoBehaviour
{
	public void ShareVideo()
	{
		Singleton<MyEveryPlay>.Instance.ShareVideo();
	}
}
