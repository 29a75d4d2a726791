using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace SWS
    {
    // Emits particles to show movement of objects
    public class PathIndicator : MonoBehaviour
    {
        public float modRotation; // modifier to ajust car angle to particle rotation

        // PRIVATE
        private ParticleSystem pSys; // particle system

        void Start()
        {
            // Requires a ParticleSystem on this object or a child.
            pSys = GetComponentInChildren<ParticleSystem>();
            // Started by name, so StopCoroutine("EmitParticles") can stop it.
            StartCoroutine("EmitParticles");
        }

        IEnumerator EmitParticles()
        {
            // Waits one frame before the first emission.
            yield return new WaitForEndOfFrame();

            while(true)
            {
                // match particle direction with rotation of car
                float rot = (transform.eulerAngles.y + modRotation) * Mathf.Deg2Rad;
                ParticleSystem.MainModule pMain = pSys.main;
                // startRotation is in radians; a yaw of 90 with modRotation 0 gives about 1.571.
                pMain.startRotation = rot;

                pSys.Emit(1);
                // Emits one particle every 0.2 scaled seconds, five per second, and pauses while
                // the time scale is 0.
                yield return new WaitForSeconds(0.2f);
            }
        }
    }
}
