/*
 * Each frame casts a ray from the screen centre through the main camera and, on a hit, places
 * listener along its local forward axis at this object's distance to the hit point.
 */
using UnityEngine;

public class CameraListener : MonoBehaviour
{
    public Transform listener;

    Ray ray;
    RaycastHit hit;

    // Update is called once per frame
    void Update()
    {
        ray = Camera.main.ScreenPointToRay(new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0f));

        if (Physics.Raycast(ray, out hit))
        {
            listener.transform.localPosition = Vector3.forward * Vector3.Distance(transform.position, hit.point);
        }
    }
}
