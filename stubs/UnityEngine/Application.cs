// Stand-in for UnityEngine's Application, Screen and Debug. persistentDataPath defaults to a
// folder "Telretor" under the local application data folder, created on first use; tests point it
// elsewhere through its setter. The screen is a 1080 x 1920 portrait phone. Debug writes to
// standard error.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        private static string m_PersistentDataPath;
        private static string createdPath;

        /// <summary>The folder for saved data; created when read. Settable, so tests can isolate it.</summary>
        public static string persistentDataPath
        {
            get
            {
                if (m_PersistentDataPath == null)
                {
                    m_PersistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "Telretor");
                }
                if (createdPath != m_PersistentDataPath)
                {
                    Directory.CreateDirectory(m_PersistentDataPath);
                    createdPath = m_PersistentDataPath;
                }
                return m_PersistentDataPath;
            }
            set { m_PersistentDataPath = value; }
        }

        public static string identifier
        {
            get { return "com.telretor.application"; }
        }

        public static int targetFrameRate { get; set; } = -1;
    }

    public static class Screen
    {
        public static int width
        {
            get { return 1080; }
        }

        public static int height
        {
            get { return 1920; }
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Error.WriteLine(message);
        }
    }
}
