/*
 * Publisher identities; Provider's promotion and square defaults act only for KETCHAPP.
 */
using UnityEngine;

namespace Telretor
{
    public abstract class Publisher
    {
        /// <summary>
        /// Current Publisher
        /// </summary>
        public enum Type
        {
            NONE,
            TELRETOR,
            KETCHAPP,
            LIONSTUDIOS,
            GREENPANDAGAMES,
        };

        protected Publisher()
        {
        }
    }
}
