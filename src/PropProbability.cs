/// <summary>
/// Wraps a float weight array; because this is a struct, copies share that array.
/// </summary>
public struct PropProbability
{
	public float[] weight;
}
