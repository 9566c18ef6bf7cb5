/*
 * Serializable wrapper holding a single boolean available flag inside a nested editor block.
 */
using System;

namespace Telretor 
{
    [Serializable]
    public struct VibrationSettings
    {
        public EditorSettings editor;

        [Serializable]
        public struct EditorSettings
        {
            public bool available;
        }
    }
}
