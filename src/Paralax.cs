/*
 * Makes a sprite follow the camera's x by paralaxAmount, where 0 holds it at its anchor and 1
 * moves it with the camera, and moves the anchor one sprite width along once the camera has passed
 * beyond it.
 */
using UnityEngine;


public class Paralax : MonoBehaviour
{
    private float length;
    private float start;
    public GameObject cam;
    public float paralaxAmount;

    void Start()
    {
        start = transform.position.x;
        length = GetComponent<SpriteRenderer>().bounds.size.x;
    }

    private void FixedUpdate()
    {
        // With paralaxAmount 0.25 and camera x 40, temp is 30 and dist is 10, so the sprite sits
        // 10 units past its anchor.
        float temp = cam.transform.position.x * (1.0f - paralaxAmount);
        float dist = cam.transform.position.x * paralaxAmount;
        transform.position = new Vector3(start + dist, transform.position.y, transform.position.z);
        if (temp > start + length)
        {
            start += length;
        }
        else if (temp < start - length)
        {
            start -= length;
        }
    }
}
