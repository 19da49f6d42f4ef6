/*
 * Queues network requests through pooled NetworkMsgRoutine objects that a process manager drives.
 * Commands are registered under ids; Request either answers at once with cached data when a
 * command is not dirty, or takes an idle routine, initializes it and queues it as waiting,
 * optionally opening the wait indicator. Each Update advances applying routines, returns idle ones
 * to the pool and starts at most one waiting routine, and the handler reports finished once the
 * working and waiting sets are both empty.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.IO;
using GameCore;

namespace NetworkFrame
{
    /// <summary>
    /// Holds the request, response, stream, callbacks and buffers for one web request; BufferRead
    /// is a 1024-byte chunk buffer and ReadBytes starts empty.
    /// </summary>
    public class RequestState
    {
        public StringBuilder requestData;
        private const int BUFFER_SIZE = 1024;
        public byte[] BufferRead;
        public HttpWebRequest request;
        public HttpWebResponse response;
        public Stream streamResponse;
        public byte[] ReadBytes = new byte[0];

        public System.Action<object> SuccessfulCallBack;
        public System.Action<string> ErrorCallback;

        public RequestState()
        {
            BufferRead = new byte[BUFFER_SIZE];
            requestData = new StringBuilder(string.Empty);
            request = null;
            streamResponse = null;
        }
    }
    /// <summary>
    /// Invokes its callback with the stored argument on the first Update and then reports finished,
    /// so a driver that stops polling at IsFinished runs it once.
    /// </summary>
    public class CallBackProcess : IProcess
    {
        private bool mIsFinished = false;
        private System.Action<object> mCallBack = null;
        private object mArgument = null;


        public CallBackProcess(System.Action<object> callBack, object argument)
        {
            mCallBack = callBack;
            mArgument = argument;
        }

        void IProcess.Start()
        {
        }

        void IProcess.Update()
        {
            if (mCallBack != null)
            {
                mCallBack(mArgument);
            }
            mIsFinished = true;
        }

        void IProcess.End()
        {
        }

        bool IProcess.IsFinished()
        {
            return mIsFinished;
        }
    }
    
    public partial class NetworkCommand
    {
        public uint mId;
        public string mUrl;
        public string mRuntimeClass;
        public object data;
        /// <summary>
        /// When false, Request skips the network and hands the cached data straight to the
        /// callback; Reset sets it back to true on every command.
        /// </summary>
        public bool dirty = true;
        public bool loginServer;
        public bool isBlock = true;	// whether it need to start the waiting flower
		/// <summary>
		/// Business routines survive Clear and keep running.
		/// </summary>
		public bool isBusiness = false;
        public bool isForceRelogin = false;
    }
    public class NetworkHandler : IProcess
    {
        private Dictionary<uint, NetworkCommand> mCommandTable = new Dictionary<uint, NetworkCommand>();

        /// <summary>
        /// A routine moves from idle to waiting on Request, from waiting to working when Update
        /// starts it, and back to idle once it reaches the IDLE state.
        /// </summary>
        private Queue<NetworkMsgRoutine> mIdlePool = new Queue<NetworkMsgRoutine>();
        private Queue<NetworkMsgRoutine> mWaitingPool = new Queue<NetworkMsgRoutine>();
        private List<NetworkMsgRoutine> mWorkingPool = new List<NetworkMsgRoutine>();

        #region Singleton
        private static NetworkHandler mInstance = null;
        public static NetworkHandler Instance
        {
            get
            {
                if (mInstance == null)
                {
                    // The instance is stored before Initialize runs, so any Instance access during
                    // initialization gets this object instead of creating another.
                    mInstance = new NetworkHandler();
                    NetworkInitializer.Initialize();
                }
                return mInstance;
            }
        }
        #endregion

        public bool RegisterCommand(uint id, NetworkCommand cmd)
        {
                // Fails, without replacing, when the id is taken or the command is null.
                if (!mCommandTable.ContainsKey(id) && cmd != null)
                {
                    mCommandTable[id] = cmd;
                    return true;
                }
                else
                {
                    Debug.Log("NetworkHandler ---> RegisterCommand failed");
                    return false;
                }
        }
        public uint RegisterCommand(NetworkCommand cmd)
        {
            if (cmd != null)
            {
                // Takes an id from NetworkInitializer and overwrites any existing entry; a null
                // command registers nothing and returns 0.
                uint ditId = NetworkInitializer.GetDynamicID();
                mCommandTable[ditId] = cmd;
                return ditId;
            }
            else
            {
                return 0;
            }
        }
        public bool UnregisterCommand(uint id)
        {
            if (mCommandTable.ContainsKey(id))
            {
                mCommandTable.Remove(id);
                return true;
            }
            else
            {
                return false;
            }
        }
        public NetworkCommand GetCmd(uint id)
        {
            if (mCommandTable.ContainsKey(id))
            {
                return mCommandTable[id];
            }
            else
            {
                return null;
            }
        }
        public string QueryRuntimeClass(uint id)
        {
            if (mCommandTable.ContainsKey(id))
            {
                NetworkCommand cmd = mCommandTable[id];
                return cmd.mRuntimeClass;
            }
            else
            {
                return string.Empty;
            }
        }

        public void error_del(uint msgId, object err)
        {
			// Default error handler: expects an ErrMessage and shows its text in a confirm-only
			// dialog.
			UIManager.UIHandler.Instance.ShowDialog( UIManager.DialogStyle.DS_ConfirmOnly, string.Empty, (err as ErrMessage).msg);
        }

        public void Request(uint id, NetworkArgument arg, NetworkCallback cb)
        {
            Request(id, arg, cb, error_del);
        }

        public void Request(uint id, NetworkArgument arg, NetworkCallback cb, NetworkErrorCallback cbErr)
        {
            // Unknown ids are ignored, with neither callback invoked.
            if (mCommandTable.ContainsKey(id))
            {
                NetworkCommand cmd = mCommandTable[id];
                if (cmd.dirty)
                {
                    NetworkMsgRoutine routine = FetchIdleRoutine();
                    routine.Init(cmd, arg, cb, cbErr);
                    mWaitingPool.Enqueue(routine);

                    if (routine.mNetworkCmd.isBlock)
                    {
						WaitFlower.get_single().begin();
                    }

                    // Registers the handler with the process manager so its Update gets driven.
                    ProcessManager.Instance.Add(Instance);
                }
                else
                {
                    // Cached path: the callback runs synchronously before Request returns.
                    cb(id, cmd.data);
                }
            }
        }

        public void Request(uint id, NetworkArgument arg, NetworkCallback cb, NetworkErrorCallback cbErr, bool needLock, bool isBusiness)
        {
            if (mCommandTable.ContainsKey(id))
            {
                NetworkCommand cmd = mCommandTable[id];
                if (cmd.dirty)
                {
                    // These flags are written onto the shared command, so they persist for later
                    // requests made through the shorter overloads.
                    cmd.isBlock = needLock;
                    cmd.isBusiness = isBusiness;
                    NetworkMsgRoutine routine = FetchIdleRoutine();
                    routine.Init(cmd, arg, cb, cbErr);
                    mWaitingPool.Enqueue(routine);

                    if (routine.mNetworkCmd.isBlock)
                    {
						WaitFlower.get_single().begin();
                    }

                    ProcessManager.Instance.Add(Instance);
                }
                else
                {
                    cb(id, cmd.data);
                }
            }
        }

        private NetworkMsgRoutine FetchIdleRoutine()
        {
            NetworkMsgRoutine routine = null;
            if (mIdlePool.Count > 0)
            {
                routine = mIdlePool.Dequeue();
            }
            else
            {
                routine = new NetworkMsgRoutine();
            }
            return routine;
        }

        public void Clear()
        {
            // for singleton-business routine, can not be cleared
			for ( int i = mWorkingPool.Count - 1;i >= 0; i -- )
			{
				if( mWorkingPool[i].mNetworkCmd.isBusiness )
				{
					continue;
				}
				
            	mWorkingPool[i].CurState = ROUTINE_STATE.IDLE;
			}

			// Closed here only when nothing is working; otherwise Update closes it once both pools
			// empty.
			if( mWorkingPool.Count == 0 )
            {
				WaitFlower.get_single().close();
            }
            // others will be discarded
			while (mWaitingPool.Count > 0)
			{
                NetworkMsgRoutine msg = mWaitingPool.Dequeue();
                if (msg != null)
                {
                    msg.CurState = ROUTINE_STATE.IDLE;
                    mIdlePool.Enqueue(msg);
                }
			}
        }

        public void Reset()
        {
            foreach (NetworkCommand cmd in mCommandTable.Values)
            {
                cmd.dirty = true;
            }
        }

        #region IProcess Implement
        public void Start() { }
        public void End() { }

        /// <summary>
        /// Lets the driver drop the handler once no routine is waiting or working.
        /// </summary>
        public bool IsFinished()
        {
            return (mWorkingPool.Count == 0 && mWaitingPool.Count == 0);
        }

        public void Update()
        {
            // Iterates backwards so RemoveAt does not skip an element; routines in any other state
            // are left untouched.
            for (int i = mWorkingPool.Count - 1; i >= 0; --i)
            {
                if (mWorkingPool[i].CurState == ROUTINE_STATE.APPLYING)
                {
                    mWorkingPool[i].Update();
                }
                else if (mWorkingPool[i].CurState == ROUTINE_STATE.IDLE)
                {
                    mIdlePool.Enqueue(mWorkingPool[i]);
                    mWorkingPool.RemoveAt(i);

                    if (mWorkingPool.Count == 0 && mWaitingPool.Count == 0)
                    {
						WaitFlower.get_single().close();
                    }
                }
            }
            // Starts at most one waiting routine per Update, e.g. three queued requests begin over
            // three consecutive Updates.
            if (mWaitingPool.Count > 0)
            {
                NetworkMsgRoutine msg = mWaitingPool.Dequeue();
                if (msg != null)
                {
                    msg.PostRequest();
                    mWorkingPool.Add(msg);
                }
            }
        }
        #endregion

        public void Destroy()
        {
            mCommandTable.Clear();
            mWorkingPool.Clear();
            mWaitingPool.Clear();
            mIdlePool.Clear();
            // The next Instance access then builds a new handler and reruns
            // NetworkInitializer.Initialize.
            mInstance = null;
        }
    }
}
