/// <summary>
/// Default uses BloomRenderer.gaussKernelDefault.
/// </summary>
public enum BloomGaussKernel
{
	Default,
	Medium,
	Soft
}
