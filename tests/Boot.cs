/*
 * Gives each test class a freshly booted game with its own temporary save folder, a captured
 * screen and a captured log. Boot starts the host with that writer and folder and hooks the log
 * listener ahead of any caller setup. Run executes commands in order, prints the state and returns
 * only what that call printed. Dispose resets the simulation, deletes the folder and fails the
 * test if the game logged an exception. The assembly attribute runs tests one at a time, since the
 * host, managers and simulation are reached through static members.
 */
using System;
using System.Collections.Generic;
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
        /// <summary>
        /// A new GUID per instance gives every test its own folder, so saved progress never carries
        /// from one test into another.
        /// </summary>
        protected readonly string m_DataPath = Path.Combine(Path.GetTempPath(), "puzzle-tests-" + Guid.NewGuid().ToString("N"));
        protected readonly StringWriter m_Screen = new StringWriter();
        protected readonly List<string> m_Logs = new List<string>();
        readonly List<string> m_Exceptions = new List<string>();
        protected GameHost m_Host;

        protected GameHost Boot(Action setup = null)
        {
            Directory.CreateDirectory(m_DataPath);
            m_Logs.Clear();
            // The log listener is added inside the callback handed to GameHost.Boot and before the
            // caller's setup runs, so messages logged during that setup are captured too.
            return m_Host = GameHost.Boot(m_Screen, m_DataPath, () =>
            {
                Application.logMessageReceived += (message, stack, type) =>
                {
                    m_Logs.Add(type + ": " + message);
                    if (type == LogType.Exception) m_Exceptions.Add(message + "\n" + stack);
                };
                setup?.Invoke();
            });
        }

        protected static IEnumerable<T> Find<T>() { return GameHost.Find<T>(); }

        protected static T Window<T>(WindowName name) where T : WindowBase { return WindowManager.Instance.GetWindow<T>(name); }

        protected string Run(params string[] commands)
        {
            // The writer is emptied first, so the returned text holds only what this call wrote.
            m_Screen.GetStringBuilder().Clear();
            foreach (var c in commands) { m_Host.Execute(c); }
            m_Host.Print();
            return m_Screen.ToString();
        }

        public void Dispose()
        {
            Simulation.Reset();
            // A folder that cannot be removed is ignored, so the exception check below still runs.
            try { Directory.Delete(m_DataPath, true); } catch (IOException) { }
            // Any exception the game logged fails the test.
            Assert.Empty(m_Exceptions);
        }
    }
}
