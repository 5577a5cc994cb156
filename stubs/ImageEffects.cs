// Stand-in for the standard assets' image effects: a plain stand-in, not the real thing.
// There is no renderer here, so the blur is an empty Behaviour that can only be enabled or disabled.
namespace UnityStandardAssets.ImageEffects
{
	public class BlurOptimized : UnityEngine.Behaviour { }
}
