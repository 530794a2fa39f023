/// <summary>
/// Greatest common divisor by Euclid's remainder loop; 12 and 18 give 6.
/// </summary>
public static class vgMath
{
	public static long GetGreatestCommonDivisor(long a, long b)
	{
		while (b != 0)
		{
			long remainder = a % b;
			a = b;
			b = remainder;
		}
		return a;
	}
}
