/*
 * Spins the object about the world back axis in steps. Each coroutine run turns it by 1000 degrees
 * per second times that frame's deltaTime, waits 0.05 seconds, then starts a new run of itself.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class SpinCyclon : MonoBehaviour
{
    float zAngle;

    // Use this for initialization
    void Start()
    {
        StartCoroutine("spin"); // 코루틴 실행
    }

    IEnumerator spin()
    {
        this.gameObject.transform.Rotate(Vector3.back * Time.deltaTime * 1000f, Space.World);
        yield return new WaitForSeconds(0.05f); // 0.05초간 기다림
        StartCoroutine("spin");
    }

}
