/*
 * Runs an endless background of pooled balls. StartAnimation starts a coroutine by name that grows
 * this node in, then spawns a ball every quarter of `time` seconds; each ball flies from z -20 to
 * -10 while scaling up to 3, and is destroyed when that finishes. StopAnimation stops the
 * coroutine by the same name string and resets this node's scale.
 */
using System.Collections;
using UnityEngine;
using Telretor.Entities;
using DG.Tweening;
using Telretor.Application.Managers;
using Telretor.Managers;

namespace Telretor.Application.Entities
{
    public class BGAnimate : Node
    {
        public Color color1;
        public Color color2;
        bool color;

        public float time = 10;
        
        public void StartAnimation()
        {
            StartCoroutine("Animation");

            return;
        }

        public void StopAnimation()
        {
            StopCoroutine("Animation");

            SetScale(1.0f);
            Scale(0, 0);
            
            return;
        }

        IEnumerator Animation()
        {
            // Balls left from an earlier run are cleared before spawning starts again.
            PoolsManager.GetPool<BGBall>().Clear();

            SetScale(0.0f);
            Scale(0.5f, 1.0f);

            while (true)
            {
                Node newBG = PoolsManager.GetPool<BGBall>().Create();
                newBG.SetPosition(0, 0, -20);
                newBG.SetScale(0);
                
                newBG.SetParent(this, false);
                newBG.transform.SetSiblingIndex(transform.childCount - 1);
                // Colors alternate from ball to ball; the first ball gets color1 because the flag
                // starts false.
                if(color)
                {
                    newBG.SetColor(color2);
                    color = false;
                }
                else
                {
                    newBG.SetColor(color1);
                    color = true;
                }

                newBG.Sequence(newBG.Move(time, 0, 0, -10));
                newBG.Sequence(newBG.Scale(time, 3),
                    newBG.Finish(() => newBG.Destroy()));

                // With the default time of 10, a ball spawns every 2.5 s and lives 10 s, so about
                // four are on screen at once.
                yield return new WaitForSeconds(time / 4.0f);
            }
        }
    }
}
