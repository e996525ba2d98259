// Stand-in for the MirzaBeig VFX package's AnimatedLight: a behaviour with nothing more.
namespace MirzaBeig.VFX
{
    public class AnimatedLight : UnityEngine.Behaviour
    {
    }
}
