using Telretor.Application;
using UnityEngine;

public class GiftManager {

  const int timeToGift = 1800;//seconds
  static int openTime;
  static int remainingTime;
  public static bool gift;

  public static void Initialize()
  {
    Events.Update+=Update;
    openTime = PlayerPrefs.GetInt("GiftOpenTime", 0);
  }

  /// <summary>
  /// While no gift is waiting, remainingTime is the time that has passed since the last opening,
  /// not the time still to wait; the gift becomes ready once it exceeds 1800 seconds.
  /// </summary>
  static void Update()
  {
    if(!gift){
      remainingTime = Telretor.Times.Now()-openTime;
      if(remainingTime>timeToGift){
        Telretor.Application.Events.OnGiftReady();
        gift = true;
      }
    }
  }

  /// <summary>
  /// Saving the opening time restarts the thirty minute wait and keeps it across sessions.
  /// </summary>
  public static void OpenGift()
  {
    openTime = Telretor.Times.Now();
    gift = false;

    PlayerPrefs.SetInt("GiftOpenTime", openTime);

    StatesManager.ChangeState(StatesManager.State.GIFT, 0);
  }

  public static int GetRemainingTime()
  {
    return remainingTime;
  }

  public static int GetOpenTime()
  {
    return openTime;
  }

  public static int GetTimeToGift()
  {
    return timeToGift;
  }
}
