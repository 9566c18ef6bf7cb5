/*
 * Serializable wrapper whose nested editor block pairs a float timeout with a
 * Platform.Purchases.Result response value.
 */
using System;

namespace Telretor
{
    [Serializable]
    public struct PurchasesSettings
    {
        public EditorSettings editor;

        [Serializable]
        public struct EditorSettings
        {
            public float timeout;
            public Platform.Purchases.Result response;
        }
    }
}
