/*
 * Binds the framework's SubPrefab base to ParticleSystemController and adds no members.
 */
namespace Pelsara.MTF.UI.Generic
{
    using Framework.SubPrefab;

    public class ParticleSystemControllerSubPrefab : SubPrefab<ParticleSystemController>
    {
    }
}
