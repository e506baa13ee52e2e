/*
 * Emits a burst of five dust particles and one star, only while the dust system's emission is
 * enabled.
 */
using UnityEngine;

public class GoldCollectionParticleSystem : MonoBehaviour
{
    public ParticleSystem dustParticleSystem;
    public ParticleSystem starParticleSystem;

    public void Emit()
    { 
        if (dustParticleSystem.enableEmission)
        {
            dustParticleSystem.Emit(5);
            starParticleSystem.Emit(1);
        }
    }
}
