/*
 * Actions from any thread wait in a queue and run, in order, on the main thread at the next
 * Update; callers get the shared instance through Instance, which builds it on first use.
 */
using System;
using System.Collections.Concurrent;
using UnityEngine;

namespace Telbetor
{
    /// <summary>
    /// Runs actions queued from any thread in its Update. Instance makes the object again if it
    /// was destroyed.
    /// </summary>
    internal class UnityMainThreadExecuter : MonoBehaviour
    {
        private static UnityMainThreadExecuter instance;

        /// <summary>
        /// A concurrent queue lets other threads enqueue while Update dequeues, with no lock.
        /// </summary>
        private readonly ConcurrentQueue<Action> queue = new ConcurrentQueue<Action>();

        public static UnityMainThreadExecuter Instance
        {
            get
            {
                Initialize();
                return instance;
            }
        }

        public static void Initialize()
        {
            if (instance == null)
                instance = new GameObject("UnityMainThreadExecuter").AddComponent<UnityMainThreadExecuter>();
        }

        public void RunInUpdate(Action action)
        {
            queue.Enqueue(action);
        }

        private void Update()
        {
            Action action;
            // Draining until empty also runs actions enqueued by another action in this same pass.
            while (queue.TryDequeue(out action))
                action();
        }
    }
}
