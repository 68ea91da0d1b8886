/*
 * Base class for device capability properties; it adds nothing to Property<T> and only lets
 * subclasses construct it.
 */
using System.Security;
using System.Runtime.CompilerServices;

namespace Umdf.SideShow.Properties
{
    public abstract class DeviceCapability<T> : Property<T>
    {
        protected DeviceCapability(T value) :base(value){ }
    }
}
