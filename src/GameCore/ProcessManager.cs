using System.Collections.Generic;
using UnityEngine;

namespace GameCore
{
    /// <summary>
    /// Runs the registered processes once a frame (from MainMgr's Update). A process is started when
    /// it is added and ended and dropped once it reports finished.
    /// </summary>
    public class ProcessManager : Single<ProcessManager>
    {
        private List<IProcess> mProcesses = new List<IProcess>();

        /// <summary>
        /// Adding a process that is already registered does nothing.
        /// </summary>
        public void Add(IProcess process)
        {
            if (process == null || mProcesses.Contains(process))
            {
                return;
            }
            mProcesses.Add(process);
            process.Start();
        }

        public void Remove(IProcess process)
        {
            mProcesses.Remove(process);
        }

        public void Update()
        {
            if (mProcesses.Count == 0)
            {
                return;
            }
            IProcess[] processes = mProcesses.ToArray();
            for (int i = 0; i < processes.Length; i++)
            {
                IProcess process = processes[i];
                if (!mProcesses.Contains(process))
                {
                    continue;
                }
                try
                {
                    process.Update();
                    if (process.IsFinished())
                    {
                        mProcesses.Remove(process);
                        process.End();
                    }
                }
                catch (System.Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }
}
