using UnityEngine;

/// <summary>
/// Base of a scene's one manager: Instance is the live one in the scene, or null when there is none.
/// </summary>
public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
    public static T Instance
    {
        get { return FindObjectOfType<T>(); }
    }
}
