/*
 * Three render modes: Billboard at 0, StreachedBillboard at 1 and Mesh at 2.
 */
namespace UiParticles
{
	public enum UiParticleRenderMode
	{
		Billboard,
		StreachedBillboard,
		Mesh
	}
}
