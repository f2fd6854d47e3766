// Stand-in for Unity's engine (UnityEngine): the frame loop, game time and coroutines, run by the
// host or a test instead of Unity's player.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        internal static double elapsed;

        public static float deltaTime { get { return 0.02f; } }
        public static float time { get { return (float)elapsed; } }
        public static int frameCount { get; internal set; }
    }

    /// <summary>
    /// Unity's player loop: Start before a behaviour's first Update, Update each frame, then the
    /// coroutines, then those waiting for the end of the frame.
    /// </summary>
    public static class FrameDriver
    {
        public static void Step()
        {
            Time.frameCount++;
            Time.elapsed += Time.deltaTime;
            foreach (MonoBehaviour behaviour in GameObject.Behaviours())
            {
                if (!behaviour.started && behaviour.isActiveAndEnabled)
                {
                    behaviour.started = true;
                    behaviour.SendMessage("Start");
                }
            }
            foreach (MonoBehaviour behaviour in GameObject.Behaviours())
            {
                if (behaviour.started && behaviour.isActiveAndEnabled)
                    behaviour.SendMessage("Update");
            }
            Coroutine.Resume(false);
            Coroutine.Resume(true);
        }

        public static void Run(float seconds)
        {
            for (int frames = (int)Math.Round(seconds / Time.deltaTime); frames > 0; frames--)
                Step();
        }

        /// <summary>
        /// Unloads the scene: OnDestroy on every behaviour that has woken, then no objects and no coroutines.
        /// </summary>
        public static void Reset()
        {
            foreach (MonoBehaviour behaviour in GameObject.Behaviours())
            {
                if (behaviour.awoken)
                    behaviour.SendMessage("OnDestroy");
            }
            GameObject.all.Clear();
            Coroutine.StopAll(null);
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    /// <summary>
    /// Runs at once up to its first yield; yield null waits a frame, and a yielded IEnumerator runs
    /// as a nested coroutine that this one waits for.
    /// </summary>
    public sealed class Coroutine : YieldInstruction
    {
        static readonly List<Coroutine> running = new List<Coroutine>();
        readonly MonoBehaviour owner;
        readonly IEnumerator routine;
        bool done;
        Coroutine waitingFor;
        bool endOfFrame;
        int readyFrame;
        float readyTime;

        Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine(owner, routine);
            running.Add(coroutine);
            coroutine.Advance();
            return coroutine;
        }

        void Advance()
        {
            bool more;
            try
            {
                more = routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (!more)
            {
                Stop();
                return;
            }
            object yielded = routine.Current;
            readyFrame = Time.frameCount + 1;
            readyTime = 0;
            endOfFrame = yielded is WaitForEndOfFrame;
            waitingFor = yielded as Coroutine;
            if (yielded is WaitForSeconds)
                readyTime = Time.time + ((WaitForSeconds)yielded).seconds;
            else if (endOfFrame)
                readyFrame = Time.frameCount;
            else if (yielded is IEnumerator)
                waitingFor = owner.StartCoroutine((IEnumerator)yielded);
        }

        bool Ready(bool endOfFramePass)
        {
            if (done || endOfFrame != endOfFramePass || Time.frameCount < readyFrame)
                return false;
            if (waitingFor != null)
                return waitingFor.done;
            return Time.time >= readyTime;
        }

        internal void Stop()
        {
            done = true;
            running.Remove(this);
        }

        /// <summary>
        /// Stops the owner's coroutines, or all of them for a null owner.
        /// </summary>
        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine coroutine in running.ToArray())
            {
                if (owner == null || coroutine.owner == owner)
                    coroutine.Stop();
            }
        }

        internal static void Resume(bool endOfFramePass)
        {
            foreach (Coroutine coroutine in running.ToArray())
            {
                if (coroutine.Ready(endOfFramePass))
                    coroutine.Advance();
            }
        }
    }
}
