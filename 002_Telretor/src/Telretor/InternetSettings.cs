using System;

namespace Telretor
{
    /// <summary>
    /// The internet part of settings.telretor. Nothing in it is read yet.
    /// </summary>
    [Serializable]
    public struct InternetSettings
    {
    }
}
