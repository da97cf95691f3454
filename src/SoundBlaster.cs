/*
 * Continuous weapon: Shoot or VRShoot starts the sound and the particle stream only if the
 * particles aren't already playing, so holding the trigger doesn't restart them. Released stops
 * both.
 */
using UnityEngine;
using UnityEngine.Animations;

public class SoundBlaster : Weapon
{
    public ParticleSystem particle;
    private AudioSource audioS;

    private void Start()
    {
        audioS = GetComponent<AudioSource>();
    }

    public override void Shoot()
    {
        if (!particle.isPlaying)
        {
            audioS.Play();
            particle.Play();
        }
    }

    public override void VRShoot()
    {
        if (!particle.isPlaying)
        {
            audioS.Play();
            particle.Play();
        }
    }

    public override void Released()
    {
        particle.Stop();
        audioS.Stop();
    }
}
