/// <summary>
/// Off and None are the same "no bloom" value under the two names the scripts use.
/// </summary>
public enum BloomRenderMethod
{
	Bloom,
	BloomSoft,
	DirtLens,
	Off,
	None = Off
}
