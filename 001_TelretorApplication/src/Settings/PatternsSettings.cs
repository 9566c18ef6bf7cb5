/*
 * Holds mesh sets for grounds, walls and decor, plus min and max step ranges for placing floor and
 * roof decor. It has no CreateAssetMenu attribute.
 */
namespace Telretor.Application.Settings
{
    using UnityEngine;

    public class PatternsSettings : ScriptableObject
    {
        public Mesh[] grounds, walls, decors, celingDecor;

        [Header("Generator")]
        public int decorStepMin = 10;
        public int decorStepMax = 50;
        public int roofDecorStepMin = 100;
        public int roofDecorStepMax = 200;
    }
}
