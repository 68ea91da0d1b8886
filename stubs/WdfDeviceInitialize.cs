// Stand-in for the UMDF host's device initialization object
// (IWDFDeviceInitialize): keeps the locking constraint and the power policy
// ownership that the device sets; the members no code calls throw.
using System;

namespace Umdf.ComInterop
{
    /// <summary>
    /// Plain stand-in for the UMDF device initialization object.
    /// </summary>
    public class WdfDeviceInitialize : IWDFDeviceInitialize
    {
        private _WDF_CALLBACK_CONSTRAINT _lockingConstraint;
        private int _powerPolicyOwnership = -1;

        /// <summary>
        /// Gets the locking constraint that the device set.
        /// </summary>
        public _WDF_CALLBACK_CONSTRAINT LockingConstraint
        {
            get { return _lockingConstraint; }
        }

        /// <summary>
        /// Gets the power policy ownership that the device set, or -1.
        /// </summary>
        public int PowerPolicyOwnership
        {
            get { return _powerPolicyOwnership; }
        }

        /// <summary>
        /// Keeps the locking constraint.
        /// </summary>
        public void SetLockingConstraint(_WDF_CALLBACK_CONSTRAINT LockType)
        {
            _lockingConstraint = LockType;
        }

        /// <summary>
        /// Keeps the power policy ownership.
        /// </summary>
        public void SetPowerPolicyOwnership(int fTrue)
        {
            _powerPolicyOwnership = fTrue;
        }

        /// <summary>Not supported by the stand-in.</summary>
        public void SetFilter() { throw new NotSupportedException(); }
        /// <summary>Not supported by the stand-in.</summary>
        public void RetrieveDevicePropertyStore(ref ushort pcwszServiceName, _WDF_PROPERTY_STORE_RETRIEVE_FLAGS Flags, out IWDFNamedPropertyStore ppPropStore, out _WDF_PROPERTY_STORE_DISPOSITION pDisposition) { throw new NotSupportedException(); }
        /// <summary>Not supported by the stand-in.</summary>
        public void AutoForwardCreateCleanupClose(_WDF_TRI_STATE State) { throw new NotSupportedException(); }
        /// <summary>Not supported by the stand-in.</summary>
        public void RetrieveDeviceInstanceId(System.Text.StringBuilder Buffer, ref uint pdwSizeInChars) { throw new NotSupportedException(); }
        /// <summary>Not supported by the stand-in.</summary>
        public void SetPnpCapability(_WDF_PNP_CAPABILITY Capability, _WDF_TRI_STATE Value) { throw new NotSupportedException(); }
        /// <summary>Not supported by the stand-in.</summary>
        public _WDF_TRI_STATE GetPnpCapability(_WDF_PNP_CAPABILITY Capability) { throw new NotSupportedException(); }
    }
}
