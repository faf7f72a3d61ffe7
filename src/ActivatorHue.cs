/*
 * Each instance, on Start, leaves its GameObject active or deactivates it, with even odds.
 */
using UnityEngine;

public class ActivatorHue : MonoBehaviour
{
    private int randomek;

    private void Start()
    {
        randomek = Random.Range(0, 2);
        if (randomek == 0)
        {
            gameObject.SetActive(false);
        }
        else
        {
            gameObject.SetActive(true);
        }
    }
}
