/*
 * Models a tap that feeds a sink through a chain of disassemblable pipes. The tap turns on when
 * its linked rotation passes `onAngle` and turns off when the rotation drops back. The tap's state
 * is forwarded to the `Sink`, and every change to the tap, the stopper or the sink's emptiness
 * restarts the `TurnOnOffWater` coroutine. That coroutine sets particle emission along the pipes
 * and the looping tap and drain sounds. `pipeTargets[0]` is the source the water comes out of.
 * Later entries are possible drain outlets, and the one used depends on which pipes have been
 * taken apart.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Objects/Tap")]
public class Tap : MonoBehaviour {
    public Disassemble[] pipeTargets;

    public float onAngle = 5;
    public AudioClip tapSoundClip;
    public AudioClip drainSoundClip;
    public Disassemble[] prereqHose;
    public Sink sink;

    /// <summary>
    /// Cleared when a prerequisite hose is disassembled; nothing here sets it back, so the tap then
    /// stays off.
    /// </summary>
    private bool canOn = true;
    private bool stopperOn = true;
    private AudioSource tapAudioSrc;
    private AudioSource drainAudioSrc;
    private bool isOn = false;
    private bool sinkHasWater = false;
    /// <summary>
    /// The drain outlet chosen by the last `TurnOnOffWater` run; it keeps its value between runs.
    /// </summary>
    private Disassemble pipeTarget;

    // Use this for initialization
    protected void Start() {
        // instantiate audio source for tap sound effect
        if (tapSoundClip) {
            // Each sound gets its own looping `AudioSource` on a separate object at the tap's
            // position, played and paused by `TurnOnOffWater`.
            GameObject go = new GameObject("Tap sound");
            tapAudioSrc = go.AddComponent<AudioSource>();
            go.transform.position = transform.position;
            tapAudioSrc.playOnAwake = false;
            tapAudioSrc.loop = true;
            tapAudioSrc.clip = tapSoundClip;
            tapAudioSrc.rolloffMode = AudioRolloffMode.Linear;
        }
        if (drainSoundClip) {
            GameObject go = new GameObject("Drain sound");
            drainAudioSrc = go.AddComponent<AudioSource>();
            go.transform.position = transform.position;
            drainAudioSrc.playOnAwake = false;
            drainAudioSrc.loop = true;
            drainAudioSrc.clip = drainSoundClip;
            drainAudioSrc.rolloffMode = AudioRolloffMode.Linear;
        }
    }

    /// <summary>
    /// If any prerequisite hose is already disassembled, the tap is forced off, locked and reported
    /// to the sink. The effects are refreshed in every case, since the drain outlet may have
    /// changed.
    /// </summary>
    public void OnLinkedDisassemble() {
        foreach (Disassemble prereq in prereqHose) {
            if (prereq.GetDisassembled()) {
                isOn = false;
                canOn = false;
                if (sink) {
                    sink.OnTapOnOff(isOn);
                }
                break;
            }
        }

        // The refresh runs even when no hose was taken apart, so the pipe emitters are re-chosen
        // for the new disassembly state.
        StartCoroutine(TurnOnOffWater());
    }

    /// <summary>
    /// Only crossings of the threshold act. For example, with `onAngle` 5, angles of −6 and 7 both
    /// mean on, and 4 means off. Repeated angles on the same side do nothing.
    /// </summary>
    public void OnLinkedRotation(float angle) {
        if (!canOn) {
            return;
        }

        // The magnitude is compared, so turning the handle either way opens the tap.
        if (Mathf.Abs(angle) > onAngle) {
            if (!isOn) {
                isOn = true;
                StartCoroutine(TurnOnOffWater());
                if (sink) {
                    sink.OnTapOnOff(isOn);
                }
            }
        } else {
            if (isOn) {
                isOn = false;
                StartCoroutine(TurnOnOffWater());
                if (sink) {
                    sink.OnTapOnOff(isOn);
                }
            }
        }
    }

    /// <summary>
    /// Uses the same 0.01 threshold as `Sink.OnLinkedMovement`, so both components agree on whether
    /// the stopper is out.
    /// </summary>
    public void OnLinkedMovement(float distance) {
        if (distance > 0.01) {
            if (stopperOn) {
                stopperOn = false;
                StartCoroutine(TurnOnOffWater());
            }
        } else {
            if (!stopperOn) {
                stopperOn = true;
                StartCoroutine(TurnOnOffWater());
            }
        }
    }

    /// <summary>
    /// Called by the sink through its listener messages; it decides whether an open drain should
    /// show flowing water even when the tap is off.
    /// </summary>
    public void OnSinkEmpty(bool isEmpty) {
        sinkHasWater = !isEmpty;
        StartCoroutine(TurnOnOffWater());
    }

    public bool IsOn() {
        return isOn;
    }

    /// <summary>
    /// Each run starts by silencing every pipe. It then lights the drain outlet when the stopper is
    /// out and lights the source when the tap is on. Finally it updates the sounds after short
    /// delays.
    /// </summary>
    private IEnumerator TurnOnOffWater() {
        // Stays false when the stopper is in, which pauses the drain sound below.
        bool waterDraining = false;

        // reset pipe targets to not emit
        foreach (Disassemble pipeTarget in pipeTargets) {
            // Emitters are searched in children, so one pipe object can hold several particle
            // effects.
            ParticleEmitter[] emitters = pipeTarget.GetComponentsInChildren<ParticleEmitter>();
            foreach (ParticleEmitter emitter in emitters) {
                emitter.emit = false;
            }
            ParticleSystem[] particleSystems = pipeTarget.GetComponentsInChildren<ParticleSystem>();
            foreach (ParticleSystem particleSystem in particleSystems) {
                particleSystem.Stop();
            }
        }

        // find first non-disassembled target
        if (!stopperOn) {
            // Walks forward from index 1 and stops at the pipe just before the first disassembled
            // one; if none is disassembled, it ends on the last pipe. For example, with [source,
            // A, B, C] and only C removed, water comes out of B.
            for (int i = 1; i < pipeTargets.Length; i++) {
                pipeTarget = pipeTargets[i];
                if (i < (pipeTargets.Length - 1) && pipeTargets[i + 1].GetDisassembled()) {
                    break;
                }
            }

            // Water drains out while either fresh water is flowing in or the sink still holds
            // some.
            waterDraining = isOn || sinkHasWater;

            // set pipe target to start emitting
            ParticleEmitter[] emitters = pipeTarget.GetComponentsInChildren<ParticleEmitter>();
            foreach (ParticleEmitter emitter in emitters) {
                emitter.emit = waterDraining;
            }
            ParticleSystem[] particleSystems = pipeTarget.GetComponentsInChildren<ParticleSystem>();
            foreach (ParticleSystem particleSystem in particleSystems) {
                if (waterDraining) {
                    particleSystem.Play();
                } else {
                    particleSystem.Stop();
                }
            }
        }

        // set pipe source to start emitting
        if (pipeTargets.Length > 0) {
            // The source pipe emits whenever the tap is on, whatever the stopper state.
            ParticleEmitter[] emitters = pipeTargets[0].GetComponentsInChildren<ParticleEmitter>();
            foreach (ParticleEmitter emitter in emitters) {
                emitter.emit = isOn;
            }
            ParticleSystem[] particleSystems = pipeTargets[0].GetComponentsInChildren<ParticleSystem>();
            foreach (ParticleSystem particleSystem in particleSystems) {
                if (isOn) {
                    particleSystem.Play();
                } else {
                    particleSystem.Stop();
                }
            }
        }

        // water sound
        if (tapAudioSrc) {
            // Each sound change waits 0.25 s, and the drain sound waits after the tap sound, so
            // with both sources present the drain update lands 0.5 s after the run starts.
            yield return new WaitForSeconds(0.25f);
            if (isOn) {
                tapAudioSrc.Play();
            } else {
                tapAudioSrc.Pause();
            }
        }

        // drain sound
        if (drainAudioSrc) {
            // `Pause` rather than `Stop` lets a looping clip continue from where it was the next
            // time it plays.
            yield return new WaitForSeconds(0.25f);
            if (waterDraining) {
                drainAudioSrc.Play();
            } else {
                drainAudioSrc.Pause();
            }
        }
    }
}
