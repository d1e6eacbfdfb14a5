using UnityEngine;

/// <summary>
/// The joint screen after a clear: next, retry, stage select and title.
/// </summary>
public class UI_Joint : MonoBehaviour
{
    public GameObject obj;
}
