/*
 * Serializable wrapper grouping two boolean flags, accepted and available, under one nested editor
 * block.
 */
using System;

namespace Telretor
{
    [Serializable]
    public struct PermissionsSettings
    {
        public EditorSettings editor;

        [Serializable]
        public struct EditorSettings
        {
            public bool accepted;
            public bool available;
        }
    }
}
