/*
 * Holds one shared Control reference that other code sets and reads.
 */
using UnityEngine;

using Telretor.Application.Entities;

namespace Telretor.Application.Managers
{
    public static class ControlManager
    {
        public static Control control;

        public static void Initialize ()
        {

        }
    }
}
