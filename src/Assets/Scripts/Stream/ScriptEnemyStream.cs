/*
 * Holds plain state records. EnemyStream walks a playlist of EnemyNode entries with timers and
 * counters, PropStream counts back and front props with a timer, and SurvivalMode tracks combo
 * lists, pointers and scores.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemyStream
{
  public bool waitForAllDead;
  public bool minigameCued;

  public float gapTimer;
  public float survivalStartingSpeed;
  public float themeSwitchTimer;
  public float startupTimer;

  public int[,] percent;
  public int playListIndex;
  public int killRequirementCounter;
  public int randomGroup;

  public List<EnemyNode> playlist = new List<EnemyNode>();
}

public class PropStream
{
  public int backPropCount;
  public int frontPropCount;

  public float timer;
}

public class SurvivalMode
{  
  public List<EnumCombo> three;
  public List<EnumCombo> four;

  public bool playedHighScoreScene;
  public bool playedAboutToBreakHighScore;
  public bool returnToCombatPlaylist;

  /// <summary>
  /// Both counters start at 10 and both pointers at 0.
  /// </summary>
  public int counterThree = 10;
  public int counterFour = 10;
  public int pointerThree;
  public int pointerFour;
  public int score;
  public int scoreWithMultipliers;
}
