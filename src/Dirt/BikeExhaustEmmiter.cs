/*
 * Maps exhaust state onto a particle emitter: emission rises from 10 to 50 with throttle and
 * triples at most when grounded. Particles take on the pipe's world velocity.
 */
using UnityEngine;

namespace Vellatix.Dirt {
public class BikeExhaustEmmiter : BikeExhaust {
    private ParticleEmitter _emitter;
    
    protected override void Init() {
        _emitter = GetComponent<ParticleEmitter>();
    }

    protected override void UpdateExhaust() {
        _emitter.minEmission = 10 + rpm * 40;
        // Example: at full throttle on the ground min is 50 and max is 150; in the air max stays
        // 50.
        _emitter.maxEmission = _emitter.minEmission * (1 + 2 * forsage);
        _emitter.worldVelocity = worldVelocity;
    }
}
}
