/*
 * Shows the online countdown, clamped at zero and rounded, and hides itself in offline mode.
 */
using UnityEngine;
using UnityEngine.UI;
using Photon.Pun;

public class OnlineTimeText : MonoBehaviour
{
    Text time;

    void Start()
    {
        if (PhotonNetwork.OfflineMode)
        {
            // Start still goes on to fetch the Text after the object is deactivated, but Update
            // does not run while it is inactive.
            gameObject.SetActive(false);
        }
        time = GetComponent<Text>();
    }

    void Update()
    {
        time.text = string.Format(TranslationEngine.Instance.Trans["online-time-text"] + ": {0:F0}", Mathf.Max(GameManager.Instance.countdown, 0f));
    }
}
