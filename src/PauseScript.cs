/*
 * Freezes and later restores scene objects when its public pause flag changes. On a change to true
 * it finds every 2D rigidbody, particle system, Animation, Animator and audio source whose tag
 * matches neither ignore tag, skipping Animation and Animator on layer 5. Each one is wrapped in a
 * PauseData that saves its state and stops it. On a change back it calls Unpause on each saved
 * wrapper. The check runs in FixedUpdate, so changes take effect at the next physics step.
 */
using UnityEngine;
using System.Collections.Generic;

public class PauseScript : MonoBehaviour {

    public string ignore_tag1;
    public string ignore_tag2;
    public bool pause = false;
    private List<PauseData> paused_objects_list;
    /// <summary>
    /// Last pause value acted on; comparing against it makes each transition run once, even though
    /// GameStatus writes pause every step.
    /// </summary>
    private bool was_paused = false;

    void FixedUpdate() {
        if (was_paused != pause) {
            if (pause) {
                // A new list is made on each pause, so objects created while paused are left alone
                // on unpause.
                paused_objects_list = new List<PauseData>();
                Rigidbody2D[] rigidbodies2D = (Rigidbody2D[]) Object.FindObjectsOfType(typeof(Rigidbody2D));
                for (int i = 0; i < rigidbodies2D.Length; i++) {
                    // Objects tagged with either ignore tag keep running while the rest is frozen.
                    if (rigidbodies2D[i].tag != ignore_tag1 && rigidbodies2D[i].tag != ignore_tag2) {
                        Rigidbody2DData rigidbody2DData = new Rigidbody2DData(rigidbodies2D[i]);
                        rigidbody2DData.Pause();
                        paused_objects_list.Add(rigidbody2DData);
                    }
                }

                ParticleSystem[] particle_systems = (ParticleSystem[]) Object.FindObjectsOfType(typeof(ParticleSystem));

                for (int i = 0; i < particle_systems.Length; i++) {
                    if (particle_systems[i].tag != ignore_tag1 && particle_systems[i].tag != ignore_tag2) {
                        ParticleSystemData particleSystemData = new ParticleSystemData(particle_systems[i]);
                        particleSystemData.Pause();
                        paused_objects_list.Add(particleSystemData);
                    }
                }

                Animation[] animations = (Animation[]) Object.FindObjectsOfType(typeof(Animation));
                for (int i = 0; i < animations.Length; i++) {
                    // The layer 5 exclusion applies only to Animation and Animator, not to
                    // rigidbodies, particles or audio.
                    if (animations[i].tag != ignore_tag1 && animations[i].tag != ignore_tag2 && animations[i].gameObject.layer != 5) {
                        AnimationData animationData = new AnimationData(animations[i]);
                        animationData.Pause();
                        paused_objects_list.Add(animationData);
                    }
                }

                Animator[] animators = (Animator[]) Object.FindObjectsOfType(typeof(Animator));
                for (int i = 0; i < animators.Length; i++) {
                    if (animators[i].tag != ignore_tag1 && animators[i].tag != ignore_tag2 && animators[i].gameObject.layer != 5) {
                        AnimatorData animatorData = new AnimatorData(animators[i]);
                        animatorData.Pause();
                        paused_objects_list.Add(animatorData);
                    }
                }

                AudioSource[] audioSources = (AudioSource[]) Object.FindObjectsOfType(typeof(AudioSource));
                for (int i = 0; i < audioSources.Length; i++) {
                    if (audioSources[i].tag != ignore_tag1 && audioSources[i].tag != ignore_tag2) {
                        AudioSourceData audioSourceData = new AudioSourceData(audioSources[i]);
                        audioSourceData.Pause();
                        paused_objects_list.Add(audioSourceData);
                    }
                }
            } else {
                // The list is null until the first pause; this branch runs only after one, because
                // was_paused starts false.
                for (int i = 0; i < paused_objects_list.Count; i++) {
                    paused_objects_list[i].Unpause();
                }
            }
            was_paused = pause;
        }
    }

    /// <summary>
    /// Each wrapper records in Pause what it changed and undoes only that in Unpause, so objects
    /// already stopped before the pause stay stopped.
    /// </summary>
    private abstract class PauseData {
        public abstract void Pause ();
        public abstract void Unpause ();
    }

    private class AudioSourceData : PauseData {
        private AudioSource audio_source;
        private bool enabled;

        public AudioSourceData (AudioSource audio_source) {
            this.audio_source = audio_source;
        }

        public override void Pause () {
            // Only sources that were playing at pause time are paused and later played again.
            enabled = audio_source.isPlaying;
            if (enabled) audio_source.Pause();
        }

        public override void Unpause () {
            // Unity's overloaded null comparison makes a source destroyed while paused count as
            // null, so it is skipped.
            if (enabled && audio_source != null) audio_source.Play();
        }
    }

    private class AnimatorData : PauseData {
        private Animator animator;
        private bool enabled;

        public AnimatorData (Animator animator) {
            this.animator = animator;
        }

        public override void Pause () {
            // Only animators enabled at pause time are disabled and later re-enabled.
            enabled = animator.enabled;
            if (enabled) animator.enabled = false;
        }

        public override void Unpause () {
            if (enabled && animator != null) animator.enabled = true;
        }

        
    }
    
    private class AnimationData : PauseData {
        private Animation animation;
        private bool enabled;
        
        public AnimationData (Animation animation) {
            this.animation = animation;
        }
        
        public override void Pause () {
            // Same pattern as AnimatorData, toggling Animation.enabled.
            enabled = animation.enabled;
            if (enabled) animation.enabled = false;
        }
        
        public override void Unpause () {
            if (enabled && animation != null) animation.enabled = true;
        }
        
        
    }

    private class ParticleSystemData : PauseData {
        private ParticleSystem particle_system;
        private bool enabled;

        public ParticleSystemData(ParticleSystem particle_system) {
            this.particle_system = particle_system;
        }

        public override void Pause () {
            // Systems that were not playing are not paused, so unpause does not start them.
            enabled = particle_system.isPlaying;
            if (enabled) particle_system.Pause();
        }

        public override void Unpause() {
            if (enabled && particle_system != null) particle_system.Play();
        }
    }

    private class Rigidbody2DData : PauseData {
        private Rigidbody2D rigidbody2D;
        private bool is_kinematic;
        private Vector2 velocity;
        private float angular_velocity;

        public Rigidbody2DData (Rigidbody2D rigidbody2D) {
            this.rigidbody2D = rigidbody2D;
        }

        /// <summary>
        /// Saves the kinematic flag and both velocities, then makes the body kinematic and still,
        /// so it neither moves nor falls.
        /// </summary>
        public override void Pause () {
            is_kinematic      = rigidbody2D.isKinematic;
            velocity          = rigidbody2D.velocity;
            angular_velocity  = rigidbody2D.angularVelocity;
            rigidbody2D.isKinematic = true;
            rigidbody2D.velocity = Vector2.zero;
            rigidbody2D.angularVelocity = 0;
        }

        public override void Unpause () {
            // Bodies that were already kinematic stay kinematic and get no velocity back; other
            // bodies resume the exact saved motion, e.g. a ball moving at (3, -2) continues at (3,
            // -2).
            if (!is_kinematic && rigidbody2D != null) {
                rigidbody2D.isKinematic = false;
                rigidbody2D.velocity = velocity;
                rigidbody2D.angularVelocity = angular_velocity;
            }
        }

    }

}
