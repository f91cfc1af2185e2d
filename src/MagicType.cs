/// <summary>
/// Particle sets of the magic effects, in the order the magic button cycles them.
/// </summary>
public enum MagicType
{
	kMagic_Stars = 0,
	kMagic_Hearts = 1,
	kMagic_Flowers = 2
}
