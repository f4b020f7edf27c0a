using UnityEngine;

/// <summary>
/// The class name differs from the file name, and the component has no behaviour.
/// </summary>
public class NewBehaviourScript : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
