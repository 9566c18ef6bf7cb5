/*
 * Entity that starts a looping spin about Y, one turn per second, each time it is enabled.
 */
using DG.Tweening;

namespace Telretor.Application.Entities
{
    public class CarKey : Entity
    {
        protected override void OnEnable()
        {
            base.OnEnable();
            Sequence(RotateBy(1, 0, 360, 0), Loops());
        }
        protected override void OnDisable()
        {
            base.OnDisable();

        }
    }
}
