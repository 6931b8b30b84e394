using UnityEngine;

public class testController : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Debug helper that logs every key pressed this frame.
        foreach (KeyCode vKey in System.Enum.GetValues(typeof(KeyCode)))           
        {
            if (Input.GetKeyDown(vKey))
            {
                Debug.Log("KeyCode down: " + vKey);
            }

            // This check sits inside the key loop, so a held Permeate axis is logged once per
            // KeyCode value each frame.
            if (Input.GetAxis("Permeate") != 0)
            {
                Debug.Log(Input.GetAxis("Permeate"));
            }
        }
    }
}
