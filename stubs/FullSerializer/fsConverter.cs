// Stand-in for FullSerializer's fsConverter (outside library: not rebuilt): a custom converter for the types it accepts.
// fsSerializer finds every concrete subclass with a parameterless constructor in the loaded assemblies and uses it.
using System;

namespace FullSerializer
{
    public abstract class fsConverter
    {
        public abstract bool CanProcess(Type type);

        public virtual bool RequestCycleSupport(Type storageType) => true;

        public virtual bool RequestInheritanceSupport(Type storageType) => true;

        public virtual object CreateInstance(fsData data, Type storageType) => Activator.CreateInstance(storageType);

        public abstract fsResult TrySerialize(object instance, out fsData serialized, Type storageType);

        public abstract fsResult TryDeserialize(fsData data, ref object instance, Type storageType);
    }
}
