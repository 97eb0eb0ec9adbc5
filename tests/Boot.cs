using System;
using System.IO;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    // A fresh game for each test, booted as the host boots it, with its own save folder.
    public abstract class GameTest : IDisposable
    {
        protected readonly string m_DataPath = Path.Combine(Path.GetTempPath(), "puzzle-tests-" + Guid.NewGuid().ToString("N"));
        protected readonly StringWriter m_Screen = new StringWriter();
        protected GameHost m_Host;

        protected GameHost Boot()
        {
            Directory.CreateDirectory(m_DataPath);
            return m_Host = GameHost.Boot(m_Screen, m_DataPath);
        }

        protected string Run(params string[] commands)
        {
            m_Screen.GetStringBuilder().Clear();
            foreach (var c in commands) { m_Host.Execute(c); }
            m_Host.Print();
            return m_Screen.ToString();
        }

        public void Dispose()
        {
            Simulation.Reset();
            try { Directory.Delete(m_DataPath, true); } catch (IOException) { }
        }
    }
}
