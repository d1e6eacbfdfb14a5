using System.Collections;
using UnityEngine;

/// <summary>
/// Shakes its object for a moment and puts it back.
/// </summary>
public class ShakeScreen : MonoBehaviour
{
    public float time = 0.5f;
    public float power = 0.1f;

    public void ShakeStart()
    {
        StartCoroutine(Shake());
    }

    private IEnumerator Shake()
    {
        Vector3 origin = transform.localPosition;
        for (float t = 0f; t < time; t += Time.deltaTime)
        {
            transform.localPosition = origin + new Vector3(Random.Range(-power, power), Random.Range(-power, power));
            yield return null;
        }
        transform.localPosition = origin;
    }
}
