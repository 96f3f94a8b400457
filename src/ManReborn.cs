using UnityEngine;

/// <summary>
/// Every member body is empty.
/// </summary>
public class ManReborn : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    void SaveCheckPosition(){

    }
}
