/*
 * Component whose Update callback runs each frame with an empty body.
 */
using UnityEngine;

public class GameConsole : MonoBehaviour
{
    private void Update()
    {
        
    }
}
