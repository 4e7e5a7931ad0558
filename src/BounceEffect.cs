using System.Collections;
using UnityEngine;

/// <summary>
/// Pops the panel above the scale it rests at and eases it back over bounceDuration.
/// </summary>
public class BounceEffect : MonoBehaviour
{
    public float bounceScale = 1.15f;
    public float bounceDuration = 0.3f;

    private Vector3 restScale;

    void Awake()
    {
        restScale = transform.localScale;
    }

    public void Bounce()
    {
        // A new bounce starts over from the top
        StopAllCoroutines();
        StartCoroutine(BounceRoutine());
    }

    IEnumerator BounceRoutine()
    {
        float timer = 0f;
        transform.localScale = restScale * bounceScale;

        while (timer < bounceDuration)
        {
            yield return null;
            timer += Time.deltaTime;
            transform.localScale = restScale * Mathf.Lerp(bounceScale, 1f, timer / bounceDuration);
        }

        transform.localScale = restScale;
    }
}
