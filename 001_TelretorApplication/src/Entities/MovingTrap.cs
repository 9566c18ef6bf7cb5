/*
 * Trap carrying a left or right direction, right by default; its empty Subscribe and Unsubscribe
 * skip both Entity's and Trap's event hookup, including the Lose reaction.
 */
using UnityEngine;

namespace Telretor.Application.Entities
{
    public class MovingTrap : Trap
    {
        public enum Direction
        {
            LEFT,
            RIGHT
        }
        
        public Direction currentDirection = Direction.RIGHT;

        public override void Subscribe() { }
        public override void Unsubscribe() { }
    }
}
