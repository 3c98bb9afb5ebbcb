/*
 * An empty component: Start and Update have no bodies.
 */
using UnityEngine;

public class OffensiveFortress : MonoBehaviour
{
    private void Start()
    {
        
    }

    private void Update()
    {
        
    }
}
