// Replaces the outside camera-shake code that PlayerMovement calls (EZCameraShake, not in this
// repository), written from its callers: a behaviour on the camera, reached through Instance, that
// offsets the camera from its rest position while shakes are running.
using System.Collections.Generic;
using UnityEngine;

namespace EZCameraShake
{
    public class CameraShaker : MonoBehaviour
    {
        public static CameraShaker Instance;

        class Shake { public float magnitude, roughness, fadeIn, fadeOut, age; public bool sustain; }
        readonly List<Shake> shakes = new List<Shake>();
        Vector3 restPosition;

        void Awake()
        {
            Instance = this;
        }

        void Start()
        {
            restPosition = transform.localPosition;
        }

        /// <summary>Keeps shaking until the scene ends.</summary>
        public void StartShake(float magnitude, float roughness, float fadeInTime) =>
            shakes.Add(new Shake { magnitude = magnitude, roughness = roughness, fadeIn = fadeInTime, sustain = true });

        /// <summary>Shakes, then settles back at the rest position after fadeOutTime.</summary>
        public void ShakeOnce(float magnitude, float roughness, float fadeInTime, float fadeOutTime) =>
            shakes.Add(new Shake { magnitude = magnitude, roughness = roughness, fadeIn = fadeInTime, fadeOut = fadeOutTime });

        void Update()
        {
            Vector3 offset = Vector3.zero;
            foreach (Shake s in shakes)
            {
                s.age += Time.deltaTime;
                float strength = s.fadeIn > 0 ? Mathf.Clamp01(s.age / s.fadeIn) : 1;
                if (!s.sustain) strength *= 1 - Mathf.Clamp01((s.age - s.fadeIn) / s.fadeOut);
                float phase = s.age * s.roughness * 10;
                offset += new Vector3(Mathf.Sin(phase * 1.3f), Mathf.Sin(phase * 0.7f + 1), 0) * s.magnitude * 0.1f * strength;
            }
            shakes.RemoveAll(s => !s.sustain && s.age >= s.fadeIn + s.fadeOut);
            transform.localPosition = restPosition + offset;
        }
    }
}
