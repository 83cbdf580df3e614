/*
 * Button plate that drives an OpenWall. Entering it plays a sound and sends WallOpen with this
 * button, and leaving it sends WallClose. Each message is followed by a retry coroutine, so a
 * missed open or close is sent again once the plate's node and the wall's GetOpen disagree. The
 * wall's component is cached in Start and fetched again if a sound call fails.
 */
using UnityEngine;
using System.Collections;

public class OpenWallButton : MonoBehaviour {

    public GameObject openWall;

    OpenWall _openWallClass;
    Node _thisNode;

    void Start ()
    {
        if (!Singleton<Manager>.Instance.isEditor)
        {
            _thisNode = GridManager.Instance.GetNode(this.transform.position);

            if (openWall != null)
            {
                _openWallClass = openWall.GetComponent<OpenWall>();
            }
        }
    }

    void OnTriggerEnter (Collider col)
    {
        if (!Singleton<Manager>.Instance.isEditor)
        {
            // Floor, slow-tile and incline colliders are ignored so that only things moving onto
            // the plate press it.
            if (!col.CompareTag("Floor") && !col.CompareTag("SlowTile") && !col.CompareTag("Incline"))
            {
                if (openWall != null)
                {
                    // Tags containing "Penguin" play through the wall's own AudioSource; anything
                    // else plays through the global sound effect.
                    if (col.tag.Contains("Penguin"))
                    {
                        try
                        {
                            _openWallClass.PlaySound(false);
                        }

                        catch
                        {
                            _openWallClass = openWall.GetComponent<OpenWall>();
                            _openWallClass.PlaySound(false);
                        }
                    }

                    else
                    {
                        try
                        {
                            _openWallClass.PlaySound(true);
                        }

                        catch
                        {
                            _openWallClass = openWall.GetComponent<OpenWall>();
                            _openWallClass.PlaySound(true);
                        }
                    }

                    // Passing this button lets the wall count distinct pressers.
                    openWall.SendMessage("WallOpen", this);

                    StartCoroutine("OnCheckOpen");
                }
            }
        }
    }

    void OnTriggerExit (Collider col)
    {
        if (!Singleton<Manager>.Instance.isEditor)
        {
            if (openWall != null)
            {
                if (col.tag.Contains("Penguin"))
                {
                    _openWallClass.PlaySound(false);
                }

                else
                {
                    _openWallClass.PlaySound(true);
                }

                openWall.SendMessage("WallClose", this);

                StartCoroutine("OnCheck");
            }
        }
    }

    /// <summary>
    /// After 0.1 s, if the plate is empty but the wall still reports open, WallClose is resent and
    /// the check repeats until that is no longer so.
    /// </summary>
    IEnumerator OnCheck ()
    {
        yield return new WaitForSeconds(0.1f);
        if (_thisNode.GetNodeCharacter() == NodeCharacter.Empty && openWall.GetComponent<OpenWall>().GetOpen())
        {
            openWall.SendMessage("WallClose", this);

            StartCoroutine("OnCheck");
        }
    }

    /// <summary>
    /// Waits 0.4 s, matching WallOpen's delay before _open is set, then resends WallOpen while the
    /// plate is occupied but the wall reads closed.
    /// </summary>
    IEnumerator OnCheckOpen ()
    {
        yield return new WaitForSeconds(0.4f);
        if (_thisNode.GetNodeCharacter() != NodeCharacter.Empty && !openWall.GetComponent<OpenWall>().GetOpen())
        {
            openWall.SendMessage("WallOpen", this);

            StartCoroutine("OnCheckOpen");
        }
    }
}
