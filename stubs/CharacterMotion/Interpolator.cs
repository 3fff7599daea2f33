// Stand-in for the character-motion Interpolator base: weights of sample points at an output point, with the trivial cases answered here.
public abstract class Interpolator
{
    protected float[][] samples;

    protected Interpolator(float[][] samplePoints)
    {
        samples = samplePoints;
    }

    /// <summary>The weight of each sample at the point output, summing to 1 when normalize.</summary>
    public abstract float[] Interpolate(float[] output, bool normalize);

    /// <summary>The weights when they need no interpolating, else null: no samples, one sample, or output
    /// exactly at a sample.</summary>
    protected float[] BasicChecks(float[] output)
    {
        if (samples == null || samples.Length == 0) return new float[0];
        if (samples.Length == 1) return new float[] { 1f };
        for (int i = 0; i < samples.Length; i++)
        {
            if (samples[i].Length != output.Length) continue;
            bool same = true;
            for (int j = 0; j < output.Length && same; j++) same = samples[i][j] == output[j];
            if (!same) continue;
            float[] weights = new float[samples.Length];
            weights[i] = 1f;
            return weights;
        }
        return null;
    }
}
