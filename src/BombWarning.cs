using UnityEngine;

/// <summary>
/// MonoBehaviour; must be attached to a GameObject to receive the empty hooks.
/// </summary>
public class BombWarning : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Public so other components can call it; currently does nothing.
    /// </summary>
    public void didExploded()
    {
    }
}
