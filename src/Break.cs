/*
 * Empty MonoBehaviour whose Start and Update hooks do nothing.
 */
using UnityEngine;

public class Break : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
