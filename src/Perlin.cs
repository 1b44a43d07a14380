/// <summary>
/// One-dimensional gradient noise summed over octaves. The same input always gives the same value,
/// and the sum is scaled so it stays within plus or minus amplitude.
/// </summary>
public class Perlin
{
	private double frequency;
	private double amplitude;
	private double persistence;
	private int octaves;

	public Perlin(double frequency, double amplitude, double persistence, int octaves)
	{
		this.frequency = frequency;
		this.amplitude = amplitude;
		this.persistence = persistence;
		this.octaves = octaves;
	}

	public double Function(double x)
	{
		double total = 0;
		double weight = 1;
		double weights = 0;
		double f = frequency;
		for(int i = 0; i < octaves; i++)
		{
			total += Noise(x * f + i * 31.7) * weight;
			weights += weight;
			weight *= persistence;
			f *= 2;
		}
		return weights == 0 ? 0 : total / weights * amplitude;
	}

	// Between -1 and 1: the gradients of the two lattice points around x, blended with a smooth fade.
	private static double Noise(double x)
	{
		double floor = System.Math.Floor(x);
		double t = x - floor;
		double a = Gradient((long)floor) * t;
		double b = Gradient((long)floor + 1) * (t - 1);
		double fade = t * t * t * (t * (t * 6 - 15) + 10);
		return 2 * (a + (b - a) * fade);
	}

	private static double Gradient(long i)
	{
		unchecked
		{
			uint h = (uint)i * 0x27d4eb2du;
			h ^= h >> 15;
			h *= 0x85ebca6bu;
			h ^= h >> 13;
			return h / (double)uint.MaxValue * 2 - 1;
		}
	}
}
