using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shared lists of objects affected by gravity and of the wells that pull them, which Destroyer
/// prunes.
/// </summary>
public class GravityManager : MonoBehaviour
{
    public List<GameObject> gravables;
    public List<GravityWell> gravitators;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
