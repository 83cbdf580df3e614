/*
 * Tracks two mutually exclusive vote pairs, like/unlike on voteImage 0 and 1 and hard/easy on 2
 * and 3, showing a chosen option in white and an unchosen one in gray. Each click handler toggles
 * its own option and, when turning it on, clears the opposite one, so at most one of each pair is
 * true. voteImage needs at least four entries.
 */
using UnityEngine;
using UnityEngine.UI;

public class MapVote : MonoBehaviour
{
	public Image[] voteImage;
	/// <summary>
	/// The flags are runtime state only and are not saved by Unity serialization.
	/// </summary>
	[System.NonSerialized]
	public bool like, unlike;
	[System.NonSerialized]
	public bool hard, easy;

	void Start()
	{
		// When the friend flag is set, every vote button is disabled, so the player cannot click
		// them.
		if (Singleton<Manager>.Instance.GetBlackholeFriend())
		{
            for (int i = 0; i < voteImage.Length; i++)
                voteImage[i].GetComponent<Button>().enabled = false;
        }
	}

    public void ClickLike()
    {
        if (like)
        {
            voteImage[0].color = Color.gray;
            like = false;
        }
        else
        {
            voteImage[0].color = Color.white;
            like = true;
            if (unlike)
            {
                voteImage[1].color = Color.gray;
                unlike = false;
            }
        }
    }

    public void ClickUnlike()
    {
        if (unlike)
        {
            voteImage[1].color = Color.gray;
            unlike = false;
        }
        else
        {
            voteImage[1].color = Color.white;
            unlike = true;
            if (like)
            {
                voteImage[0].color = Color.gray;
                like = false;
            }
        }
    }

    public void ClickHard()
    {
        if (hard)
        {
            voteImage[2].color = Color.gray;
            hard = false;
        }
        else
        {
            voteImage[2].color = Color.white;
            hard = true;
            if (easy)
            {
                voteImage[3].color = Color.gray;
                easy = false;
            }
        }
    }

    public void ClickEasy()
    {
        if (easy)
        {
            voteImage[3].color = Color.gray;
            easy = false;
        }
        else
        {
            voteImage[3].color = Color.white;
            easy = true;
            if (hard)
            {
                voteImage[2].color = Color.gray;
                hard = false;
            }
        }
    }
}
