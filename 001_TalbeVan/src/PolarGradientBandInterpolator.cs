/*
 * Gives each sample point a weight for a 2D or 3D input. For each pair of samples, the input's
 * position is measured by angle and relative magnitude as a fraction of the way from one sample to
 * the other. A sample keeps the smallest remaining fraction over all the others. It gets zero if
 * the input lies past any other sample. Weights can optionally be scaled to sum to 1.
 */
using UnityEngine;

public class PolarGradientBandInterpolator : Interpolator {
	public PolarGradientBandInterpolator(float[][] samplePoints) : base(samplePoints) {
		samples = samplePoints;
	}

	public override float[] Interpolate(float[] output, bool normalize) {
		// A non-null result from the base class checks is returned in place of computed weights.
		float[] basicCheckResult = BasicChecks(output);

		if(basicCheckResult != null) {
			return basicCheckResult;
		}

		float[] weights = new float[samples.Length];

		Vector3 outputVector;
		Vector3[] sampleVectors = new Vector3[samples.Length];

		// Only 2 or 3 components are handled; 2D input is padded with z = 0, and any other length
		// returns null.
		if(output.Length == 2) {
			outputVector = new Vector3(output[0], output[1], 0.0f);

			for(int i = 0; i < samples.Length; i++) {
				sampleVectors[i] = new Vector3(samples[i][0], samples[i][1], 0.0f);
			}
		}
		else if(output.Length == 3) {
			outputVector = new Vector3(output[0], output[1], output[2]);

			for(int i = 0; i < samples.Length; i++) {
				sampleVectors[i] = new Vector3(samples[i][0], samples[i][1], samples[i][2]);
			}
		}
		else {
			return null;
		}

		for(int i = 0; i < samples.Length; i++) {
			bool ignore = false;
			float channelWeight = 1.0f;

			for(int j = 0; j < samples.Length; j++) {
				if(i == j) {
					continue;
				}

				Vector3 sampleVectorOne = sampleVectors[i];
				Vector3 sampleVectorTwo = sampleVectors[j];
				float between;
				float inPlane;
				Vector3 outputVectorProjected;
				float multiplier = 2.0f;

				// A zero sample has no direction, so the angle is taken from the input to the
				// other sample, with the input's own angle set to 0 and no doubling.
				if(sampleVectorOne == Vector3.zero) {
					between = Vector3.Angle(outputVector, sampleVectorTwo) * Mathf.Deg2Rad;
					inPlane = 0.0f;
					outputVectorProjected = outputVector;
					multiplier = 1.0f;
				}
				else if(sampleVectorTwo == Vector3.zero) {
					// The other sample is zero, so the input's angle equals the full span.
					between = Vector3.Angle(outputVector, sampleVectorOne) * Mathf.Deg2Rad;
					inPlane = between;
					outputVectorProjected = outputVector;
					multiplier = 1.0f;
				}
				else {
					between = Vector3.Angle(sampleVectorOne, sampleVectorTwo) * Mathf.Deg2Rad;

					if(between > 0.0f) {
						if(outputVector == Vector3.zero) {
							inPlane = between;
							outputVectorProjected = outputVector;
						}
						else {
							Vector3 cross = Vector3.Cross(sampleVectorOne, sampleVectorTwo);

							// The cross product is the normal of the plane through both samples,
							// and the input is projected into that plane.
							outputVectorProjected = Util.ProjectOntoPlane(outputVector, cross);
							inPlane = Vector3.Angle(sampleVectorOne, outputVectorProjected) * Mathf.Deg2Rad;

							// inPlane becomes negative when the input lies on the far side of
							// sample one. This sign test is skipped for nearly opposite samples,
							// where the cross product nears zero.
							if(between < (Mathf.PI * 0.99f) && Vector3.Dot(Vector3.Cross(sampleVectorOne, outputVectorProjected), cross) < 0.0f) {
								inPlane *= -1.0f;
							}
						}
					}
					else {
						outputVectorProjected = outputVector;
						inPlane = 0.0f;
					}
				}

				float magOne = sampleVectorOne.magnitude;
				float magTwo = sampleVectorTwo.magnitude;
				float mag = outputVectorProjected.magnitude;
				// Dividing by the pair's mean magnitude makes radial differences relative.
				float midPoint = (magOne + magTwo) / 2.0f;

				magOne /= midPoint;
				magTwo /= midPoint;
				mag /= midPoint;

				Vector3 vectorOne = new Vector3(between * multiplier, magTwo - magOne, 0.0f);
				Vector3 vectorTwo = new Vector3(inPlane * multiplier, mag - magOne, 0.0f);

				// The projection fraction runs from 1 at sample one to 0 at sample two. For
				// samples (1,0) and (0,1) with input (0.5,0.5), vectorOne is (π, 0) and vectorTwo
				// is (π/2, −0.293), which gives 0.5.
				float outputAngularDistance = 1.0f - (Vector3.Dot(vectorOne, vectorTwo) / vectorOne.sqrMagnitude);

				// A negative value means the input lies past sample two, so this sample's weight
				// stays at its default 0.
				if(outputAngularDistance < 0.0f) {
					ignore = true;
					break;
				}
				else {
					channelWeight = Mathf.Min(channelWeight, outputAngularDistance);
				}
			}

			if(!ignore) {
				weights[i] = channelWeight;
			}
		}

		if(normalize) {
			float sum = 0.0f;

			for(int i = 0; i < samples.Length; i++) {
				sum += weights[i];
			}

			for(int i = 0; i < samples.Length; i++) {
				// After dividing by the sum, the weights add to 1.
				weights[i] /= sum;
			}
		}

		return weights;
	}
}
