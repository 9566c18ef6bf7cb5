using Telretor.Application;
using UnityEngine;

public class GiftManager {

  const int timeToGift = 1800;//seconds
  static int openTime;
  static int elapsedTime;
  public static bool gift;

  public static void Initialize()
  {
    Events.Update+=Update;
    openTime = PlayerPrefs.GetInt("GiftOpenTime", 0);
  }

  /// <summary>
  /// While no gift is waiting, elapsedTime is the time that has passed since the last opening;
  /// the gift becomes ready once it exceeds 1800 seconds.
  /// </summary>
  static void Update()
  {
    if(!gift){
      elapsedTime = Telretor.Times.Now()-openTime;
      if(elapsedTime>timeToGift){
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

  public static int GetElapsedTime()
  {
    return elapsedTime;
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
