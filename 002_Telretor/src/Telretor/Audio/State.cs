/*
 * Accumulates a running value and returns the value it had before each addition. When pause is
 * above zero, each Update restarts a timer that resets value to 1 and index to 0 after pause
 * seconds with no further Update.
 */
using System;
using UnityEngine;
using DG.Tweening;

namespace Telretor.Audio
{
  
  [Serializable]
  public class State
  {
    
    public double pause;
    public double value;
    
    protected int index = 0;
    protected Sequence sequence;
    
    public void Reset ()
    {
      index = 0;
      value = 1d;
    }
    
    public double Update (double value)
    {
      index++;
      
      this.value += value;
      
      if (pause > 0d) {
        sequence.Kill ();
        sequence = DOTween.Sequence ().AppendInterval ((float) pause).AppendCallback (delegate {
          Reset ();
        });
      }
      
      // With value 1, Update(0.5) makes it 1.5 and returns 1.
      return this.value - value;
    }
  }
  
}
