// Stand-in for Particle Playground's PlaygroundEventParticle (not available here): the particle that playground events hand to their listeners; the game only names the type.
namespace ParticlePlayground
{
    public class PlaygroundEventParticle
    {
    }
}
