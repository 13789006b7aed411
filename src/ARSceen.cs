using UnityEngine;

/// <summary>
/// The AR scene's script that holds the group of attack and defend buttons.
/// </summary>
public class ARSceen : MonoBehaviour
{
    public static ARSceen instance;
    public GameObject groupButton;

    void Awake()
    {
        instance = this;
    }
}
