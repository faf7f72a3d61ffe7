/*
 * Exposes the most recently awakened instance through a static field.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Rewired;

public class JumperEnd : MonoBehaviour
{
  public static JumperEnd Instance;

  private void Awake()
  {
    Instance = this;
  }
}
