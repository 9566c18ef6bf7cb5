/*
 * Base for pooled audio nodes that drive one AudioSource. Play configures the source from a
 * Reference, starts it at once or after a delay, and schedules self-destruction once the clip
 * should have ended. Stop, SetLoop and the pause methods act on that same source and timer.
 */
using UnityEngine;
using Telretor.Entities;

namespace Telretor.Audio.Entities
{
    public abstract class Node : Telretor.Entities.Node
    {
        [Header("Node references")]
        public AudioSource source;

        protected Node() : base()
        {
        }

        /// <summary>
        /// Pitch and volume come in as doubles and are narrowed to float. The spatial flag maps to
        /// fully 3D (1) or fully 2D (0).
        /// </summary>
        public virtual Node Play(Reference reference, double pitch, double volume, bool loop = false)
        {
            source.clip = reference.clip;
            source.volume = (float)volume;
            source.pitch = (float)pitch;
            source.loop = loop;
            source.spatialBlend = reference.spatial ? 1 : 0;
            source.outputAudioMixerGroup = reference.output;

            if (source.clip != null)
            {
                if (reference.delay > 0f)
                {
                    Sequence(Delay(reference.delay), Finish(() =>
                    {
                        source.Play();
                    }));
                }
                else
                {
                    source.Play();
                }

                if (loop == false)
                {
                    // Worked example: a 2.5 s clip with a 0.5 s delay is destroyed 3.0 s after
                    // Play. The timer uses clip.length only, so a pitch other than 1 does not
                    // change it.
                    Sequence(Name("stop"), Delay(source.clip.length + reference.delay), Finish(() =>
                    {
                        Destroy();
                    }));
                }
            }
            else
            {
                // A missing clip destroys the node at once, but the node is still returned.
                Destroy();
            }

            return this;
        }

        public virtual Node Play(Reference reference, double pitch)
        {
            return Play(reference, pitch, reference.volume);
        }

        public virtual Node Play(Reference reference)
        {
            return Play(reference, reference.pitch, reference.volume);
        }

        public virtual void SetVolume(double volume)
        {
            source.volume = (float)volume;
        }

        public virtual void SetPitch(double pitch)
        {
            source.pitch = (float)pitch;
        }

        public virtual void SetLoop(bool loop)
        {
            source.loop = loop;

            // Cancels the sequence named "stop" whatever value is passed. No new timer is
            // scheduled, so the node then lasts until Stop is called.
            StopTween("stop");
        }

        public virtual void Stop()
        {
            Destroy();
        }

        public override void Pause()
        {
            source.Pause();
        }

        public override void Resume()
        {
            source.UnPause();
        }
    }
}
