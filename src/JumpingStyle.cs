using UnityEngine;

public class JumpingStyle : MonoBehaviour
{
  /// <summary>
  /// Jump style choice; the numeric order matters if it is stored as an int.
  /// </summary>
  public enum Style
  {
    Classic,
    Realistic
  }

  [HideInInspector]
  public PlayerConfigButton currentPlayer;

  private void Awake()
  {

  }

  /// <summary>
  /// The style picker's choice, for the slot that SetJumpStyle handed over.
  /// </summary>
  public void SetStyle(int style)
  {
    currentPlayer.playerStyle = (Style)style;
    currentPlayer.SavePlayerStyle((Style)style);
  }
}
