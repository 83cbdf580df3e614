/*
 * Spawns copies of one particle system at four lists of positions in turn, forever, from a
 * coroutine started on Start. Within a list, spawns are one second apart, and a two second pause
 * follows each list. An empty list adds only its pause, so one full cycle lasts the total point
 * count in seconds plus eight.
 */
using UnityEngine;
using System.Collections;

public class InkManager : MonoBehaviour {
    public ParticleSystem ink;
	public Vector3[] ink01;

	public Vector3[] ink02;

	public Vector3[] ink03;

	public Vector3[] ink04;

    // Use this for initialization
    void Start () {
        StartCoroutine(InkAnimation());

    }
    IEnumerator InkAnimation() {
        // The loop has no exit, so spawning ends only when the coroutine is stopped or this object
        // is disabled or destroyed.
        while (true) {
            for (int i = 0; i < ink01.Length; i++) {
                Instantiate(ink, ink01[i], Quaternion.identity);
                yield return new WaitForSeconds(1f);
            }
            yield return new WaitForSeconds(2f);
            for (int i = 0; i < ink02.Length; i++) {
                Instantiate(ink, ink02[i], Quaternion.identity);
                yield return new WaitForSeconds(1f);
            }
            yield return new WaitForSeconds(2f);
            for (int i = 0; i < ink03.Length; i++) {
                Instantiate(ink, ink03[i], Quaternion.identity);
                yield return new WaitForSeconds(1f);
            }
            yield return new WaitForSeconds(2f);
            for (int i = 0; i < ink04.Length; i++) {
                Instantiate(ink, ink04[i], Quaternion.identity);
                yield return new WaitForSeconds(1f);
            }
            yield return new WaitForSeconds(2f);
            
        }
    }
}
