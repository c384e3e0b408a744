using UnityEngine;

/// <summary>
/// Sits on the blood effect object. Turning the object off and on again replays the effect.
/// </summary>
public class Reactivator : MonoBehaviour
{
    public void PlayBloadEffect()
    {
        gameObject.SetActive(false);
        gameObject.SetActive(true);
    }
}
