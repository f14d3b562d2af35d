/// <summary>
/// The shape factors of a Sculptor's body, each from 0 to 1.
/// </summary>
public class SculptorModel {
	public float bodyRoundnessFactor = 0.3f;
	public float twistFactor = 0f;
	public float bendFactor = 0f;
	public float topRoundnessFactor = 0.5f;
	public float topHeightFactor = 0.3f;
	public float topRadiusFactor = 0.5f;
	public float bottomRadiusFactor = 0.5f;
}
