using UnityEngine;

/// <summary>
/// Holds only empty Start and Update methods.
/// </summary>
public class SoundController : MonoBehaviour
{
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
