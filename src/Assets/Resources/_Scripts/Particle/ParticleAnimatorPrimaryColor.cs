using UnityEngine;

/// <summary>
/// Zet de primaire kleur van de particle-animatie.
/// </summary>
public class ParticleAnimatorPrimaryColor : MonoBehaviour
{
    /// <summary>
    /// Primaire kleur
    /// </summary>
    public Color primaryColor;

    /// <summary>
    /// Zet de startkleur van de particle.
    /// </summary>
	void Start ()
    {
        ParticleAnimator animator = (ParticleAnimator) this.GetComponent(typeof(ParticleAnimator));
        // The edited array is assigned back at the end so the animator takes the new values.
        Color[] color = animator.colorAnimation;
        // Assumes at least five colour stages. Only RGB changes, so each stage keeps its own
        // alpha.
        CopyRGB(ref color[0], primaryColor);
        CopyRGB(ref color[1], primaryColor);
        CopyRGB(ref color[2], primaryColor);
        CopyRGB(ref color[3], primaryColor);
        CopyRGB(ref color[4], primaryColor);
        animator.colorAnimation = color;
    }

    /// <summary>
    /// Kopiëert een RGB-kleur naar een andere RGB-kleur.
    /// </summary>
    /// <param name="dest">Dit zal ge-update worden.</param>
    /// <param name="source">Gegeven kleur.</param>
    void CopyRGB(ref Color dest, Color source)
    {
        // dest.a is left unchanged on purpose, which keeps the transparency per stage.
        dest.r = source.r;
        dest.g = source.g;
        dest.b = source.b;
    }
}
