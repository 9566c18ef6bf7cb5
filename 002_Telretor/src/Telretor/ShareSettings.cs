/*
 * Serializable wrapper whose nested editor block pairs a float timeout with a
 * Platform.Share.Result response value.
 */
using System;

namespace Telretor 
{
    [Serializable]
    public struct ShareSettings
    {
        public EditorSettings editor;

        [Serializable]
        public struct EditorSettings
        {
            public float timeout;
            public Platform.Share.Result response;
        }
    }
}
