/*
 * Tests JukeBox sequences, Sandbox skip, pause and stop, and AudioManager playback by listening to
 * console output. Each test gets a new instance, whose constructor starts a game and redirects
 * Console to a StringWriter. Dispose puts the original writer back. The Heard helper collects the
 * clip names written on lines starting with "audio: " and clears the buffer, so each call returns
 * only what was played since the last one. Timing is driven with FrameDriver.Run, so each
 * expectation is checked inside a window of simulated seconds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace SpyTrackdown.Tests
{
    public class SoundTests : IDisposable
    {
        readonly TextWriter console = Console.Out;
        readonly StringWriter speaker = new StringWriter();

        public SoundTests()
        {
            Game.Start();
            Console.SetOut(speaker);
        }

        public void Dispose()
        {
            Console.SetOut(console);
        }

        List<string> Heard()
        {
            // The prefix "audio: " is 7 characters long, so Substring(7) leaves the clip name, and
            // Trim removes a trailing carriage return.
            List<string> clips = speaker.ToString().Split('\n').Where(line => line.StartsWith("audio: ")).Select(line => line.Substring(7).Trim()).ToList();
            // Clearing the buffer makes the next call report only clips played from here on.
            speaker.GetStringBuilder().Clear();
            return clips;
        }

        [Fact]
        public void TheJukeBoxPlaysASequenceWithItsPausesThenWhatIsQueuedAndStopThenPlayReplacesIt()
        {
            // The plus signs separate the sequence steps, and ^0.5 marks a pause between A and B.
            // C is queued to play once the sequence ends.
            JukeBox.instance.StopThenPlay("A+^0.5+B");
            JukeBox.instance.QueueOutput("C");
            FrameDriver.Run(1.3f);
            // The windows are cumulative: A is heard by 1.3 seconds, B by 1.7 and C by 3.0.
            Assert.Equal(new[] { "A" }, Heard());
            FrameDriver.Run(0.4f);
            Assert.Equal(new[] { "B" }, Heard());
            FrameDriver.Run(1.3f);
            Assert.Equal(new[] { "C" }, Heard());

            JukeBox.instance.StopThenPlay("D+E");
            FrameDriver.Run(0.5f);
            // Replacing the sequence at 0.5 seconds cuts off E, so only D and F are heard.
            JukeBox.instance.StopThenPlay("F");
            FrameDriver.Run(2f);
            Assert.Equal(new[] { "D", "F" }, Heard());
        }

        [Fact]
        public void TheSandboxSkipsPausesAndResumesAHeldSequence()
        {
            Sandbox sandbox = new GameObject("Sandbox").AddComponent<Sandbox>();
            FrameDriver.Step();

            JukeBox.instance.StopThenPlay("A+B+C");
            FrameDriver.Run(0.5f);
            // Skip runs through the rest of the sequence, so all three clips are heard within 1.7
            // seconds.
            sandbox.StartCoroutine(sandbox.Skip());
            FrameDriver.Run(1.2f);
            Assert.Equal(new[] { "A", "B", "C" }, Heard());

            JukeBox.instance.StopThenPlay("A+B+C");
            FrameDriver.Run(0.5f);
            // Pause holds the sequence after B. C plays once the hold ends, between 6.9 and 7.3
            // seconds.
            sandbox.StartCoroutine(sandbox.Pause());
            FrameDriver.Run(6.4f);
            Assert.Equal(new[] { "A", "B" }, Heard());
            FrameDriver.Run(0.4f);
            Assert.Equal(new[] { "C" }, Heard());

            JukeBox.instance.StopThenPlay("A+B");
            sandbox.StartCoroutine(sandbox.Stop());
            FrameDriver.Run(25f);
            // The expected order under Stop is A, B, N10, N9, then a countdown from N10 to N1,
            // another from N9 to N1, and finally B again.
            List<string> expected = new List<string> { "A", "B", "N10", "N9" };
            expected.AddRange(Enumerable.Range(1, 10).Reverse().Select(n => "N" + n));
            expected.AddRange(Enumerable.Range(1, 9).Reverse().Select(n => "N" + n));
            expected.Add("B");
            Assert.Equal(expected, Heard());
        }

        [Fact]
        public void TheAudioManagerWaitsForASourceToBeQuietAndPlaysNothingForANullClip()
        {
            AudioManager audio = AudioManager.instance;
            bool done = false;
            // The clip plays on source Two only, and the wait completes between 0.9 and 1.1
            // seconds.
            Coroutine wait = audio.PlayThenWait(Resources.Load<AudioClip>("checking"), false, AudioManager.AudioSourceIndex.Two);
            audio.StartCoroutine(WaitFor(wait, () => done = true));
            Assert.True(audio.IsSourcePlayingThisClipName(AudioManager.AudioSourceIndex.Two, "checking"));
            Assert.False(audio.IsSourcePlayingThisClipName(AudioManager.AudioSourceIndex.One, "checking"));
            FrameDriver.Run(0.9f);
            Assert.False(done);
            FrameDriver.Run(0.2f);
            Assert.True(done);
            Assert.False(audio.IsSourcePlayingThisClipName(AudioManager.AudioSourceIndex.Two, "checking"));

            // The null clips play nothing, so only checking and Button1 appear in the output.
            audio.Play(null);
            audio.PlayOneShot((AudioClip)null, 1, AudioManager.AudioSourceIndex.One);
            audio.PlayOneShot("Button1", source: AudioManager.AudioSourceIndex.Two);
            Assert.Equal(new[] { "checking", "Button1" }, Heard());
        }

        /// <summary>
        /// Yielding the coroutine makes then run only after that coroutine has finished.
        /// </summary>
        static IEnumerator WaitFor(Coroutine routine, System.Action then)
        {
            yield return routine;
            then();
        }
    }
}
